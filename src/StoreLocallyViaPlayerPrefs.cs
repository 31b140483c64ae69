/*
 * Implements the preferences service directly on Unity's PlayerPrefs, each method forwarding its
 * arguments unchanged. Nothing is cached in this class, so a read sees the latest write.
 */
using CODHUtils;
using LitJson;
using UnityEngine;

public class StoreLocallyViaPlayerPrefs : IPrefsService
{
    public float GetFloat(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
    }

    public void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
    }

    public void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void Save()
    {
         // Writes pending PlayerPrefs changes to disk.
         PlayerPrefs.Save(); 
    }

    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public void DeleteAll()
    {
        // Removes every PlayerPrefs key, including the JSON_KEY copy used by the cloud resolver.
        PlayerPrefs.DeleteAll();
    }
}
