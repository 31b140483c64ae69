using UnityEngine;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Static facade over one service implementation. Until Init runs, calls do nothing or return
/// defaults (false, 0).
/// </summary>
public static class Achievements
{
	// SG_01
	public const int NUM_ACHS_ORIG = 13;
	// SG_01_DLC
	public const int NUM_ACHS_DLC = 4;
	// TOTAL
	public const int NUM_ACHS = 17;

	public interface IServiceImplementation
	{
		void Init(MonoBehaviour coroutinesExecutor);
		void Done();
		bool IsConnected();
		void Connect(System.Action<bool> callback);
		bool Disconnect();
		float GetAchievementProgress(E_AchievementID id);
		bool SetAchievementProgress(E_AchievementID id, float progress);
		bool IsUploadingAchievementsProgresses();
		void UploadAchievementsProgresses(bool unlockedOnly);
		void ShowAchievements();
	}
	private static IServiceImplementation m_Service = null;

	private static GameObject CoroutinesExecutor = null;

	// Initializes the service
	public static void Init()
	{
		// Repeated Init calls are ignored, so only one executor object and one service ever exist.
		if (m_Service == null)
		{
			CoroutinesExecutor = new GameObject(typeof(Achievements).Name + "_CoroutineExecutor");
			CoroutineRunner coroExecutor = CoroutinesExecutor.AddComponent<CoroutineRunner>();
			// Keeps the executor alive across scene loads so running sync coroutines are not
			// stopped by a level change.
			UnityEngine.Object.DontDestroyOnLoad(CoroutinesExecutor);

			m_Service = CreateServiceImplementation();
			m_Service.Init(coroExecutor);
		}
	}

	// Shuts down the service
	public static void Done()
	{
		if (m_Service != null)
		{
			m_Service.Done();
			m_Service = null;
			// The executor is destroyed only after the service has released its reference to it.
			UnityEngine.Object.Destroy(CoroutinesExecutor);
		}
	}

	public static bool IsUserLogged()
	{
		return m_Service != null && m_Service.IsConnected();
	}

	// Starts logging a user
	// callback: result of the logging operation
	public static void LogUser(System.Action<bool> callback)
	{
		// A null callback skips the connect attempt entirely.
		if (callback != null)
		{
			if (m_Service != null)
			{
				m_Service.Connect(callback);
			}
			else
			{
				callback(false);
			}
		}
	}

	// Unlocks an achievement
	// id: achievement ID
	public static void UnlockAchievement(E_AchievementID id)
	{
		SetAchievementProgress(id, 1f);
	}

	// Returns true if an achievement has been unlocked
	// id: achievement ID
	public static bool IsAchievementUnlocked(E_AchievementID id)
	{
		// Exact comparison holds because SetAchievementProgress clamps to 1 and UnlockAchievement
		// passes exactly 1f.
		return GetAchievementProgress(id) == 1f;
	}

	// Returns the achievement progress in <0..1> interval
	// 0 = 0%, 1 = 100%, 0.1 = 10%
	// id: achievement ID
	public static float GetAchievementProgress(E_AchievementID id)
	{
		return m_Service != null ? m_Service.GetAchievementProgress(id) : 0f;
	}

	// Makes progress on a multi-step achievement
	// id: achievement ID
	// progress: progress between <0..1> 
	// 0 = 0%, 1 = 100%, 0.1 = 10%
	public static void SetAchievementProgress(E_AchievementID id, float progress)
	{
		if (m_Service != null)
		{
			// Implementations always receive 0..1. For example, 1.5 becomes 1 and -0.2 becomes 0.
			m_Service.SetAchievementProgress(id, Mathf.Clamp01(progress));
		}
	}

	// Manually uploads the achievements
	// forLoggedUserOnly: if set to true, the implementation will only upload data if there is a user logged in
	// unlockedOnly: passed on to the service implementation
	public static void UploadAchievements(bool forLoggedUserOnly, bool unlockedOnly)
	{
		if (m_Service != null)
		{
			if (forLoggedUserOnly && !m_Service.IsConnected())
			{
				return;
			}
			m_Service.UploadAchievementsProgresses(unlockedOnly);
		}
	}

	// Shows a platform screen with achievements
	public static void ShowAchievements()
	{
		if (m_Service != null)
		{
			m_Service.ShowAchievements();
		}
	}

	public static E_ServiceType GetServiceType()
	{
		E_ServiceType type;
		IServiceImplementation service;
		// getOnlyType skips construction, so the type can be queried without creating a service or
		// subscribing to plugin events.
		CreateServiceImplementation(out service, out type, true);
		return type;
	}

	// Instantiates the platform specific implementation
	static IServiceImplementation CreateServiceImplementation()
	{
		E_ServiceType type;
		IServiceImplementation service;
		CreateServiceImplementation(out service, out type);
		return service;
	}

	static void CreateServiceImplementation(out IServiceImplementation service, out E_ServiceType serviceType, bool getOnlyType = false)
	{
		service = null;
		serviceType = E_ServiceType.GOOGLE_PLAY;
		if (!getOnlyType)
		{
			service = new Achievements_Google();
		}
	}

	/// <summary>
	/// Unless LOGGING_ENABLED is defined, calls are removed entirely, including evaluation of their
	/// arguments.
	/// </summary>
	[Conditional("LOGGING_ENABLED")]
	public static void Log(object msg)
	{
		UnityEngine.Debug.Log(FormatMessage(msg));
	}

	[Conditional("LOGGING_ENABLED")]
	public static void LogWarning(object msg)
	{
		UnityEngine.Debug.LogWarning(FormatMessage(msg));
	}

	/// <summary>
	/// Reused across calls to avoid allocating a new builder for each message.
	/// </summary>
	private static StringBuilder m_LogMsgBuilder = new StringBuilder(256);
	private static string FormatMessage(object msg)
	{
		float time = Time.realtimeSinceStartup;
		int hours = Mathf.FloorToInt(time / 3600);
		time -= hours * 3600;
		int min = Mathf.FloorToInt(time / 60);
		time -= min * 60;
		m_LogMsgBuilder.Length = 0;
		// For example, 3725.5 s since startup prints as 01:02:05.50.
		m_LogMsgBuilder.AppendFormat("ACHIEVEMENTS   {0:D2}:{1:D2}:{2:00.00}   {3}", hours, min, time, msg);
		return m_LogMsgBuilder.ToString();
	}
}
