using UnityEngine;

/// <summary>
/// A place and rotation where an agent appears; under a zone it spawns its agent there when the zone is switched on
/// </summary>
public class SpawnPoint : MonoBehaviour, IGameZoneControledObject
{
	// the agent the level places here
	public GameObject Agent;

	GameZone m_Zone;

	public Transform Transform { get { return transform; } }

	void Awake()
	{
		m_Zone = gameObject.GetFirstComponentUpward<GameZone>();
		m_Zone.RegisterControllableObject(this);
	}

	// the player's spawn point has no agent to place
	public void Enable()
	{
		if (!Agent)
			return;
		Agent.SetActive(true);
		Agent.SendMessage("Activate", this);
		m_Zone.AddEnemy(Agent.GetComponent<Agent>());
	}

	public void Disable()
	{
	}

	public void Reset()
	{
	}
}
