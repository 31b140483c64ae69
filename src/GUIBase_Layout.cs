using UnityEngine;

/// <summary>
/// A group of widgets (its child objects) under a pivot.
/// </summary>
public class GUIBase_Layout : MonoBehaviour
{
	public enum E_FocusChangeDir
	{
		Left,
		Right,
		Up,
		Down
	}

	public delegate int FocusDelegate(int currentFocusID, E_FocusChangeDir dir);

	public FocusDelegate m_FocusDelegate;

	bool m_Visible;

	public bool IsVisible()
	{
		return m_Visible;
	}

	/// <summary>
	/// Showing shows the widgets marked m_VisibleOnLayoutShow; hiding hides them all.
	/// </summary>
	public void Show(bool show)
	{
		m_Visible = show;
		foreach (GUIBase_Widget widget in GetComponentsInChildren<GUIBase_Widget>(true))
			widget.Show(show && widget.m_VisibleOnLayoutShow, false);
	}

	/// <summary>
	/// The widget of that name in this layout, or null (logged as an error when mustExist).
	/// </summary>
	public GUIBase_Widget GetWidget(string name, bool mustExist)
	{
		foreach (GUIBase_Widget widget in GetComponentsInChildren<GUIBase_Widget>(true))
		{
			if (widget.name == name)
				return widget;
		}
		if (mustExist)
			Debug.LogError("Widget '" + name + "' not found in layout '" + this.name + "'");
		return null;
	}
}
