// Stand-in for the Unity engine's Mathf and Random (not the engine's code): float maths helpers and a seeded
// random generator (Engine.Reset reseeds it, so runs repeat).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }

		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float Repeat(float t, float length)
		{
			return t - Floor(t / length) * length;
		}

	}

	public static class Random
	{
		static System.Random s_Random = new System.Random(0);

		/// <summary>
		/// The seed can only be written here, while Unity also lets it be read.
		/// </summary>
		public static int seed
		{
			set { s_Random = new System.Random(value); }
		}

		// max is exclusive for ints and inclusive for floats, as in the engine
		public static int Range(int min, int max)
		{
			return max > min ? s_Random.Next(min, max) : min;
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static float value
		{
			get { return (float)s_Random.Next(0, 16777217) / 16777216f; }
		}

	}
}
