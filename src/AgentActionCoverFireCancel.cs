/*
 * Action that cancels cover fire; it has no data beyond its CoverFireCancel type tag.
 */
using UnityEngine;

public class AgentActionCoverFireCancel : AgentAction
{
	public AgentActionCoverFireCancel()
		: base(AgentActionFactory.E_Type.CoverFireCancel)
	{
	}
}
