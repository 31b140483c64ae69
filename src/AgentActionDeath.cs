/*
 * Death action that records the attacking agent, the weapon type, the critical-hit type and an
 * impulse vector.
 */
using UnityEngine;

public class AgentActionDeath : AgentAction
{
	public AgentHuman Attacker;
	public E_CriticalHitType DecapType;
	public E_WeaponType FromWeapon;
	public Vector3 Impuls;

	public AgentActionDeath()
		: base(AgentActionFactory.E_Type.Death)
	{
	}

}
