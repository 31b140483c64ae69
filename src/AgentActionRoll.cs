/// <summary>
/// Roll action that carries an E_Direction value and is tagged with the Roll type.
/// </summary>
public class AgentActionRoll : AgentAction
{
	public E_Direction Direction;

	public AgentActionRoll()
		: base(AgentActionFactory.E_Type.Roll)
	{}
}
