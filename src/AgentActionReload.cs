	
/// <summary>
/// Reload action with no payload, tagged with the Reload factory type.
/// </summary>
public class AgentActionReload : AgentAction
{
	public AgentActionReload()
		: base(AgentActionFactory.E_Type.Reload)
	{}
}
