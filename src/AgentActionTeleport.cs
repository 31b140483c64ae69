using UnityEngine;

/// <summary>
/// Used to teleport human to a new position.
/// </summary>
public class AgentActionTeleport : AgentAction
{
	public Vector3 Destination;
	public Quaternion Rotation;

	public AgentActionTeleport()
		: base(AgentActionFactory.E_Type.Teleport)
	{}

	/// <summary>
	/// Overrides Reset to do nothing, so old Destination and Rotation values remain. Every sender
	/// must assign both before use.
	/// </summary>
	public override void Reset()
	{
		// don't reset the destinations, since they are always set before they are executed!
	}
}
