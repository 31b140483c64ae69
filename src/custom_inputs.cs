using UnityEngine;

/// <summary>
/// The gamepad mapping: one binding per PlayerControlsGamepad.E_Input, set in the scene. A button's binding is a key or
/// button name (Unity's), an Axis_ input's an axis name; empty when unbound. Runs before the scripts that read it.
/// </summary>
public class custom_inputs : MonoBehaviour
{
	public static custom_inputs Instance = null;

	public string[] Bindings = new string[(int)PlayerControlsGamepad.E_Input.COUNT];

	public bool[] isInputDown = new bool[(int)PlayerControlsGamepad.E_Input.COUNT];
	public bool[] isInputUp = new bool[(int)PlayerControlsGamepad.E_Input.COUNT];

	public static bool IsNVidiaShield()
	{
		return SystemInfo.deviceModel.ToUpper().Contains("SHIELD");
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		for (int i = 0; i < Bindings.Length; i++)
		{
			// axes are read through GetAxisName
			bool button = !IsAxis(i) && !string.IsNullOrEmpty(Bindings[i]);
			isInputDown[i] = button && Input.GetKeyDown(Bindings[i]);
			isInputUp[i] = button && Input.GetKeyUp(Bindings[i]);
		}
	}

	static bool IsAxis(int input)
	{
		return input >= (int)PlayerControlsGamepad.E_Input.Axis_MoveRight && input <= (int)PlayerControlsGamepad.E_Input.Axis_ViewUp;
	}

	public string GetAxisName(int input)
	{
		return Bindings[input] ?? string.Empty;
	}
}
