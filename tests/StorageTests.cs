/*
 * Checks where preferences and save games are kept. By default they go to local prefs and files.
 * Once social login is on and preferences are reloaded, they go into one JSON record under the
 * cloud key, which is merged with the snapshot held by StoreToGooglePlayServant. The constructor
 * clears that static snapshot, since it outlives test instances.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StorageTests
{
	const string Key = CloudDataReslover.JSON_KEY;

	public StorageTests()
	{
		Achievements.Done();
		Engine.Reset(Path.Combine(Path.GetTempPath(), "storage-tests-" + System.Guid.NewGuid()));
		PlayGameServices.Reset();
		StoreToGooglePlayServant.RetrievedSnapshot = null;
		PlayerPreferences.ReloadPlayerPrefs();
	}

	/// <summary>
	/// The flag is written to the raw prefs, and the reload makes PlayerPreferences switch to the
	/// cloud record.
	/// </summary>
	static void SocialLogin()
	{
		PlayerPrefs.SetInt("SocialLoginEnabled", 1);
		PlayerPreferences.ReloadPlayerPrefs();
	}

	static string Record(string version, int eod)
	{
		// A minimal record holds only the version and a single EOD int, with the other maps empty.
		return StoreToCloud.SerializePrefsToJson(version, new Dictionary<string, float>(), new Dictionary<string, int> { { "EOD", eod } }, new Dictionary<string, string>());
	}

	[Fact]
	public void PrefsStayLocalWithoutTheCloudStoreAndGoToItsRecordWithIt()
	{
		PlayerPreferences.SetInt("MissionsUnlocked0", 3);
		Assert.True(PlayerPreferences.IsStoredLocally());
		Assert.False(PlayerPrefs.HasKey(Key));

		SocialLogin();
		PlayerPreferences.SetString("OptionsLanguage", "en");
		PlayerPreferences.SetFloat("OptionsMusicVolume", 0.5f);
		Assert.Contains("\"OptionsLanguage\":\"en\"", PlayerPrefs.GetString(Key));
		PlayerPrefs.SetString("OptionsLanguage", "de");
		// Changing the raw local key has no effect, because reads come from the record.
		Assert.Equal("en", PlayerPreferences.GetString("OptionsLanguage"));
		Assert.Equal(0.5f, PlayerPreferences.GetFloat("OptionsMusicVolume"));
		// the cloud value is the default: the local one is taken, and HasKey finds it too
		Assert.Equal(3, PlayerPreferences.GetInt("MissionsUnlocked0"));
		Assert.True(PlayerPreferences.HasKey("MissionsUnlocked0"));
		Assert.True(PlayerPreferences.HasKey("OptionsLanguage"));
	}

	[Fact]
	public void GameStartPacksTheLocalKeysThatHoldValuesAtTheFirstLogin()
	{
		PlayerPrefs.SetInt("SocialLoginEnabled", 1);
		PlayerPrefs.SetFloat("OptionsSensitivity", 0.7f);
		PlayerPrefs.SetInt("MissionsUnlocked0", 4);
		PlayerPrefs.SetString("OptionsLanguage", "en");
		// EOD at 0 and an empty gamepad name count as holding no value, and NotAGameKey is not a
		// game key, so none of these three is packed.
		PlayerPrefs.SetInt("EOD", 0);
		PlayerPrefs.SetString("GamepadName0", "");
		PlayerPrefs.SetInt("NotAGameKey", 5);
		new GameObject("Game", typeof(Game));
		// One frame lets the new Game start, log in and pack the keys.
		Engine.Frame();

		Assert.True(Achievements.IsUserLogged());
		Assert.False(PlayerPreferences.IsStoredLocally());
		foreach (string key in new[] { "OptionsSensitivity", "MissionsUnlocked0", "OptionsLanguage" })
			Assert.Contains("\"" + key + "\"", PlayerPrefs.GetString(Key));
		foreach (string key in new[] { "EOD", "GamepadName0", "NotAGameKey" })
			Assert.DoesNotContain("\"" + key + "\"", PlayerPrefs.GetString(Key));
	}

	[Fact]
	public void InitComparesVersionsAndAnInvalidCloudRecordLetsLocalWin()
	{
		SocialLogin();
		PlayerPrefs.SetString(Key, Record("v1", 1));
		CloudDataReslover cloudData = CloudDataResloverAbstractFactory.Get();
		StoreToGooglePlayServant.RetrievedSnapshot = Record("v2", 1);
		// The versions differ, so Init fails and a merge is still needed.
		Assert.False(cloudData.Init());
		Assert.True(cloudData.NeedInit());

		// The same version with a different EOD, a missing record and unparsable text all let Init
		// succeed, keeping the local record.
		foreach (string cloud in new[] { Record("v1", 2), null, "not json" })
		{
			StoreToGooglePlayServant.RetrievedSnapshot = cloud;
			Assert.True(cloudData.Init());
		}
		Assert.False(cloudData.NeedInit());
		Assert.Contains(Engine.Log, line => line.Contains("Not a valid Json on cloud"));
	}

	[Fact]
	public void MergeTakesTheCloudRecordOrSavesTheLocalOneToTheSnapshotThatConnectBringsBack()
	{
		SocialLogin();
		IRemoteService service = RemoteServiceAbstractfactory.GetService();
		service.Connect();
		// Connect signs in at once, but the snapshot is ready only after a frame.
		Assert.True(PlayGameServices.isSignedIn() && !service.IsReady());
		Engine.Frame();
		// never saved: an empty snapshot
		Assert.True(service.IsReady());
		Assert.Equal("", StoreToGooglePlayServant.RetrievedSnapshot);

		PlayerPrefs.SetString(Key, Record("local", 1));
		StoreToGooglePlayServant.RetrievedSnapshot = Record("cloud", 2);
		// Passing true takes the cloud record, so EOD becomes 2.
		service.MergeByUserChoice(true);
		Assert.False(service.NeedInit());
		Assert.Equal(2, PlayerPreferences.GetInt("EOD"));

		PlayerPrefs.SetString(Key, Record("local", 1));
		// Passing false keeps the local EOD of 1, stores it under a new version and saves it. A
		// later Connect retrieves that record unchanged.
		new GooglePlayCloudData().MergeByUserChoice(false);
		// saved with a new version
		string record = PlayerPrefs.GetString(Key);
		Assert.NotEqual("local", CloudDataReslover.GetVersion(record));
		RemoteServiceAbstractfactory.GetService().Connect();
		Engine.Frame();
		Assert.Equal(record, StoreToGooglePlayServant.RetrievedSnapshot);
		Assert.Equal(1, PlayerPreferences.GetInt("EOD"));
	}

	[Fact]
	public void SaveGameGoesToTheFileLocallyAndToThePrefsWithTheCloudStore()
	{
		// Level index 1 is level_01, which both new games and resumes load.
		Engine.Levels = new List<string> { "main_menu", "level_01" };
		new GameObject("Game", typeof(Game));
		IList<string> files = AllGameKeys.GetFileNames();
		Game.Instance.StartNewGame(E_GameDifficulty.Hard, 0);
		Assert.True(File.Exists(files[0]) && Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 0));
		Assert.False(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 1));
		Game.Instance.ResumeSinglePlayer(0);
		// Starting and resuming each log the same line, which gives the count of two.
		Assert.Equal(2, Engine.Log.FindAll(line => line == "Game: level_01, Hard").Count);

		// each value type through the file (stored locally), then through the prefs (the cloud store)
		for (int i = 0; i < 2; i++)
		{
			if (i == 1)
				SocialLogin();
			DictionaryFile save = new DictionaryFile();
			save.SetString("s", "x");
			save.SetInt("i", 2);
			save.SetInt("i", 3);
			save.SetFloat("f", 0.25f);
			// Slot 0 goes through the file, and slot 1, after login, goes through the prefs. The
			// second SetInt of i replaces the first.
			save.Save(files[i]);
			DictionaryFile load = new DictionaryFile();
			load.Load(files[i]);
			Assert.Equal("x 3 0.25", load.GetString("s", "") + " " + load.GetInt("i", 0) + " " + load.GetFloat("f", 0f));
		}
		// Slot 1 has no file yet can be resumed, so its save is found in the prefs.
		Assert.False(File.Exists(files[1]));
		Assert.True(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 1));
	}
}
