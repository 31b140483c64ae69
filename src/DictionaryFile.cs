/*
 * Keeps string, int and float values under string keys and persists them either to a binary file
 * or, as JSON, to a player-preferences entry, depending on PlayerPreferences.IsStoredLocally. Save
 * and Load pick the backend by that same check, and each loader replaces the whole table with what
 * it reads. Both formats split values into string, int and float sections, written and read in
 * that order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

public class DictionaryFile
{

    /// <summary>
    /// Values are boxed, so each entry keeps the exact type it was stored with; the Set methods are
    /// the only way in, and they store only string, int or float.
    /// </summary>
    Dictionary<string, object> dict = new Dictionary<string, object>();

    public DictionaryFile()
    {
    }

    public void SetInt(string key, int val)
    {
        Add(key, val);
    }

    public void SetString(string key, string val)
    {
        Add(key, val);
    }

    public void SetFloat(string key, float val)
    {
        Add(key, val);
    }

    void Add(string key, object val)
    {
        dict[key] = val;
    }

    /// <summary>
    /// Unboxing needs the stored type to match: a key set with SetFloat and read with GetInt throws
    /// InvalidCastException rather than returning defVal, which is used only when the key is
    /// absent.
    /// </summary>
    public int GetInt(string key, int defVal)
    {
        if (dict.ContainsKey(key))
        {
            return (int)dict[key];
        }
        else
        {
            return defVal;
        }
    }

    /// <summary>
    /// A null stored by SetString comes back as null here, since the key still exists.
    /// </summary>
    public string GetString(string key, string defVal)
    {
        if (dict.ContainsKey(key))
        {
            return (string)dict[key];
        }
        else
        {
            return defVal;
        }
    }

    public float GetFloat(string key, float defVal)
    {
        if (dict.ContainsKey(key))
        {
            return (float)dict[key];
        }
        else
        {
            return defVal;
        }
    }

    public bool HasKey(string key)
    {
        return dict.ContainsKey(key);
    }

    public void Save(string filename)
    {
        if (PlayerPreferences.IsStoredLocally())
        {
            SaveToFile(filename);
        }
        else
        {
            SaveToPlayerPrefs(filename);
        }
    }

    /// <summary>
    /// Writes three sections in order (strings, ints, floats), each an Int32 count followed by
    /// pairs of a length-prefixed key string and a value; LoadFromFile reads exactly this layout. A
    /// null string value fails the is-string test, so it lands in no section and is not saved.
    /// </summary>
    public void SaveToFile(string filename)
    {
        ArrayList strItems = new ArrayList();
        ArrayList intItems = new ArrayList();
        ArrayList floatItems = new ArrayList();

        foreach (var item in dict)
        {
            var val = item.Value;
            if (val is string)
            {
                var keyVal = new KeyValuePair<string, string>(item.Key, val as string);
                strItems.Add(keyVal);
            }
            else if (val is int)
            {
                var keyVal = new KeyValuePair<string, int>(item.Key, (int)val);
                intItems.Add(keyVal);
            }
            else if (val is float)
            {
                var keyVal = new KeyValuePair<string, float>(item.Key, (float)val);
                floatItems.Add(keyVal);
            }
        }

        using (FileStream fs = File.OpenWrite(filename))
        using (BinaryWriter writer = new BinaryWriter(fs))
        {
            {
                writer.Write(strItems.Count);
                foreach (KeyValuePair<string, string> pair in strItems)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }

            {
                writer.Write(intItems.Count);
                foreach (KeyValuePair<string, int> pair in intItems)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }

            {
                writer.Write(floatItems.Count);
                foreach (KeyValuePair<string, float> pair in floatItems)
                {
                    writer.Write(pair.Key);
                    writer.Write(pair.Value);
                }
            }
        }
    }

    /// <summary>
    /// Builds an object with str, i and f tables, serializes it with LitJson and stores the JSON
    /// under the file name stripped of directory and extension, e.g. "saves/profile.dat" becomes
    /// "profile". As in SaveToFile, null string values are left out.
    /// </summary>
    public void SaveToPlayerPrefs(string prefsKey)
    {
        IDictionary<string, string> strItems = new Dictionary<string, string>();
        IDictionary<string, int> intItems = new Dictionary<string, int>();
        IDictionary<string, float> floatItems = new Dictionary<string, float>();

        foreach (var item in dict)
        {
            var val = item.Value;
            if (val is string)
            {
                strItems.Add(item.Key, val as string);
            }
            else if (val is int)
            {
                intItems.Add(item.Key, (int)val);
            }
            else if (val is float)
            {
                floatItems.Add(item.Key, (float)val);
            }
        }

        var s = new { str = strItems, i = intItems, f = floatItems };
        var json = JsonMapper.ToJson(s);
        string filenameNoDir = GetShortenedFileName(prefsKey);
        PlayerPreferences.SetString(filenameNoDir, json);
    }

    public void Load(string filename)
    {
        if (PlayerPreferences.IsStoredLocally())
        {
            LoadFromFile(filename);
        }
        else
        {
            LoadFromPlayerPrefs(filename);
        }
    }

    public void LoadFromFile(string filename)
    {
        // The table is replaced before the file is opened, so a failed open leaves it empty and a
        // read failure partway leaves only the entries read so far.
        dict = new Dictionary<string, object>();

        using (var fs = File.OpenRead(filename))
        using (BinaryReader reader = new BinaryReader(fs))
        {
            {
                var items = reader.ReadInt32();
                for (int i = 0; i < items; i++)
                {
                    var key = reader.ReadString();
                    var val = reader.ReadString();

                    // Indexer assignment means a key repeated later in the file overwrites the
                    // earlier value instead of throwing.
                    dict[key] = val;
                }
            }

            {
                var items = reader.ReadInt32();
                for (int i = 0; i < items; i++)
                {
                    var key = reader.ReadString();
                    var val = reader.ReadInt32();

                    dict[key] = val;
                }
            }

            {
                var items = reader.ReadInt32();
                for (int i = 0; i < items; i++)
                {
                    var key = reader.ReadString();
                    var val = reader.ReadSingle();

                    dict[key] = val;
                }
            }
        }
    }

    /// <summary>
    /// Reads the three JSON sections by position (0 strings, 1 ints, 2 floats), which relies on the
    /// property order str, i, f used by SaveToPlayerPrefs. Dictionary.Add throws if a key occurs in
    /// more than one section.
    /// </summary>
    public void LoadFromPlayerPrefs(string prefsKey)
    {
        string data = PlayerPreferences.GetString(GetShortenedFileName(prefsKey), string.Empty);

        JsonData jsonData = JsonMapper.ToObject(data);
        dict = new Dictionary<string, object>();

        {
            var items = JsonMapper.ToObject<Dictionary<string, string>>(jsonData[0].ToJson());
            foreach (var s in items)
            {
                dict.Add(s.Key, s.Value);
            }
        }
        {
            var items = JsonMapper.ToObject<Dictionary<string, int>>(jsonData[1].ToJson());
            foreach (var s in items)
            {
                dict.Add(s.Key, s.Value);
            }
        }

        {
            var items = JsonMapper.ToObject<Dictionary<string, float>>(jsonData[2].ToJson());
            foreach (var s in items)
            {
                dict.Add(s.Key, s.Value);
            }
        }
    }

    /// <summary>
    /// Drops directory and extension, so paths differing only in those, such as "a/save.dat" and
    /// "b/save.bin", share one preferences key.
    /// </summary>
    private string GetShortenedFileName(string fileName)
    {
        return System.IO.Path.GetFileNameWithoutExtension(fileName);
    }
}
