using System;

/// <summary>
/// A watched event: its name and the state it must hold.
/// </summary>
[Serializable]
public class OnGameEvent
{
	public string Name;
	public GameEvents.E_State State;
}
