/*
 * Knockdown action that carries the attacker, the weapon type, a Time value and an impulse vector.
 */
using UnityEngine;

public class AgentActionKnockdown : AgentAction
{
	public AgentHuman Attacker;
	public E_WeaponType FromWeapon;
	public float Time;

	public Vector3 Impuls;

	public AgentActionKnockdown()
		: base(AgentActionFactory.E_Type.Knockdown)
	{
	}
}
