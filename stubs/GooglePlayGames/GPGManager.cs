// Stand-in for the Google Play Games plugin's GPGManager (not the plugin's code): the events through which the
// plugin answers sign-in, sign-out, achievement and snapshot requests.
using System;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent;
	public static event Action<string, bool> incrementAchievementSucceededEvent;
	public static event Action<string, string> incrementAchievementFailedEvent;
	// snapshot name, its data
	public static event Action<string, byte[]> loadSnapshotSucceededEvent;

	internal static void OnAuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(playerId);
	}

	internal static void OnUserSignedOut()
	{
		if (userSignedOutEvent != null)
			userSignedOutEvent();
	}

	internal static void OnUnlockAchievementSucceeded(string id, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null)
			unlockAchievementSucceededEvent(id, newlyUnlocked);
	}

	internal static void OnUnlockAchievementFailed(string id, string error)
	{
		if (unlockAchievementFailedEvent != null)
			unlockAchievementFailedEvent(id, error);
	}

	internal static void OnIncrementAchievementSucceeded(string id, bool newlyUnlocked)
	{
		if (incrementAchievementSucceededEvent != null)
			incrementAchievementSucceededEvent(id, newlyUnlocked);
	}

	internal static void OnIncrementAchievementFailed(string id, string error)
	{
		if (incrementAchievementFailedEvent != null)
			incrementAchievementFailedEvent(id, error);
	}

	internal static void OnSnapshotLoaded(string name, byte[] data)
	{
		if (loadSnapshotSucceededEvent != null)
			loadSnapshotSucceededEvent(name, data);
	}
}
