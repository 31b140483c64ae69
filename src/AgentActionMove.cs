/// <summary>
/// Move action with no payload; only its Move type tag tells it apart.
/// </summary>
public class AgentActionMove : AgentAction
{
	public AgentActionMove()
		: base(AgentActionFactory.E_Type.Move)
	{}
}
