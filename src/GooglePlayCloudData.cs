/*
 * Supplies the cloud JSON as StoreToGooglePlayServant's RetrievedSnapshot field.
 */
using UnityEngine;

public class GooglePlayCloudData : CloudDataReslover
{
    protected override string GetDataFromCloud()
    {
        return StoreToGooglePlayServant.RetrievedSnapshot;
    }
}
