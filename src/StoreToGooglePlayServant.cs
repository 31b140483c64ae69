/*
 * Wraps Play Game Services calls for a single snapshot named SavedGame. Saving encodes the JSON
 * with Extensions.GetBytes and keeps the most recently modified copy on conflict. Loading only
 * issues the request and returns nothing. RetrievedSnapshot, read by GooglePlayCloudData, starts
 * null and is not assigned in this class.
 */
using System;
using UnityEngine;

internal static class StoreToGooglePlayServant
{
    public const string SavedGameName = "SavedGame";
    public static bool inDialog = false;
    public static String RetrievedSnapshot = null;

    public static void SaveSnapshot(String save)
    {
        PlayGameServices.saveSnapshot(SavedGameName, true, save.GetBytes(), SavedGameName, GPGSnapshotConflictPolicy.MOST_RECENTLY_MODIFIED);
    }

    public static void RefreshSnapshot()
    {
        PlayGameServices.loadSnapshot(SavedGameName);
    }

    public static void setShowErrorDialogs(bool show)
    {
        // Reaches the Java plugin singleton through JNI; each using block releases its Java
        // reference when it ends.
        using (var pluginClass = new AndroidJavaClass("com.prime31.PlayGameServicesPlugin"))
        {
            using (var instance = pluginClass.CallStatic<AndroidJavaObject>("instance"))
            using (var pluginGameHelperObject = new AndroidJavaClass("com.prime31.GameHelper"))
            // Call setShowErrorDialogs
            using (AndroidJavaObject gameHelper = instance.Get<AndroidJavaObject>("helper"))
            {
                // Toggles the error dialogs on the plugin's helper object.
                gameHelper.Call("setShowErrorDialogs", show);
            }
        }
    }

    public static void reconnectApiClient()
    {
        using (var pluginClass = new AndroidJavaClass("com.prime31.PlayGameServicesPlugin"))
        {
            using (var instance = pluginClass.CallStatic<AndroidJavaObject>("instance"))
            using (var pluginGameHelperObject = new AndroidJavaClass("com.prime31.GameHelper"))
            // Call reconnectClient
            using (AndroidJavaObject gameHelper = instance.Get<AndroidJavaObject>("helper"))
            {
                // Asks the same helper object to reconnect its API client.
                gameHelper.Call("reconnectClient");
            }
        }
    }

    public static void restartPlayGameServices()
    {

        using (var pluginClass = new AndroidJavaClass("com.prime31.PlayGameServicesPlugin"))
        {
            // Calls init on the plugin instance.
            using (var instance = pluginClass.CallStatic<AndroidJavaObject>("instance"))
            {
                // Re-runs the plugin's own init on the existing singleton.
                instance.Call("init");
            }
        }
    }
}
