/// <summary>
/// Idle action with no payload, tagged with the Idle factory type.
/// </summary>
public class AgentActionIdle : AgentAction
{
	public AgentActionIdle()
		: base(AgentActionFactory.E_Type.Idle)
	{}
}
