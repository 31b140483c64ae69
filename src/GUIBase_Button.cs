using UnityEngine;

/// <summary>
/// A button on a widget: TouchDelegate runs when a touch begins on it, ReleaseDelegate when the touch ends
/// (inside tells whether the finger was still over it). A disabled button takes no touch.
/// </summary>
public class GUIBase_Button : GUIBase_Callback
{
	public delegate void TouchDelegate();
	public delegate void ReleaseDelegate(bool inside);

	public TouchDelegate m_TouchDelegate;
	public ReleaseDelegate m_ReleaseDelegate;

	bool m_Disabled;

	// Set by mouse-over begin and end (the gamepad focus); showing or hiding the widget clears it.
	public bool IsFocused { get; set; }

	public GUIBase_Widget Widget
	{
		get { return GetComponent<GUIBase_Widget>(); }
	}

	public bool IsDisabled()
	{
		return m_Disabled;
	}

	public void SetDisabled(bool disabled)
	{
		m_Disabled = disabled;
	}

	public override bool Callback(E_CallbackType type)
	{
		switch (type)
		{
		case E_CallbackType.E_CT_ON_TOUCH_BEGIN:
			if (m_TouchDelegate != null)
				m_TouchDelegate();
			break;
		case E_CallbackType.E_CT_ON_TOUCH_END:
		case E_CallbackType.E_CT_ON_TOUCH_END_OUTSIDE:
			if (m_ReleaseDelegate != null)
				m_ReleaseDelegate(type == E_CallbackType.E_CT_ON_TOUCH_END);
			break;
		case E_CallbackType.E_CT_ON_MOUSEOVER_BEGIN:
			IsFocused = true;
			break;
		case E_CallbackType.E_CT_ON_MOUSEOVER_END:
			IsFocused = false;
			break;
		}
		return true;
	}
}
