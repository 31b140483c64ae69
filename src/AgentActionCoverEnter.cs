/// <summary>
/// Action for entering cover; the Cover field names the cover to enter.
/// </summary>
public class AgentActionCoverEnter : AgentAction
{
	public Cover Cover;

	public AgentActionCoverEnter()
		: base(AgentActionFactory.E_Type.CoverEnter)
	{
	}

}
