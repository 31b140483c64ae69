using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///  Google Achievement service implementation based on Prime 31 plugin
/// </summary>
public class Achievements_Google : Achievements.IServiceImplementation
{
#region Data

	// Progress data for each achievement
	private struct Data
	{
		// Id of the achievement on the server
		public string m_ID;
		// Current progress separated to locally cached value
		// and download from the server.
		public float m_Progress;
		// The latest progress upload request. If this value
		// does not equal the requested progress upload then
		// a new upload request will be sent to the server.
		// If the achievement is incremental then the increment
		// amount must be calculated from the server based progress.
		public float m_ProgressRequested;
		// Validated progress. If this value differs from the requested
		// progress upload then the requested progress failed to upload.
		// In that case the server synchronization should be started all over again.
		public float m_ProgressValidated;

		// Steps that needs incrementing on the server 
		public int m_StepsIncrement;
		/// <summary>
		/// Steps the server has confirmed. After the initial load, only increment successes advance
		/// this.
		/// </summary>
		public int m_StepsCompleted;
		/// <summary>
		/// Zero means the achievement is not incremental and is unlocked in a single call.
		/// </summary>
		public int m_StepsTotal;
	}
	/// <summary>
	/// Indexed by (int)E_AchievementID, so enum values must run contiguously from zero. Null before
	/// Init and after Done.
	/// </summary>
	private Data[] m_Data;
	// True once the achievement data has been loaded from the server
	private bool m_ServerDataLoaded = false;
	// Synchronization flag
	private bool m_SyncInProgress = false;
	// The service implementation is based on Prime31 Google play services plugin
	// which means it uses asynchronous methods that do not interact with
	// Unity's MonoBehaviour's Coroutine system. Thus this Coroutine/MonoBehaviour
	// helper component is used to create and execute coroutines.
	private MonoBehaviour m_CoroutinesExecutor;

	// Event fired when an a log on to the service process finishes
	private event System.Action<bool> m_OnConnectionResult;
	// Event fired when the service preps client side data and confirms readiness of the service
	// for synchronization.
	private event System.Action<bool> m_SyncPrepsCheckResult;
#endregion

#region IServiceImplementation implementation
	// Initializes the instance
	public void Init(MonoBehaviour coroutinesExecutor)
	{
		// Without a coroutine executor the instance stays uninitialised and every call returns
		// defaults.
		if ((m_Data == null) && (coroutinesExecutor != null))
		{
			int achCount = System.Enum.GetValues(typeof(E_AchievementID)).Length;
			m_Data = new Data[achCount];

			PlayGameServices.setToastSettings(GPGToastPlacement.Top);

			// These handlers attach to static plugin events. Done must remove each one, or the
			// plugin keeps calling this instance.
			GPGManager.authenticationSucceededEvent += OnConnectionSuccess;
			GPGManager.authenticationFailedEvent += OnConnectionFailure;
			GPGManager.userSignedOutEvent += OnDisconnection;

			GPGManager.unlockAchievementSucceededEvent += OnAchievementUnlockSuccess;
			GPGManager.unlockAchievementFailedEvent += OnAchievementUnlockFailure;
			
			GPGManager.incrementAchievementSucceededEvent += OnAchievementIncrementSuccess;
			GPGManager.incrementAchievementFailedEvent += OnAchievementIncrementFailure;

			// Cache the Coroutine runner
			m_CoroutinesExecutor = coroutinesExecutor;
			PlayGameServices.enableDebugLog(true);

			// In case we're already connected, load the data
			if (IsConnected())
			{
				LoadServerData();
			}
		}
	}

	// Shuts down the service
	public void Done()
	{
		if (m_Data != null)
		{
			m_Data = null;
			m_ServerDataLoaded = false;

			GPGManager.authenticationSucceededEvent -= OnConnectionSuccess;
			GPGManager.authenticationFailedEvent -= OnConnectionFailure;
			GPGManager.userSignedOutEvent -= OnDisconnection;

			GPGManager.unlockAchievementSucceededEvent -= OnAchievementUnlockSuccess;
			GPGManager.unlockAchievementFailedEvent -= OnAchievementUnlockFailure;

			GPGManager.incrementAchievementSucceededEvent -= OnAchievementIncrementSuccess;
			GPGManager.incrementAchievementFailedEvent -= OnAchievementIncrementFailure;

			// Release the Coroutine runner reference
			m_CoroutinesExecutor = null;
		}
	}

	// Returns true if the user is logged to the service
	public bool IsConnected()
	{
		return PlayGameServices.isSignedIn();
	}

	// Starts a user logging to the service
	public void Connect(System.Action<bool> callback)
	{
		// The callback fires once, right away, with the current sign-in state. The event is
		// cleared after firing.
		m_OnConnectionResult += callback;
		if (IsConnected())
		{
			OnConnectionSuccess(string.Empty);
		}
		else
		{
			// This also answers any pending sync preparation with false.
			OnConnectionFailure("Not connected");
		}
	}

	// Logs the user out of the service
	public bool Disconnect()
	{
		// Pending connect callbacks are answered with false even when no user is signed in.
		if (IsConnected() || (m_OnConnectionResult != null))
		{
			if (m_OnConnectionResult != null)
			{
				m_OnConnectionResult(false);
				m_OnConnectionResult = null;
			}
			m_ServerDataLoaded = false;
			PlayGameServices.signOut();

			return true;
		}
		return false;
	}

	// Returns the clients last known progress value for the achievement.
	// Progress value is in range <0.0f, 1.0f>
	public float GetAchievementProgress(E_AchievementID id)
	{
		return m_Data != null ? m_Data[(int)id].m_Progress : 0f;
	}

	// Sets the progress value to local cache.
	// Progress value is in range <0.0f, 1.0f>
	public bool SetAchievementProgress(E_AchievementID id, float progress)
	{
		DebugUtils.Assert(0f <= progress && progress <= 1f);

		int index = (int)id;
		// Progress only grows. A lower or equal value is ignored and returns false.
		if ((m_Data != null) && (progress > m_Data[index].m_Progress))
		{
			// Change the locally cached value
			m_Data[index].m_Progress = progress;
			return true;
		}
		return false;
	}

	// Returns true if any achievement is being synchronised
	public bool IsUploadingAchievementsProgresses ()
	{
		return m_SyncInProgress;
	}

	// Manually uploads the achievements
	public void UploadAchievementsProgresses(bool unlockedOnly)
	{
		// Only one Sync runs at a time. A request made during a running sync is dropped, not
		// queued.
		if ((m_Data != null) && (!IsUploadingAchievementsProgresses()))
		{
			m_CoroutinesExecutor.StartCoroutine(Sync());
		}
	}

	// Shows the platform stock achievement screen
	public void ShowAchievements()
	{
		if (m_Data != null)
		{
			PlayGameServices.showAchievements();
		}
	}
#endregion

#region Private interface

	// Called when a user succesfuly logs in to the service
	private void OnConnectionSuccess(string userID)
	{
		// Only acts when a Connect is pending. Authentication events with no waiting caller do not
		// trigger a data load.
		if (m_OnConnectionResult != null)
		{
			m_OnConnectionResult(true);
			m_OnConnectionResult = null;

			// Connection succeeded, load server data if not loaded yet
			if (!m_ServerDataLoaded)
			{
				LoadServerData();
			}
		}
	}

	// Called when a login to the service fails
	private void OnConnectionFailure(string error)
	{
		if (m_OnConnectionResult != null)
		{
			m_OnConnectionResult(false);
			m_OnConnectionResult = null;
		}
		if (m_SyncPrepsCheckResult != null)
		{
			m_SyncPrepsCheckResult(false);
			m_SyncPrepsCheckResult = null;
		}
	}

	// Called when the user signs out
	private void OnDisconnection()
	{
		m_ServerDataLoaded = false;
	}

	// Loads achievements metadata (progress data.) from the server and
	// determines the client side progress.
	private void LoadServerData()
	{
		List<GPGAchievementMetadata> data = PlayGameServices.getAllAchievementMetadata();
		// A missing or empty list leaves m_ServerDataLoaded unchanged, and the waiting sync
		// preparation is answered with that flag.
		int count = data != null ? data.Count : 0;

		if (count > 0)
		{
			for (int ii = 0; ii < m_Data.Length; ++ii)
			{
				string id = GetPlatformID((E_AchievementID)ii);
				GPGAchievementMetadata ach = data.Find(delegate (GPGAchievementMetadata x) 
				{ return string.Equals(x.achievementId, id); }
				);
				if (ach != null)
				{
					// Convert the server data between 0 and 1
					float progress = (float)ach.progress;
					// An unlocked achievement counts as complete regardless of its step counts.
					if (ach.state == 0)//0 = unlocked
					{
						progress = 1;
					}
					else if (ach.numberOfSteps > 0)
					{
						// For example, 3 completed steps of 10 gives 0.3.
						progress = (float)ach.completedSteps / ach.numberOfSteps;
					}

					m_Data[ii].m_ID = ach.achievementId;
					// Max keeps local progress made before the load. Requested and validated take
					// the server value, so Sync sees the gap.
					m_Data[ii].m_Progress = Mathf.Max(m_Data[ii].m_Progress, progress);
					m_Data[ii].m_ProgressRequested = progress;
					m_Data[ii].m_ProgressValidated = progress;

					m_Data[ii].m_StepsCompleted = ach.completedSteps;
					m_Data[ii].m_StepsTotal = ach.numberOfSteps;
				}
			}

			m_ServerDataLoaded = true;
		}

		if (m_SyncPrepsCheckResult != null)
		{
			m_SyncPrepsCheckResult(m_ServerDataLoaded);
			m_SyncPrepsCheckResult = null;
		}
	}

	// Uploads new progress of the achievements to the server.
	private IEnumerator Sync()
	{
		// Set before waiting, so UploadAchievementsProgresses cannot start a second sync
		// meanwhile.
		m_SyncInProgress = true;

		// Prepare for synchronization
		bool result = true;
		bool waiting = true;
		PrepareForSync(delegate(bool b)
		{
			result = b;
			waiting = false;
		});
		do
		{
			// Polls every 0.2 s until the PrepareForSync callback has run. The do-while always
			// waits at least one interval, even if the callback ran synchronously.
			yield return new WaitForSeconds(0.2f);
		}
		while (waiting);

		if (!result || m_Data == null)
		{
			m_SyncInProgress = false;
			yield break;
		}

		// Sync progress with the server
		for (int ii = 0; m_Data != null && ii < m_Data.Length; ++ii)
		{
			// Uploads only when local progress is ahead of the server and no request is
			// outstanding. Requested differs from validated while a call is in flight.
			bool sync = (m_Data[ii].m_ProgressValidated < m_Data[ii].m_Progress) && 
				(m_Data[ii].m_ProgressValidated == m_Data[ii].m_ProgressRequested);
			// Achievements the server did not report have no ID and are skipped.
			sync &= !string.IsNullOrEmpty(m_Data[ii].m_ID);

			if (sync)
			{
				if (m_Data[ii].m_StepsTotal > 0)
				{
					// Incremental achievement. Client progress cannot be uploaded.
					// Calculate the increment to match the progress value.
					int currStep = Mathf.FloorToInt(m_Data[ii].m_Progress * m_Data[ii].m_StepsTotal);
					// For example, progress 0.47 with 20 steps gives step 9. With 6 completed, the
					// increment is 3 and requested becomes 0.45.
					int inc = currStep - m_Data[ii].m_StepsCompleted;
					// Progress short of the next whole step sends nothing. Requested stays equal
					// to validated, so the next sync tries again.
					if (inc > 0)
					{
						m_Data[ii].m_StepsIncrement = inc;
						m_Data[ii].m_ProgressRequested = (float)currStep / m_Data[ii].m_StepsTotal;

						// Service call - increments an achievement progress
						PlayGameServices.incrementAchievement(m_Data[ii].m_ID, inc);
					}
				}
				else
				{
					// Non incremental achievement, progres value there is either 0 or 1.
					// Fortunately we can upload it directly.
					m_Data[ii].m_ProgressRequested = 1f;

					// Service Call - unlocks an achievement
					PlayGameServices.unlockAchievement(m_Data[ii].m_ID, true);
				}

				// Yields one frame between service calls.
				yield return new WaitForEndOfFrame();
			}
		}

		m_SyncInProgress = false;
	}

	// Prepares the service for synchronization with the server.
	// The asynchronous callback ensures
	// that the sync-related Service Call will be called
	// when the player is authenticated.
	// 'callback' result indicates whether the connection to the service
	// is alright and we can go on with the synchronisation.
	private void PrepareForSync(System.Action<bool> callback)
	{
		// Not connected to the service, connect first
		if (!IsConnected())
		{
			// The callback waits on the event until OnConnectionFailure or LoadServerData answers
			// it.
			m_SyncPrepsCheckResult += callback;
			Connect(delegate(bool b)
			{
			});
		}
		// Server data not yet loaded, load first
		else if (!m_ServerDataLoaded)
		{
			m_SyncPrepsCheckResult += callback;
			LoadServerData();
		}
		// Connection fine, we're ready to go!
		else
		{
			// Answered synchronously here, though Sync still waits one poll interval.
			callback(true);
		}
	}

	// Callback when an achievement has been successfully
	// unlocked on the server.
	private void OnAchievementUnlockSuccess (string id, bool newlyUnlocked)
	{
		int index = FindAchievement(id);
		DebugUtils.Assert(m_Data[index].m_Progress == 1f);
		DebugUtils.Assert(m_Data[index].m_ProgressRequested == 1f);
		// Confirms the unlock, so later syncs no longer select this achievement.
		m_Data[index].m_ProgressValidated = 1f;
	}

	// Callback when an achievement has failed to unlock on the server.
	private void OnAchievementUnlockFailure (string id, string error)
	{
		int index = FindAchievement(id);
		DebugUtils.Assert(m_Data[index].m_Progress == 1f);
		DebugUtils.Assert(m_Data[index].m_ProgressRequested == 1f);

		// Rolling requested back to validated makes the achievement eligible again on the next
		// Sync.
		m_Data[index].m_ProgressRequested = m_Data[index].m_ProgressValidated;
	}

	// Callback when an achievement was succesfuly incremented on the server.
	private void OnAchievementIncrementSuccess (string id, bool newlyUnlocked)
	{
		int index = FindAchievement(id);
		// StepsIncrement holds only the latest amount Sync sent for this achievement.
		m_Data[index].m_StepsCompleted += m_Data[index].m_StepsIncrement;
		m_Data[index].m_StepsIncrement = 0;
		m_Data[index].m_ProgressValidated = m_Data[index].m_ProgressRequested;
	}

	// Callback when an achievement failed to increment on the server.
	private void OnAchievementIncrementFailure (string id, string error)
	{
		int index = FindAchievement(id);
		m_Data[index].m_StepsIncrement = 0;
		// Rolling back makes the achievement eligible again on the next Sync.
		m_Data[index].m_ProgressRequested = m_Data[index].m_ProgressValidated;
	}

	// Finds an achievement by its platform id
	private int FindAchievement(string id)
	{
		// Returns -1 when no entry carries the ID.
		for (int ii = 0; ii < m_Data.Length; ++ii)
		{
			if (string.Equals(m_Data[ii].m_ID, id))
			{
				return ii;
			}
		}
		return -1;
	}


	//---------------- Achievemnt ID ------------------//
	// Returns the Google Play ID of the achievement
	static string GetPlatformID(E_AchievementID id)
	{
		// Each ID must match its server entry. Enum values without a case get an empty string and
		// are never found in the server list.
		switch (id)
		{
			case E_AchievementID.SG01_01:	return "CgkI8MvMhPYREAIQAg";
			case E_AchievementID.SG01_02:	return "CgkI8MvMhPYREAIQAw";
			case E_AchievementID.SG01_03:	return "CgkI8MvMhPYREAIQBA";
			case E_AchievementID.SG01_04:	return "CgkI8MvMhPYREAIQBQ";
			case E_AchievementID.SG01_05:	return "CgkI8MvMhPYREAIQBg";
			case E_AchievementID.SG01_06:	return "CgkI8MvMhPYREAIQBw";
			case E_AchievementID.SG01_07:	return "CgkI8MvMhPYREAIQCA";
			case E_AchievementID.SG01_08:	return "CgkI8MvMhPYREAIQCQ";
			case E_AchievementID.SG01_09:	return "CgkI8MvMhPYREAIQCg";
			case E_AchievementID.SG01_Easy:	return "CgkI8MvMhPYREAIQCw";
			case E_AchievementID.SG01_Medium: return "CgkI8MvMhPYREAIQDA";
			case E_AchievementID.SG01_Hard: return "CgkI8MvMhPYREAIQDQ";
			case E_AchievementID.SG01_Collectibles : return "CgkI8MvMhPYREAIQDg";
			case E_AchievementID.SG01_11:	return "CgkI8MvMhPYREAIQDw";
			case E_AchievementID.SG01_12:	return "CgkI8MvMhPYREAIQEA";
			case E_AchievementID.SG01_13:	return "CgkI8MvMhPYREAIQEQ";
			case E_AchievementID.SG01_DLC: return "CgkI8MvMhPYREAIQEg";

			default:
				return "";
		}
	}

#endregion
}
