/*
 * Attack action that carries a direction vector and is tagged with the Attack factory type.
 */
using UnityEngine;

public class AgentActionAttack : AgentAction
{
	public Vector3 AttackDir = new Vector3();

	public AgentActionAttack()
		: base(AgentActionFactory.E_Type.Attack)
	{
	}

	public override string ToString()
	{
		return "HumanActionAttack " + Status;
	}
}
