using System.Collections.Generic;

/// <summary>
/// The player's data on Google Play: Connect signs in and loads the saved game snapshot into
/// StoreToGooglePlayServant.RetrievedSnapshot; GooglePlayCloudData resolves it against the local record.
/// </summary>
public class GooglePlayService : IRemoteService
{
	private CloudDataReslover m_CloudData = new GooglePlayCloudData();
	private bool m_SnapshotLoaded = false;

	public void Connect()
	{
		if (!PlayGameServices.isSignedIn())
		{
			StoreToGooglePlayServant.reconnectApiClient();
		}
		// The snapshot arrives through the plugin's event.
		GPGManager.loadSnapshotSucceededEvent += OnSnapshotLoaded;
		StoreToGooglePlayServant.RefreshSnapshot();
	}

	private void OnSnapshotLoaded(string name, byte[] data)
	{
		if (name == StoreToGooglePlayServant.SavedGameName)
		{
			GPGManager.loadSnapshotSucceededEvent -= OnSnapshotLoaded;
			StoreToGooglePlayServant.RetrievedSnapshot = data.GetString();
			m_SnapshotLoaded = true;
		}
	}

	public bool NeedInit()
	{
		return m_CloudData.NeedInit();
	}

	// Ready once the snapshot has been retrieved
	public bool IsReady()
	{
		return m_SnapshotLoaded;
	}

	public bool IsFirstTimeLogin()
	{
		return m_CloudData.IsFirstTimeLogin();
	}

	public void FirstTimeInit(IEnumerable<string> allGameKeys)
	{
		m_CloudData.FirstTimeInit(allGameKeys);
	}

	public bool Init()
	{
		return m_CloudData.Init();
	}

	public void MergeByUserChoice(bool useCloudDataOverLocalData)
	{
		m_CloudData.MergeByUserChoice(useCloudDataOverLocalData);
	}
}
