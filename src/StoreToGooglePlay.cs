/*
 * Sends the serialized preferences JSON to a Google Play snapshot, skipping the upload when the
 * player is not signed in.
 */
using UnityEngine;

public class StoreToGooglePlay : StoreToCloud
{
    private const int NUMBER_OF_SLOTS = 4;
    private const int SLOT_SIZE_IN_BYTES = 256000;

    protected override void SaveDataToCloud(string json)
    {
        if (PlayGameServices.isSignedIn())
        {
            StoreToGooglePlayServant.SaveSnapshot(json);
        }
    }
}
