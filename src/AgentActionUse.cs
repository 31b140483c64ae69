/// <summary>
/// Use action that names, in InterObj, the InteractionObject it works on.
/// </summary>
public class AgentActionUse : AgentAction
{
	public InteractionObject InterObj;

	public AgentActionUse() : base(AgentActionFactory.E_Type.Use) { }
}
