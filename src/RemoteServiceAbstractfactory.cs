/*
 * Always returns a new GooglePlayService; no setting is consulted.
 */
using UnityEngine;

public static class RemoteServiceAbstractfactory {

    public static IRemoteService GetService()
    {
            return new GooglePlayService();
    }
}
