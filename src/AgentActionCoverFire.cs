/*
 * Cover-fire action with no data of its own, tagged with the CoverFire type.
 */
using UnityEngine;


public class AgentActionCoverFire : AgentAction
{
	public AgentActionCoverFire()
		: base(AgentActionFactory.E_Type.CoverFire)
	{
	}
}
