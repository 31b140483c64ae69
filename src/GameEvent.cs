using System;

/// <summary>
/// An event to send: its name, the state to set and the delay in seconds.
/// </summary>
[Serializable]
public class GameEvent
{
	public string Name;
	public GameEvents.E_State State;
	public float Delay;
}
