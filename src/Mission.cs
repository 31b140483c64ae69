using System.Collections;
using UnityEngine;

/// <summary>
/// The running mission of the level: sends game events, ends the mission and keeps the level's caches.
/// </summary>
public class Mission : MonoBehaviour
{
	public static Mission Instance = null;

	// Seconds the fail message stays on the HUD before the level starts again.
	public float FailRestartDelay = 3.0f;

	public ExplosionCache ExplosionCache = new ExplosionCache();

	void Awake()
	{
		Instance = this;
		// Each level starts with its events unset and no handlers of the previous level's objects.
		GameBlackboard.Instance = new GameBlackboard();
	}

	// The level's zones are switched on once its objects have all started (some register with their zone in Start).
	IEnumerator Start()
	{
		yield return null;
		foreach (GameZone zone in FindObjectsOfType(typeof(GameZone)))
			zone.Enable();
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void SendGameEvent(string name, GameEvents.E_State state, float delay)
	{
		if (delay > 0)
			StartCoroutine(SendGameEventLater(name, state, delay));
		else
			GameBlackboard.Instance.GameEvents.SetState(name, state);
	}

	IEnumerator SendGameEventLater(string name, GameEvents.E_State state, float delay)
	{
		yield return new WaitForSeconds(delay);
		GameBlackboard.Instance.GameEvents.SetState(name, state);
	}

	public void EndOfMissionFail(GuiHUD.E_HudMessageType msg)
	{
		GuiHUD.Instance.ShowMessage(msg);
		Invoke("RestartLevel", FailRestartDelay);
	}

	void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Takes an agent out of the level: it deactivates itself (if it has a Deactivate) and leaves the scene until spawned again.
	/// </summary>
	public void ReturnAgent(GameObject agent)
	{
		agent.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
		agent.SetActive(false);
	}
}
