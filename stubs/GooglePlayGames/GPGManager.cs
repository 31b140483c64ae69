// Stand-in for the Google Play Games plugin's GPGManager (not the plugin's code): the events through which the
// plugin answers sign-in, sign-out, achievement and snapshot requests. As the plugin's messages from its Java side,
// the answers come on the next frame, from a GPGManager object that is kept over level loads.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGManager : MonoBehaviour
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

	static GPGManager s_Instance;
	List<Action> m_Answers = new List<Action>();

	static void Answer(Action answer)
	{
		if (s_Instance == null)
		{
			GameObject go = new GameObject("GPGManager");
			DontDestroyOnLoad(go);
			s_Instance = go.AddComponent<GPGManager>();
		}
		s_Instance.m_Answers.Add(answer);
	}

	// PlayGameServices.Reset: no answers pending
	internal static void Clear()
	{
		if (s_Instance != null)
			s_Instance.m_Answers.Clear();
	}

	void Update()
	{
		List<Action> answers = m_Answers;
		m_Answers = new List<Action>();
		foreach (Action answer in answers)
			answer();
	}

	internal static void OnAuthenticationSucceeded(string playerId)
	{
		Answer(delegate { if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); });
	}

	internal static void OnUserSignedOut()
	{
		Answer(delegate { if (userSignedOutEvent != null) userSignedOutEvent(); });
	}

	internal static void OnUnlockAchievementSucceeded(string id, bool newlyUnlocked)
	{
		Answer(delegate { if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, newlyUnlocked); });
	}

	internal static void OnUnlockAchievementFailed(string id, string error)
	{
		Answer(delegate { if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(id, error); });
	}

	internal static void OnIncrementAchievementSucceeded(string id, bool newlyUnlocked)
	{
		Answer(delegate { if (incrementAchievementSucceededEvent != null) incrementAchievementSucceededEvent(id, newlyUnlocked); });
	}

	internal static void OnIncrementAchievementFailed(string id, string error)
	{
		Answer(delegate { if (incrementAchievementFailedEvent != null) incrementAchievementFailedEvent(id, error); });
	}

	internal static void OnSnapshotLoaded(string name, byte[] data)
	{
		Answer(delegate { if (loadSnapshotSucceededEvent != null) loadSnapshotSucceededEvent(name, data); });
	}
}
