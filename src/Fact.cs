/// <summary>
/// Something an agent knows for a while: what happened, who caused it and which cover it concerns
/// </summary>
public class Fact
{
	public E_EventTypes Type;
	public AgentHuman Causer;
	public Cover Cover;
	public float ValidFrom;
	public float ValidTo;
}
