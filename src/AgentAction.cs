/// <summary>
/// An action handed to an agent; the agent that carries it out sets its Status
/// </summary>
public class AgentAction
{
	public enum E_Status
	{
		InProgress,
		Success,
		Failed,
	}

	public AgentActionFactory.E_Type Type;
	public E_Status Status = E_Status.InProgress;

	public AgentAction(AgentActionFactory.E_Type type)
	{
		Type = type;
	}

	/// <summary>
	/// Makes a used action ready to be handed again
	/// </summary>
	public virtual void Reset()
	{
		Status = E_Status.InProgress;
	}
}
