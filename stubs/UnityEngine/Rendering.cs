// Stand-in for the Unity engine's Color, Material, Renderer, MeshRenderer, Texture, RenderTexture and
// Graphics (not the engine's code): nothing is drawn; materials keep no properties and Graphics.Blit copies
// one render texture's content into another.
using System;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.921568632f, 0.0156862754f); } }

		public override bool Equals(object o) { return o is Color && r.Equals(((Color)o).r) && g.Equals(((Color)o).g) && b.Equals(((Color)o).b) && a.Equals(((Color)o).a); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	// its content is a token that Graphics.Blit hands on, so a copy can be told (IsCopyOf, host side)
	public class RenderTexture : Texture
	{
		internal object m_Content = new object();

		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public bool IsCopyOf(RenderTexture other)
		{
			return other != null && m_Content == other.m_Content;
		}
	}

	public static class Graphics
	{
		// dest gets source's content; a null dest is the screen
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (dest != null && source is RenderTexture)
				dest.m_Content = ((RenderTexture)source).m_Content;
		}
	}

	public class Material : Object
	{
		public Material(string contents)
		{
		}

		public Material(Material source)
		{
			name = source.name;
		}

		public void SetFloat(string propertyName, float value) { }
		public void SetVector(string propertyName, Vector4 vector) { }

		internal override Object CloneAsset()
		{
			return new Material(this);
		}
	}

	public class Renderer : Component
	{
		Material m_Material;
		bool m_Instanced;

		// this renderer's own copy of its material, made on first use
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Material = m_Material != null ? new Material(m_Material) : new Material("");
					m_Instanced = true;
				}
				return m_Material;
			}
		}

		internal override void OnCloned()
		{
			m_Instanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
