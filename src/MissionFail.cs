using UnityEngine;

// Send the player to one of these MissionFail messages.
[AddComponentMenu("Interaction/Mission Fail")]
public class MissionFail : MonoBehaviour 
{
	public enum E_Messages
	{
		NONE = -1,

		Death = 0,
		FailedSaveSara = 1,
	}
	
	public E_Messages		messageType = E_Messages.NONE;
	public EventTarget		onEvents = new EventTarget();

	// Use this for initialization
	void Awake() 
	{
		onEvents.OnActivate = OnActivate;
	}

	// Use this for initialization
	void Start() 
	{		
		onEvents.Initialize();
	}

	void OnActivate()
	{
		// Movement is stopped only for a living owner.
		if ( Player.Instance.Owner.IsAlive )
			Player.Instance.StopMove(true);
		
		// The numeric value is passed through unchanged, so each E_Messages value must match the
		// GuiHUD.E_HudMessageType value with the same meaning.
		Mission.Instance.EndOfMissionFail((GuiHUD.E_HudMessageType)messageType);
	}
}
