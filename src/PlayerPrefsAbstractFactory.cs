/*
 * Returns a Google Play store only when SocialLoginEnabled is 1; PlayerPreferences treats null as
 * local-only storage.
 */
using UnityEngine;

public static class PlayerPrefsAbstractFactory
{
    public static StoreToCloud GetPlayerPrefs()
    {
        int value = PlayerPrefs.GetInt("SocialLoginEnabled");
        if (value == 1)
        {
            return new StoreToGooglePlay();
        }

        return null;
    }
}
