using UnityEngine;

/// <summary>
/// Base of the GUI elements that take input; MFGuiManager and the gamepad code reach them through Callback.
/// </summary>
public abstract class GUIBase_Callback : MonoBehaviour
{
	public enum E_CallbackType
	{
		E_CT_ON_TOUCH_BEGIN,
		E_CT_ON_TOUCH_END,
		E_CT_ON_TOUCH_END_OUTSIDE,
		E_CT_ON_MOUSEOVER_BEGIN,
		E_CT_ON_MOUSEOVER_END
	}

	public abstract bool Callback(E_CallbackType type);
}
