/// <summary>
/// The menu buttons of the gamepad, read once a frame by Update.
/// </summary>
public class MenuController
{
	/// <summary>
	/// Presses read by the last Update, kept until the next one, so every Pressed call in between
	/// sees the same values.
	/// </summary>
	bool m_Left, m_Right, m_Up, m_Down, m_Ok, m_Back;

	/// <summary>
	/// Must run each frame before the Pressed queries, as GuiOptionsMenu does, or they report the
	/// previous frame's presses.
	/// </summary>
	public void Update()
	{
		m_Left = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuLeft);
		m_Right = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuRight);
		m_Up = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuUp);
		m_Down = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuDown);
		m_Ok = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuOk);
		m_Back = PlayerControlsGamepad.ButtonDown(PlayerControlsGamepad.E_Input.MenuBack);
	}

	public bool PressedLeft() { return m_Left; }
	public bool PressedRight() { return m_Right; }
	public bool PressedUp() { return m_Up; }
	public bool PressedDown() { return m_Down; }
	public bool PressedOk() { return m_Ok; }
	public bool PressedBack() { return m_Back; }
}
