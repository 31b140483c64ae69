/// <summary>
/// An object that its GameZone switches on, off and back to its start.
/// </summary>
public interface IGameZoneControledObject
{
	void Enable();
	void Disable();
	void Reset();
}
