// Stand-in for the Unity engine's PlayerPrefs (not the engine's code): int, float and string values by key, kept
// in memory, written by Save and by Application.Quit to PlayerPrefs.json under Application.persistentDataPath and
// read back by Engine.Reset (or on first use).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
					Load();
				return s_Values;
			}
		}

		// the file holds key -> [type, value], type "i", "f" or "s"
		internal static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			Dictionary<string, string[]> file = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
			foreach (KeyValuePair<string, string[]> e in file)
			{
				if (e.Value[0] == "i")
					s_Values[e.Key] = int.Parse(e.Value[1], CultureInfo.InvariantCulture);
				else if (e.Value[0] == "f")
					s_Values[e.Key] = float.Parse(e.Value[1], CultureInfo.InvariantCulture);
				else
					s_Values[e.Key] = e.Value[1];
			}
		}

		public static void Save()
		{
			Dictionary<string, string[]> file = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> e in Values)
			{
				string type = e.Value is int ? "i" : e.Value is float ? "f" : "s";
				file[e.Key] = new string[] { type, e.Value is float ? ((float)e.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(e.Value, CultureInfo.InvariantCulture) };
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}
}
