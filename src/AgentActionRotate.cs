/// <summary>
/// Used to rotate the character
/// </summary>
public class AgentActionRotate : AgentAction
{
	/// <summary>
	/// Keeps its default enum value until the sender sets a rotation.
	/// </summary>
	public E_RotationType Rotation;

	public AgentActionRotate() : base(AgentActionFactory.E_Type.Rotate) { }
}
