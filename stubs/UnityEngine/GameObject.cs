// Stand-in for the Unity engine's GameObject (not the engine's code): a named object holding components, with its
// own active state and the one it has through its parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;

		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Transform.m_Awoken = true;
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy)
				Engine.ActiveChanged(this, !was);
		}


		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy)
				Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		// this object first, then its children depth first; inactive ones only when asked
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components)
				if (c is T)
					list.Add((T)(object)c);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectInChildren(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// calls the method on every MonoBehaviour of this active object that has it (with the value if it takes one)
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Send(activeInHierarchy ? GetComponents<MonoBehaviour>() : new MonoBehaviour[0], "SendMessage ", methodName, value, options);
		}

		static void Send(MonoBehaviour[] receivers, string call, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour c in receivers)
				received |= Engine.SendTo(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError(call + methodName + " has no receiver!");
		}

		// the stand-in's clips carry no curves, so sampling one poses nothing
		public void SampleAnimation(AnimationClip clip, float time)
		{
		}

		// an active object by name, or by path from a root ("a/b")
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject go in Engine.s_Objects)
					if (go.m_Transform.m_Parent == null && go.name == parts[0] && go.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? go.m_Transform.Find(parts[1]) : go.m_Transform;
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.s_Objects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

	}
}
