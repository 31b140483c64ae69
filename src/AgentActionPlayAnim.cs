/// <summary>
/// Used to Trigger animation with animator event
/// </summary>
public class AgentActionPlayAnim : AgentAction
{
	/// <summary>
	/// Null until the sender of the action assigns a name.
	/// </summary>
	public string AnimName;

	public AgentActionPlayAnim()
		: base(AgentActionFactory.E_Type.PlayAnim)
	{}
}
