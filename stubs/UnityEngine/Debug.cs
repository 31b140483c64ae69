// Stand-in for the Unity engine's Debug (not the engine's code): log lines go to the console and to Engine.Log
// (warnings, errors and exceptions with a "Warning: ", "Error: " or "Exception: " prefix); lines drawn for the
// scene view are not shown.
using System;

namespace UnityEngine
{
	public static class Debug
	{

		static void Write(string line)
		{
			Console.Out.WriteLine(line);
			Engine.Log.Add(line);
		}

		public static void Log(object message) { Write(message + ""); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception) { Write("Exception: " + exception); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true)
		{
		}
	}
}
