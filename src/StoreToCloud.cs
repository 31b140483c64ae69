using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Keeps the values in one packed record, stored in PlayerPrefs under CloudDataReslover.JSON_KEY;
/// Save gives the record a new version and sends it online.
/// </summary>
public abstract class StoreToCloud : IPrefsService
{
	// The packed record; the version comes first, where CloudDataReslover.GetVersion reads it.
	private class Record
	{
		public string version = string.Empty;
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		public Dictionary<string, int> ints = new Dictionary<string, int>();
		public Dictionary<string, string> strings = new Dictionary<string, string>();
	}

	public static string SerializePrefsToJson(string version, Dictionary<string, float> floats, Dictionary<string, int> ints, Dictionary<string, string> strings)
	{
		Record record = new Record();
		record.version = version;
		record.floats = floats;
		record.ints = ints;
		record.strings = strings;
		return JsonMapper.ToJson(record);
	}

	protected abstract void SaveDataToCloud(string json);

	// Without a record (before the first-time init) there are no values.
	private Record Load()
	{
		string json = PlayerPrefs.GetString(CloudDataReslover.JSON_KEY);
		return string.IsNullOrEmpty(json) ? new Record() : JsonMapper.ToObject<Record>(json);
	}

	private string Store(Record record)
	{
		string json = SerializePrefsToJson(record.version, record.floats, record.ints, record.strings);
		PlayerPrefs.SetString(CloudDataReslover.JSON_KEY, json);
		return json;
	}

	public float GetFloat(string key, float defaultValue = 0)
	{
		float val;
		return Load().floats.TryGetValue(key, out val) ? val : defaultValue;
	}

	public int GetInt(string key, int defaultValue = 0)
	{
		int val;
		return Load().ints.TryGetValue(key, out val) ? val : defaultValue;
	}

	public string GetString(string key, string defaultValue = "")
	{
		string val;
		return Load().strings.TryGetValue(key, out val) ? val : defaultValue;
	}

	public void SetFloat(string key, float val)
	{
		Record record = Load();
		record.floats[key] = val;
		Store(record);
	}

	public void SetInt(string key, int val)
	{
		Record record = Load();
		record.ints[key] = val;
		Store(record);
	}

	public void SetString(string key, string val)
	{
		Record record = Load();
		record.strings[key] = val;
		Store(record);
	}

	public bool HasKey(string key)
	{
		Record record = Load();
		return record.floats.ContainsKey(key) || record.ints.ContainsKey(key) || record.strings.ContainsKey(key);
	}

	// The record gets a new version, so other devices see that it changed.
	public void Save()
	{
		Record record = Load();
		record.version = DateTime.Now.ToString("o");
		SaveDataToCloud(Store(record));
	}

	public void DeleteKey(string key)
	{
		Record record = Load();
		record.floats.Remove(key);
		record.ints.Remove(key);
		record.strings.Remove(key);
		Store(record);
	}

	public void DeleteAll()
	{
		PlayerPrefs.DeleteKey(CloudDataReslover.JSON_KEY);
	}
}
