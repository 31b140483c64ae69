/*
 * Critical-injury action with no payload, tagged with the InjuryCrit type.
 */
using UnityEngine;

public class AgentActionInjuryCrit : AgentAction
{
	public AgentActionInjuryCrit()
		: base(AgentActionFactory.E_Type.InjuryCrit)
	{
	}
}
