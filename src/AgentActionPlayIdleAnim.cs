/// <summary>
/// Used to Trigger generic minor idle animation with animator trigger event:
/// </summary>
public class AgentActionPlayIdleAnim : AgentAction
{
	/// <summary>
	/// Carries no fields. The PlayIdleAnim type alone identifies the request.
	/// </summary>
	public AgentActionPlayIdleAnim()
		: base(AgentActionFactory.E_Type.PlayIdleAnim)
	{}
}
