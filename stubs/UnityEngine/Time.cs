// Stand-in for the Unity engine's Time and its yield instructions (not the engine's code): the clock that
// Engine.Frame advances, and what a coroutine may wait for.
using System.Collections;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_RealTime;
		internal static double s_LevelStart;
		internal static double s_FixedTime;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelStart); } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_Time = s_RealTime = s_LevelStart = s_FixedTime = 0;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		// one frame of unscaled seconds; returns how many fixed steps fall into it
		internal static int Advance(float frameTime)
		{
			s_FrameCount++;
			s_RealTime += frameTime;
			s_DeltaTime = frameTime * s_TimeScale;
			s_Time += s_DeltaTime;
			int steps = 0;
			while (s_FixedTime + fixedDeltaTime <= s_Time + 1e-6)
			{
				s_FixedTime += fixedDeltaTime;
				steps++;
			}
			return steps;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		// scaled seconds
		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal double m_WaitUntil;
		internal int m_StepFrame;
		internal bool m_Done;

		internal Coroutine()
		{
		}
	}
}
