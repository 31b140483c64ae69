using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Our PlayerPrefs is always going to be updated
/// When working online or offline the PlayerPrefs 
/// are the source of all the data
/// </summary>
public class LocalService : IRemoteService
{
    private bool IsInit = false;

    public void Connect()
    {
        // Do nothing
    }

    public bool NeedInit()
    {
        return !IsInit;
    }

    public bool IsReady()
    {
        return true;
    }

    public bool IsFirstTimeLogin()
    {
        // Returns false, so FirstTimeInit is never needed here.
        return false;
    }

    public void FirstTimeInit(IEnumerable<string> allGameKeys)
    {
        // Do nothing
    }

    public bool Init()
    {
        IsInit = true;
        return true;
    }

    public void MergeByUserChoice(bool useCloudDataOverLocalData)
    {
        // Do nothing
    }
}
