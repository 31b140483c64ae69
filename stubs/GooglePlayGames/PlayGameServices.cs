// Stand-in for the Google Play Games plugin's PlayGameServices (not the plugin's code): the signed-in user, the
// server's achievements (read from GooglePlayGames/GooglePlayAchievements.txt beside the program, or from the file
// that the setting GPG_ACHIEVEMENTS_FILE names) to which unlocks and increments are applied, and saved game
// snapshots by name. Requests take effect at once and are answered through GPGManager's events on the next frame.
// Host side (not plugin API): Reset, RequestsFail.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PlayGameServices
{
	static bool s_SignedIn;
	static bool s_DebugLog;
	static GPGToastPlacement s_ToastPlacement;
	static List<GPGAchievementMetadata> s_Achievements;
	static Dictionary<string, byte[]> s_Snapshots = new Dictionary<string, byte[]>();

	// host side: achievement requests fail, as without a network
	public static bool RequestsFail;

	// host side: signed out, no answers pending, no snapshots, the achievements read again from the data file
	public static void Reset()
	{
		s_SignedIn = false;
		RequestsFail = false;
		GPGManager.Clear();
		s_Snapshots.Clear();
		s_Achievements = null;
	}

	// each line: id, total steps (0: unlocked at once), state (0 unlocked, 1 revealed, 2 hidden), completed steps
	static List<GPGAchievementMetadata> Server
	{
		get
		{
			if (s_Achievements == null)
			{
				string path = Environment.GetEnvironmentVariable("GPG_ACHIEVEMENTS_FILE");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(AppContext.BaseDirectory, "GooglePlayGames", "GooglePlayAchievements.txt");
				s_Achievements = new List<GPGAchievementMetadata>();
				foreach (string line in File.ReadAllLines(path))
				{
					string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (f.Length < 4 || f[0].StartsWith("#"))
						continue;
					GPGAchievementMetadata a = new GPGAchievementMetadata();
					a.achievementId = f[0];
					a.numberOfSteps = int.Parse(f[1]);
					a.state = int.Parse(f[2]);
					a.completedSteps = int.Parse(f[3]);
					s_Achievements.Add(a);
				}
			}
			return s_Achievements;
		}
	}

	static void Log(string msg)
	{
		if (s_DebugLog)
			Debug.Log("PlayGameServices: " + msg);
	}

	// the Java side's sign-in
	internal static void SignIn()
	{
		s_SignedIn = true;
		Log("signed in");
		GPGManager.OnAuthenticationSucceeded("player");
	}

	public static void setToastSettings(GPGToastPlacement placement)
	{
		s_ToastPlacement = placement;
	}

	public static void enableDebugLog(bool shouldEnable)
	{
		s_DebugLog = shouldEnable;
	}

	public static bool isSignedIn()
	{
		return s_SignedIn;
	}

	public static void signOut()
	{
		s_SignedIn = false;
		Log("signed out");
		GPGManager.OnUserSignedOut();
	}

	// copies of the server's list, progress 0..1; nothing while signed out
	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
		if (s_SignedIn)
			foreach (GPGAchievementMetadata a in Server)
			{
				GPGAchievementMetadata copy = (GPGAchievementMetadata)a.MemberwiseCopy();
				copy.progress = a.state == 0 ? 1.0 : a.numberOfSteps > 0 ? (double)a.completedSteps / a.numberOfSteps : 0.0;
				list.Add(copy);
			}
		return list;
	}

	static GPGAchievementMetadata Find(string id)
	{
		return s_SignedIn && !RequestsFail ? Server.Find(a => a.achievementId == id) : null;
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		GPGAchievementMetadata a = Find(achievementId);
		if (a == null)
		{
			Log("unlock " + achievementId + " failed");
			GPGManager.OnUnlockAchievementFailed(achievementId, "not signed in, no network or unknown achievement");
			return;
		}
		bool newlyUnlocked = a.state != 0;
		a.state = 0;
		a.completedSteps = a.numberOfSteps;
		Log("unlocked " + achievementId);
		if (newlyUnlocked && showsCompletionNotification)
			Debug.Log("Achievement unlocked (" + s_ToastPlacement + " toast): " + achievementId);
		GPGManager.OnUnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		GPGAchievementMetadata a = Find(achievementId);
		if (a == null || a.numberOfSteps == 0)
		{
			Log("increment " + achievementId + " failed");
			GPGManager.OnIncrementAchievementFailed(achievementId, a == null ? "not signed in, no network or unknown achievement" : "not incremental");
			return;
		}
		a.completedSteps = Math.Min(a.numberOfSteps, a.completedSteps + numSteps);
		bool newlyUnlocked = a.state != 0 && a.completedSteps == a.numberOfSteps;
		if (newlyUnlocked)
			a.state = 0;
		Log("incremented " + achievementId + " to " + a.completedSteps + "/" + a.numberOfSteps);
		GPGManager.OnIncrementAchievementSucceeded(achievementId, newlyUnlocked);
	}

	// the platform's achievements screen: the list with its progress
	public static void showAchievements()
	{
		Debug.Log("Achievements:");
		foreach (GPGAchievementMetadata a in getAllAchievementMetadata())
			Debug.Log("  " + a.achievementId + " " + (a.state == 0 ? "unlocked" : a.state == 2 ? "hidden" : "locked")
				+ (a.numberOfSteps > 0 ? " " + a.completedSteps + "/" + a.numberOfSteps : ""));
	}

	// one device, so MOST_RECENTLY_MODIFIED keeps this save
	public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
	{
		if (s_SignedIn && (createIfMissing || s_Snapshots.ContainsKey(snapshotName)))
		{
			s_Snapshots[snapshotName] = (byte[])data.Clone();
			Log("saved snapshot " + snapshotName);
		}
	}

	// a name never saved opens as a new, empty snapshot
	public static void loadSnapshot(string snapshotName)
	{
		if (!s_SignedIn)
		{
			Log("load snapshot " + snapshotName + " failed: not signed in");
			return;
		}
		byte[] data;
		if (!s_Snapshots.TryGetValue(snapshotName, out data))
			data = new byte[0];
		GPGManager.OnSnapshotLoaded(snapshotName, (byte[])data.Clone());
	}
}
