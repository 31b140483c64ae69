using System.Collections.Generic;
using UnityEngine;

public class AgentHuman : Agent, IHitZoneOwner
{
	public class AgentBlackBoard
	{
		public Cover Cover;
		public float Health = 100;
		public float MaxHealth = 100;
	}

	/// <summary>
	/// Facts the agent knows; each is valid from its delay until its lifetime ends
	/// </summary>
	public class AgentMemory
	{
		List<Fact> m_Facts = new List<Fact>();

		public void Add(Fact fact)
		{
			m_Facts.Add(fact);
		}

		public Fact GetValidFact(E_EventTypes type)
		{
			for (int i = m_Facts.Count - 1; i >= 0; --i)
			{
				Fact f = m_Facts[i];
				if (f.ValidTo <= Time.time)
					m_Facts.RemoveAt(i);
				else if (f.Type == type && f.ValidFrom <= Time.time)
					return f;
			}
			return null;
		}
	}

	public AgentBlackBoard BlackBoard = new AgentBlackBoard();
	public AgentMemory Memory = new AgentMemory();

	public NavMeshAgent NavMeshAgent;
	public CharacterController CharacterController;
	public ComponentWeapons WeaponComponent;

	public Vector3 Forward { get { return Transform.forward; } }
	public Vector3 Right { get { return Transform.right; } }

	public override bool IsPlayer { get { return Player.Instance && Player.Instance.Owner == this; } }
	public override bool IsAlive { get { return BlackBoard.Health > 0; } }
	public override bool IsVisible { get { return true; } }
	public override bool IsInvulnerable { get { return false; } }
	public override bool IsInCover { get { return BlackBoard.Cover != null; } }
	//the chest is 1.5 m above the feet
	public override Vector3 ChestPosition { get { return Position + Vector3.up * 1.5f; } }
	public override bool IsEnteringToCover { get { return false; } }
	public override float HealthPercent { get { return BlackBoard.Health / BlackBoard.MaxHealth; } }

	void Awake()
	{
		Initialize();
		NavMeshAgent = GetComponent<NavMeshAgent>();
		CharacterController = GetComponent<CharacterController>();
		WeaponComponent = GetComponent<ComponentWeapons>();
	}

	/// <summary>
	/// Handed by its spawn point: the agent stands there, turned as it is, with full health
	/// </summary>
	void Activate(SpawnPoint spawn)
	{
		Transform.position = spawn.Transform.position;
		Transform.rotation = spawn.Transform.rotation;
		BlackBoard.Health = BlackBoard.MaxHealth;
	}

	/// <summary>
	/// The agent learns the fact after the delay; it holds for lifetime seconds. A compromised cover is the one it is in.
	/// </summary>
	public void AddFactToMemory(E_EventTypes type, AgentHuman causer, float lifetime, float delay)
	{
		Fact f = new Fact();
		f.Type = type;
		f.Causer = causer;
		f.Cover = BlackBoard.Cover;
		f.ValidFrom = Time.time + delay;
		f.ValidTo = f.ValidFrom + lifetime;
		Memory.Add(f);
	}

	/// <summary>
	/// The last action handed to the agent
	/// </summary>
	public AgentAction LastAction;

	/// <summary>
	/// Carries out an action with what the agent holds: a weapon change switches the current weapon, a reload fills the
	/// clip from the ammo, an attack shoots from the chest along its direction, a teleport moves and turns the agent, an
	/// injury takes its damage from the health and a death all of it. The others need animation and AI that are not here.
	/// </summary>
	public void HandleAction(AgentAction action)
	{
		WeaponBase weapon = WeaponComponent ? WeaponComponent.GetWeapon(WeaponComponent.CurrentWeapon) : null;
		bool done = true;
		switch (action.Type)
		{
		case AgentActionFactory.E_Type.WeaponChange:
			done = WeaponComponent;
			if (done)
				WeaponComponent.CurrentWeapon = (action as AgentActionWeaponChange).NewWeapon;
			break;
		case AgentActionFactory.E_Type.Reload:
			done = weapon && weapon.Reload();
			break;
		case AgentActionFactory.E_Type.Attack:
			done = weapon && weapon.Fire(new Ray(ChestPosition, (action as AgentActionAttack).AttackDir), GameObject);
			break;
		case AgentActionFactory.E_Type.Teleport:
			Transform.position = (action as AgentActionTeleport).Destination;
			Transform.rotation = (action as AgentActionTeleport).Rotation;
			break;
		case AgentActionFactory.E_Type.Injury:
			BlackBoard.Health -= (action as AgentActionInjury).Damage;
			break;
		case AgentActionFactory.E_Type.Death:
			BlackBoard.Health = 0;
			break;
		}
		action.Status = done ? AgentAction.E_Status.Success : AgentAction.E_Status.Failed;
		LastAction = action;
	}

	public void OnProjectileHit(Projectile inProjectile, HitZone inHitZone)
	{
		BlackBoard.Health -= inProjectile.Damage * inHitZone.DamageModifier;
	}

	public void OnReceiveRangeDamage(float inDamage, HitZone inHitZone)
	{
		BlackBoard.Health -= inDamage * inHitZone.DamageModifier;
	}
}
