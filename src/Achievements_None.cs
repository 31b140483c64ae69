using UnityEngine;
using System;

/// <summary>
///  Mock Achievement service implementation.
/// </summary>
public class Achievements_None : Achievements.IServiceImplementation
{
	// Local storage for achievement data
	private float[] m_Data;

	// Initializes the instance
	public void Init(MonoBehaviour coroutinesExecutor)
	{
		if (m_Data == null)
		{
			int achCount = System.Enum.GetValues(typeof(E_AchievementID)).Length;
			m_Data = new float[achCount];
		}
	}

	// Shuts down the service
	public void Done()
	{
		m_Data = null;
	}

	// Returns true if the user is logged to the service
	public bool IsConnected()
	{
		// Always reports a signed-in user, so callers proceed without any connection.
		return true;
	}

	// Starts a user logging to the service
	public void Connect(System.Action<bool> callback)
	{
		if (callback != null)
		{
			// Always succeeds immediately, since there is nothing to connect to.
			callback(true);
		}
	}

	// Logs the user out of the service
	public bool Disconnect()
	{
		return false;
	}

	// Returns the clients last known progress value for the achievement.
	// Progress value is in range <0.0f, 1.0f>
	public float GetAchievementProgress(E_AchievementID id)
	{
		return m_Data != null ? m_Data[(int)id] : 0f;
	}

	// Sets the progress value to local cache.
	// Progress value is in range <0.0f, 1.0f>
	public bool SetAchievementProgress(E_AchievementID id, float progress)
	{
		DebugUtils.Assert(0f <= progress && progress <= 1f);

		if (m_Data != null)
		{
			int index = (int)id;

			// Progress only grows, the same rule the online service follows.
			if (m_Data[index] < progress)
			{
				m_Data[index] = progress;
				return true;
			}
		}
		return false;
	}

	// Returns true if any achievement is being synchronised
	public bool IsUploadingAchievementsProgresses ()
	{
		// There is never a sync in progress, because nothing is uploaded.
		return false;
	}

	// Manually uploads the achievements; nothing to upload here
	// unlockedOnly: not used here
	public void UploadAchievementsProgresses(bool unlockedOnly)
	{
	}

	// Shows the platform stock achievement screen
	public void ShowAchievements()
	{
	}
}
