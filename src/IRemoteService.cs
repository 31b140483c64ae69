using System.Collections.Generic;

/// <summary>
/// The online service that holds the player's data: connect, then resolve the online record
/// against the local one.
/// </summary>
public interface IRemoteService
{
	void Connect();
	bool NeedInit();
	bool IsReady();
	bool IsFirstTimeLogin();
	void FirstTimeInit(IEnumerable<string> allGameKeys);
	bool Init();
	void MergeByUserChoice(bool useCloudDataOverLocalData);
}
