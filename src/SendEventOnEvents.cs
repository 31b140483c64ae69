/*
 * Sends a set of game events once every watched blackboard event holds its required state, checked
 * when a watched event changes and when the enclosing game zone enables this object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Interaction/Send Event On Events")]
public class SendEventOnEvents : MonoBehaviour, IGameZoneControledObject 
{

	public List<GameEvent> GameEvents = new List<GameEvent>();
	public List<OnGameEvent> OnGameEvents = new List<OnGameEvent>();
	
	// Use this for initialization
	void Awake() 
	{
		
	}
	
	// Use this for initialization
	void Start() 
	{
		GameZone parentGZ = this.gameObject.GetFirstComponentUpward<GameZone>();
		parentGZ.RegisterControllableObject(this);
		
		foreach ( OnGameEvent evt in OnGameEvents )
		{
			GameBlackboard.Instance.GameEvents.AddEventChangeHandler(evt.Name, EventHandler);
		}
	}
	
	public void Enable()
	{
		TestEvents();
	}
	
	public void Reset()
	{
	}
	
	public void Disable()
	{
	}
	
	void TestEvents()
	{
		
		foreach ( OnGameEvent evt in OnGameEvents )
		{
			// One mismatch stops the check; with an empty watch list, every check passes.
			if ( GameBlackboard.Instance.GameEvents.GetState(evt.Name) != evt.State)
				return;
		}

		foreach ( GameEvent gameEvent in GameEvents )
		{
			// Events already in their target state are skipped, so repeated checks do not resend
			// them.
			if ( GameBlackboard.Instance.GameEvents.GetState(gameEvent.Name) != gameEvent.State)
				Mission.Instance.SendGameEvent(gameEvent.Name, gameEvent.State, gameEvent.Delay);
		}
	}
	
	public void EventHandler(string name, GameEvents.E_State state)
	{
		TestEvents();
	}
}
