// Stand-in for the Unity engine's Application, Screen, SystemInfo and Handheld (not the engine's code): level
// loading through Engine.Levels / Engine.LevelLoaded, quitting (player preferences written) through
// Engine.QuitRequested, a screen and device the host sets, and a movie player that only logs.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_PersistentDataPath;
		internal static string s_LoadedLevelName = "";

		// Engine.Reset's argument, else the setting UNITY_PERSISTENT_DATA_PATH, else ./PersistentData
		public static string persistentDataPath
		{
			get
			{
				string path = s_PersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				// the folder exists, as on a device
				return Directory.CreateDirectory(Path.GetFullPath(string.IsNullOrEmpty(path) ? "PersistentData" : path)).FullName;
			}
		}

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		public static void LoadLevel(int index)
		{
			Engine.LoadLevel(index);
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.Levels.IndexOf(name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.LoadLevel(index);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		internal static void Reset()
		{
			width = 1280;
			height = 720;
			lockCursor = false;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		// the setting UNITY_DEVICE_MODEL, else "PC"
		public static string deviceModel
		{
			get
			{
				string model = Environment.GetEnvironmentVariable("UNITY_DEVICE_MODEL");
				return string.IsNullOrEmpty(model) ? "PC" : model;
			}
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}

	public static class Handheld
	{
		// there is no movie player: the call is logged and returns at once, as a cancelled movie would
		public static bool PlayFullScreenMovie(string path, Color bgColor = default(Color), FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.Full, FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit)
		{
			Debug.Log("PlayFullScreenMovie " + path);
			return true;
		}
	}
}
