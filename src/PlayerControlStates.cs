using UnityEngine;

/// <summary>
/// What the controls ask of the player: a move and a view turn, read by the Player each frame, and the actions, handed
/// through the delegates the Player sets
/// </summary>
public class PlayerControlStates
{
	public delegate void ActionDelegate();
	public delegate void WeaponDelegate(E_WeaponType type);

	public class MoveState
	{
		public bool Enabled = true;
		// world direction, normalized
		public Vector3 Direction;
		public float Force;
	}

	public class ViewState
	{
		public bool Enabled = true;
		// degrees to turn this frame, right and down positive (as the Xperia pad and the inverted ViewUp axis give them)
		public float Yaw, Pitch;

		public void SetNewRotation(float yaw, float pitch)
		{
			Yaw = yaw;
			Pitch = pitch;
		}

		public void ZeroInput()
		{
			Yaw = Pitch = 0;
		}
	}

	public MoveState Move = new MoveState();
	public ViewState View = new ViewState();
	public bool ActionsEnabled = true;

	// turns the stick direction by the player's yaw
	public Transform _Temp = new GameObject("_Temp").transform;

	public ActionDelegate UseDelegate;
	public ActionDelegate FireDownDelegate;
	public ActionDelegate FireUpDelegate;
	public ActionDelegate ReloadDelegate;
	public ActionDelegate RollDelegate;
	public WeaponDelegate ChangeWeaponDelegate;
}
