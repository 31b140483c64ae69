/*
 * Returns a Google Play cloud resolver only when the SocialLoginEnabled preference is 1, otherwise
 * null.
 */
using UnityEngine;

public static class CloudDataResloverAbstractFactory
{
    public static CloudDataReslover Get()
    {
        int value = PlayerPrefs.GetInt("SocialLoginEnabled");
        if (value == 1)
        {
            return new GooglePlayCloudData();
        }

        return null;
    }
}
