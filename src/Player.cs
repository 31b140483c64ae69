using UnityEngine;

/// <summary>
/// The player in the scene, beside its agent (Owner): updates the gamepad controls each frame, moves and turns the owner
/// as they ask and hands it the actions of the buttons
/// </summary>
public class Player : MonoBehaviour
{
	public static Player Instance = null;

	// metres a second at a move force of 1
	public float MoveSpeed = 4.0f;

	public AgentHuman Owner;
	// Fire and Ok use the object in reach instead of shooting
	public bool InUseMode = false;

	PlayerControlStates m_States;
	PlayerControlsGamepad m_Controls;
	// up and down look in degrees, down positive; it aims the attacks
	float m_Pitch;

	// one of each action, reset before it is handed again
	AgentActionAttack m_Attack = new AgentActionAttack();
	AgentActionUse m_Use = new AgentActionUse();
	AgentActionReload m_Reload = new AgentActionReload();
	AgentActionRoll m_Roll = new AgentActionRoll();
	AgentActionWeaponChange m_WeaponChange = new AgentActionWeaponChange();

	void Awake()
	{
		Instance = this;
		Owner = GetComponent<AgentHuman>();
		m_States = new PlayerControlStates();
		m_States.FireDownDelegate = Fire;
		// one press, one shot: releasing the trigger hands nothing
		m_States.FireUpDelegate = delegate {};
		m_States.UseDelegate = Use;
		m_States.ReloadDelegate = Reload;
		m_States.RollDelegate = Roll;
		m_States.ChangeWeaponDelegate = ChangeWeapon;
		m_Controls = new PlayerControlsGamepad(m_States);
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		m_Controls.Update();

		// The controls keep the last move and turn, so each is applied once.
		PlayerControlStates.MoveState move = m_States.Move;
		if (move.Force > 0)
		{
			Owner.Transform.position += move.Direction * (move.Force * MoveSpeed * Time.deltaTime);
			move.Force = 0;
		}
		Owner.Transform.rotation = Quaternion.Euler(0, Owner.Transform.eulerAngles.y + m_States.View.Yaw, 0);
		m_Pitch = Mathf.Clamp(m_Pitch + m_States.View.Pitch, -80, 80);
		m_States.View.ZeroInput();
	}

	/// <summary>
	/// Stops or frees the player's movement
	/// </summary>
	public void StopMove(bool stop)
	{
		m_States.Move.Enabled = !stop;
		m_States.Move.Force = 0;
	}

	void Fire()
	{
		m_Attack.Reset();
		m_Attack.AttackDir = Quaternion.Euler(m_Pitch, Owner.Transform.eulerAngles.y, 0) * Vector3.forward;
		Owner.HandleAction(m_Attack);
	}

	void Use()
	{
		m_Use.Reset();
		Owner.HandleAction(m_Use);
	}

	void Reload()
	{
		m_Reload.Reset();
		Owner.HandleAction(m_Reload);
	}

	// rolls the way the player last moved, seen from the player
	void Roll()
	{
		Vector3 dir = m_States.Move.Direction;
		float forward = Vector3.Dot(dir, Owner.Forward);
		float right = Vector3.Dot(dir, Owner.Right);
		m_Roll.Reset();
		if (Mathf.Abs(right) > Mathf.Abs(forward))
			m_Roll.Direction = right > 0 ? E_Direction.Right : E_Direction.Left;
		else
			m_Roll.Direction = forward < 0 ? E_Direction.Backward : E_Direction.Forward;
		Owner.HandleAction(m_Roll);
	}

	void ChangeWeapon(E_WeaponType type)
	{
		m_WeaponChange.Reset();
		m_WeaponChange.NewWeapon = type;
		Owner.HandleAction(m_WeaponChange);
	}
}
