using UnityEngine;

/// <summary>
/// An on/off widget: a tap flips it and tells its delegate the new value.
/// </summary>
public class GUIBase_Switch : GUIBase_Callback
{
	public delegate void SwitchDelegate(bool value);

	public SwitchDelegate m_SwitchDelegate;

	bool m_Value;

	public GUIBase_Widget Widget
	{
		get { return GetComponent<GUIBase_Widget>(); }
	}

	public bool GetValue()
	{
		return m_Value;
	}

	public override bool Callback(E_CallbackType type)
	{
		if (type == E_CallbackType.E_CT_ON_TOUCH_END)
		{
			m_Value = !m_Value;
			if (m_SwitchDelegate != null)
				m_SwitchDelegate(m_Value);
		}
		return true;
	}
}
