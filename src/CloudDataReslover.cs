/*
 * Reconciles game data held in a cloud snapshot with a JSON copy of local preferences kept in
 * PlayerPrefs under JSON_KEY. On first login FirstTimeInit copies the listed keys from PlayerPrefs
 * into that JSON. Init then compares the version entry of the cloud and local JSON. It marks
 * itself initialised only when they agree or the cloud has no version; otherwise the caller must
 * call MergeByUserChoice to pick a side. Subclasses supply the cloud JSON through
 * GetDataFromCloud.
 */
using System;
using System.Collections.Generic;
using CODHUtils;
using LitJson;
using UnityEngine;

public abstract class CloudDataReslover
{
    public const string JSON_KEY = "JsonData";

    private const int VERSION_INDEX = 0;

    private bool IsInit;

    public bool NeedInit()
    {
        return !IsInit;
    }

    public bool IsFirstTimeLogin()
    {
        return !PlayerPrefs.HasKey(JSON_KEY);
    }

    public void FirstTimeInit(IEnumerable<string> allGameKeys)
    {
        UnityEngine.Debug.LogWarning("Initing for the first time");
        // read local data
        // write into a json
        // Store json locally
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, string> strings = new Dictionary<string, string>();

        foreach (string s in allGameKeys)
        {
            if (PlayerPrefs.HasKey(s))
            {
                // PlayerPrefs keeps no type information here, so each key is probed as float, then
                // int, then string. The first getter returning a non-zero or non-empty value wins,
                // so a key whose stored value is 0 or "" is not copied.
                float fVal = PlayerPrefs.GetFloat(s);
                if (fVal != 0)
                {
                    floats.Add(s, fVal);
                }
                else
                {
                    int intVal = PlayerPrefs.GetInt(s);
                    if (intVal != 0)
                    {
                        ints.Add(s, intVal);
                    }
                    else
                    {
                        string strVal = PlayerPrefs.GetString(s);
                        if (strVal != string.Empty)
                        {
                            strings.Add(s, strVal);
                        }
                        else
                        {
                            D.Log("Key(" + s + ") is unknown value type, not being stored");
                        }
                    }
                }
            }
        }

        string json = StoreToCloud.SerializePrefsToJson(DateTime.Now.ToString(), floats, ints, strings);
        PlayerPrefs.SetString(JSON_KEY, json);
    }

    public bool Init()
    {
        string jsonFromCloud = GetDataFromCloud();

        string cloudVersion = GetVersion(jsonFromCloud);
        bool isValidCloudVersion = IsValidVersion(cloudVersion);

        string jsonFromLocal = PlayerPrefs.GetString(JSON_KEY);
        string localVersion = GetVersion(jsonFromLocal);

        Debug.Log("Data Versions:" + cloudVersion + " : " + localVersion);

        // Returning false leaves IsInit unset, so NeedInit stays true until MergeByUserChoice
        // runs.
        if (isValidCloudVersion && cloudVersion != localVersion)
        {
            return false;
        }

        IsInit = true;
        return true;
    }

    public void MergeByUserChoice(bool useCloudDataOverLocalData)
    {
        // Only merge when the player chooses to do so
        IsInit = true;
        if (useCloudDataOverLocalData)
        {
            // Local data is deleted, and replaced with Cloud data
            string jsonFromCloud = GetDataFromCloud();
            // The cloud JSON replaces the local copy verbatim, even when it is null or empty.
            PlayerPrefs.SetString(JSON_KEY, jsonFromCloud);
        }
        else
        {
            // Cloud data is overwritten by locla data
            PlayerPreferences.Save();
        }
    }

    public static string GetVersion(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            JsonData versionData = null;
            try
            {
                JsonData jd = JsonMapper.ToObject(json);
                // Takes the first entry of the parsed JSON as the version; other exceptions from
                // parsing or indexing are not caught here.
                versionData = jd[VERSION_INDEX];
            }
            catch (JsonException je)
            {
                Debug.LogWarning("Not a valid Json on cloud: " + je.Message);
            }

            if (versionData != null)
            {
                return versionData.ToString();
            }
        }

        // Null, empty or unparsable JSON and a missing version all come back as "", which
        // IsValidVersion rejects, so Init then accepts the local data.
        return string.Empty;
    }

    private bool IsValidVersion(string version)
    {
        return !string.IsNullOrEmpty(version);
    }

    protected abstract string GetDataFromCloud();
}
