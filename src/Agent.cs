using UnityEngine;

/// <summary>
/// Base of everything the zones count as an agent (humans, turrets)
/// </summary>
public abstract class Agent : MonoBehaviour
{
	public GameObject GameObject;
	public Transform Transform;

	public Vector3 Position { get { return Transform.position; } }

	public abstract bool IsPlayer { get; }
	public abstract bool IsAlive { get; }
	public abstract bool IsVisible { get; }
	public abstract bool IsInvulnerable { get; }
	public abstract bool IsInCover { get; }
	public abstract Vector3 ChestPosition { get; }
	public abstract bool IsEnteringToCover { get; }
	public abstract float HealthPercent { get; }

	protected void Initialize()
	{
		GameObject = gameObject;
		Transform = transform;
	}

	//agents that are not humans hear only the player's shots; they ignore them unless they override this
	public virtual void OnShootSound(AgentHuman attacker)
	{
	}
}
