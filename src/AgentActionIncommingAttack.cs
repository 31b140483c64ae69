//Used to inform agent that it is going to receive an attack and can prepare for hitting suitable animation
public class AgentActionIncommingAttack : AgentAction
{
	/// <summary>
	/// Attacker stays null and HitTime stays 0 until the sender fills them.
	/// </summary>
	public AgentHuman Attacker;
	public float HitTime;

	public AgentActionIncommingAttack()
		: base(AgentActionFactory.E_Type.IncommingAttack)
	{}
}
