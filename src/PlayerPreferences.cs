using UnityEngine;

/// <summary>
/// Every write goes to local PlayerPrefs, and also to the online store when one exists.
/// </summary>
public static class PlayerPreferences
{
    private static StoreToCloud _playerPrefs;

    /// <summary>
    /// The store is chosen once here; call ReloadPlayerPrefs after SocialLoginEnabled changes.
    /// </summary>
    static PlayerPreferences()
    {
        _playerPrefs = PlayerPrefsAbstractFactory.GetPlayerPrefs();
    }

    public static void ReloadPlayerPrefs()
    {
        _playerPrefs = PlayerPrefsAbstractFactory.GetPlayerPrefs();
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        // Check if there is a initalized storage pool, get the cloud value if there is
        if (_playerPrefs != null)
        {
            float fromCloud = _playerPrefs.GetFloat(key, defaultValue);
            // A value equal to the default cannot be told apart from a missing one, so the local
            // value is used then.
            if (fromCloud != defaultValue)
            {
                return fromCloud;
            }
        }

        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // Check if there is a initalized storage pool, get the cloud value if there is
        if (_playerPrefs != null)
        {
            int fromCloud = _playerPrefs.GetInt(key, defaultValue);
            if (fromCloud != defaultValue)
            {
                return fromCloud;
            }
        }

        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        // Check if there is a initalized storage pool, get the cloud value if there is
        if (_playerPrefs != null)
        {
            string fromCloud = _playerPrefs.GetString(key, defaultValue);
            if (fromCloud != defaultValue)
            {
                return fromCloud;
            }
        }

        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetFloat(string key, float val)
    {
        // Check if there is a initalized storage pool, set value to cloud if there is
        if (_playerPrefs != null)
        {
            _playerPrefs.SetFloat(key, val);
        }

        PlayerPrefs.SetFloat(key, val);
    }

    public static void SetInt(string key, int val)
    {
        // Check if there is a initalized storage pool, set value to cloud if there is
        if (_playerPrefs != null)
        {
            _playerPrefs.SetInt(key, val);
        }

        PlayerPrefs.SetInt(key, val);
    }


    public static void SetString(string key, string val)
    {
        // Check if there is a initalized storage pool, set value to cloud if there is
        if (_playerPrefs != null)
        {
            _playerPrefs.SetString(key, val);
        }

        PlayerPrefs.SetString(key, val);
    }

    public static bool HasKey(string key)
    {
        // With an online store, a key only in the local PlayerPrefs counts too, as the getters fall back to it.
        if (_playerPrefs != null)
        {
            return _playerPrefs.HasKey(key) || PlayerPrefs.HasKey(key);
        }

        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        if (_playerPrefs != null)
        {
            _playerPrefs.Save();
        }

        PlayerPrefs.Save();
    }

    public static void DeleteKey(string key)
    {
        if (_playerPrefs != null)
        {
            _playerPrefs.DeleteKey(key);
        }

        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        if (_playerPrefs != null)
        {
            _playerPrefs.DeleteAll();
        }

        PlayerPrefs.DeleteAll();
    }

	public static bool IsStoredLocally()
	{
        // True when SocialLoginEnabled was not 1 at the last load.
        return _playerPrefs == null;
	}
}
