using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// The game's state across levels: one object, kept over level loads, started in the menu scene. Levels are
/// numbered 0..9 for the base campaign and 10..13 for the downloadable one; the save game of a campaign holds
/// the level to resume and its difficulty.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game Instance;

	// Index of each campaign's first level
	static readonly int[] ms_FirstLevel = { 0, 10 };

	public E_GameState GameState = E_GameState.Game;
	// Time.timeSinceLevelLoad of the last touch on the game's controls
	public float LastTouchControlTime;

	public bool GamepadConnected
	{
		get
		{
			foreach (string name in Input.GetJoystickNames())
			{
				if (!string.IsNullOrEmpty(name))
					return true;
			}
			return false;
		}
	}

	public bool IsXperiaPlay
	{
		get { return SystemInfo.deviceModel.Contains("R800"); }
	}

	void Awake()
	{
		// The menu scene holds the game object; when the menu is loaded again the kept one stays and the new one goes.
		if (Instance != null && Instance != this)
		{
			// The menu is loaded again after the social login: the kept game connects then.
			Instance.ConnectRemoteService();
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Achievements.Init();
		ConnectRemoteService();
	}

	/// <summary>
	/// Keeps the device awake for the given seconds (for a movie that takes no input).
	/// </summary>
	public static void PauseScreenTimeout(float seconds)
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Instance.CancelInvoke("RestoreScreenTimeout");
		Instance.Invoke("RestoreScreenTimeout", seconds);
	}

	void RestoreScreenTimeout()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	public bool IsResumePossible(E_GameType type, int dlc)
	{
		return SaveGameExists(type, dlc);
	}

	/// <summary>
	/// The number of missions of the campaign the player may start on their own (MissionsUnlocked&lt;dlc&gt;).
	/// </summary>
	public int GetUnlockedMission(int dlc)
	{
		return PlayerPreferences.GetInt("MissionsUnlocked" + dlc, 0);
	}

	/// <summary>
	/// A new save game for the campaign, then its first level.
	/// </summary>
	public void StartNewGame(E_GameDifficulty dif, int dlc)
	{
		WriteSaveGame(dlc, ms_FirstLevel[dlc], dif);
		LoadMission(ms_FirstLevel[dlc], dif);
	}

	/// <summary>
	/// One level on its own; the save game is left as it is.
	/// </summary>
	public void StartChapterMode(int levelIdx, E_GameDifficulty dif)
	{
		LoadMission(levelIdx, dif);
	}

	public void ResumeSinglePlayer(int dlc)
	{
		DictionaryFile save = ReadSaveGame(dlc);
		LoadMission(save.GetInt("Level", ms_FirstLevel[dlc]), (E_GameDifficulty)save.GetInt("Difficulty", (int)E_GameDifficulty.Normal));
	}

	static string LevelName(int levelIdx)
	{
		return levelIdx < ms_FirstLevel[1] ? "level_" + (levelIdx + 1).ToString("00") : "level_dlc_" + (levelIdx - ms_FirstLevel[1] + 1).ToString("00");
	}

	void LoadMission(int levelIdx, E_GameDifficulty dif)
	{
		GameState = E_GameState.Game;
		Debug.Log("Game: " + LevelName(levelIdx) + ", " + dif);
		Application.LoadLevel(LevelName(levelIdx));
	}

	#region Save game
	// The save game of a campaign is a DictionaryFile at AllGameKeys.GetFileNames()'s name for its type and campaign.
	static string SaveGameFile(E_GameType type, int dlc)
	{
		return AllGameKeys.GetFileNames()[(int)type * 2 + dlc];
	}

	static bool SaveGameExists(E_GameType type, int dlc)
	{
		string file = SaveGameFile(type, dlc);
		if (PlayerPreferences.IsStoredLocally())
			return File.Exists(file);
		return PlayerPreferences.HasKey(Path.GetFileNameWithoutExtension(file));
	}

	static void WriteSaveGame(int dlc, int levelIdx, E_GameDifficulty dif)
	{
		DictionaryFile save = new DictionaryFile();
		save.SetInt("Level", levelIdx);
		save.SetInt("Difficulty", (int)dif);
		save.Save(SaveGameFile(E_GameType.SinglePlayer, dlc));
		PlayerPreferences.Save();
	}

	static DictionaryFile ReadSaveGame(int dlc)
	{
		DictionaryFile save = new DictionaryFile();
		save.Load(SaveGameFile(E_GameType.SinglePlayer, dlc));
		return save;
	}
	#endregion

	#region Achievements and the remote service
	// Achievements completed on this device, by E_AchievementID, as the GCAchievement<i> keys hold them
	bool[] m_CompletedAchievements = new bool[Achievements.NUM_ACHS];
	IRemoteService m_RemoteService;

	public void ClearLocallyCompletedAchievements()
	{
		for (int i = 0; i < m_CompletedAchievements.Length; i++)
			m_CompletedAchievements[i] = false;
	}

	public void LoadLocallyCompletedAchievements()
	{
		for (int i = 0; i < m_CompletedAchievements.Length; i++)
			m_CompletedAchievements[i] = PlayerPreferences.GetInt("GCAchievement" + i, 0) != 0;
	}

	// Unlocks them and uploads while a user is logged in
	public void SendLocallyCompletedAchievements()
	{
		for (int i = 0; i < m_CompletedAchievements.Length; i++)
		{
			if (m_CompletedAchievements[i])
				Achievements.UnlockAchievement((E_AchievementID)i);
		}
		Achievements.UploadAchievements(true, true);
	}

	/// <summary>
	/// The preferences take their store; with the social login on, signs in once (so the menu finds the user
	/// logged in) and resolves the online record against the local one when its snapshot arrives.
	/// </summary>
	void ConnectRemoteService()
	{
		// SocialLoginEnabled may have changed since the preferences chose their store.
		PlayerPreferences.ReloadPlayerPrefs();
		if (m_RemoteService == null && PlayerPrefs.GetInt("SocialLoginEnabled", 0) == 1)
		{
			m_RemoteService = RemoteServiceAbstractfactory.GetService();
			m_RemoteService.Connect();
			StartCoroutine(InitRemoteService());
		}
	}

	IEnumerator InitRemoteService()
	{
		while (!m_RemoteService.IsReady())
			yield return null;
		if (m_RemoteService.NeedInit())
		{
			if (m_RemoteService.IsFirstTimeLogin())
				m_RemoteService.FirstTimeInit(AllGameKeys.Get());
			// Differing versions wait for the player's choice (MergeByUserChoice).
			if (!m_RemoteService.Init())
				Debug.Log("Game: the online data differs from the local data");
		}
	}
	#endregion
}
