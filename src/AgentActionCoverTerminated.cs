/// <summary>
/// Action that marks cover as terminated; it has no data beyond its type tag.
/// </summary>
public class AgentActionCoverTerminated : AgentAction
{
	public AgentActionCoverTerminated()
		: base(AgentActionFactory.E_Type.CoverTerminated)
	{}
}
