/// <summary>
/// Names the kinds of agent action; AgentHuman.HandleAction switches on them, and any kind it does
/// not handle still ends as Success.
/// </summary>
public class AgentActionFactory
{
	// One type for each AgentAction class
	public enum E_Type
	{
		Idle,
		Move,
		Rotate,
		Attack,
		Reload,
		Roll,
		Use,
		WeaponChange,
		Teleport,
		PlayAnim,
		PlayIdleAnim,
		CoverEnter,
		CoverFire,
		CoverFireCancel,
		CoverTerminated,
		IncommingAttack,
		Injury,
		InjuryCrit,
		Knockdown,
		Death,
	}
}
