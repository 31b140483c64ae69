/*
 * Finds GUI elements by name and wires callbacks into them: the Register methods build on
 * GetLayout and GetButton, and each returns null, or sets nothing, when a name is not found, so
 * callers must check the result; only a missing layout is logged.
 */
using UnityEngine;

/// <summary>
/// Lookups of layouts and buttons by name and registration of their delegates.
/// </summary>
public static class GuiBaseUtils
{
	public static GUIBase_Layout GetLayout(string name, GUIBase_Pivot pivot)
	{
		Transform t = pivot.transform.Find(name);
		GUIBase_Layout layout = t ? t.GetComponent<GUIBase_Layout>() : null;
		if (!layout)
			Debug.LogError("Layout '" + name + "' not found in pivot '" + pivot.name + "'");
		return layout;
	}

	public static GUIBase_Button GetButton(GUIBase_Layout layout, string name)
	{
		GUIBase_Widget widget = layout.GetWidget(name, true);
		return widget ? widget.GetComponent<GUIBase_Button>() : null;
	}

	/// <summary>
	/// Replaces both delegates at once, so a null argument clears the one already set, as the
	/// options menu does for touch.
	/// </summary>
	public static GUIBase_Button RegisterButtonDelegate(GUIBase_Layout layout, string name, GUIBase_Button.TouchDelegate touch, GUIBase_Button.ReleaseDelegate release)
	{
		GUIBase_Button button = GetButton(layout, name);
		if (button)
		{
			button.m_TouchDelegate = touch;
			button.m_ReleaseDelegate = release;
		}
		return button;
	}

	public static GUIBase_Switch RegisterSwitchDelegate(GUIBase_Layout layout, string name, GUIBase_Switch.SwitchDelegate d)
	{
		GUIBase_Widget widget = layout.GetWidget(name, true);
		GUIBase_Switch sw = widget ? widget.GetComponent<GUIBase_Switch>() : null;
		if (sw)
			sw.m_SwitchDelegate = d;
		return sw;
	}

	public static void RegisterFocusDelegate(GUIBase_Pivot pivot, string layoutName, GUIBase_Layout.FocusDelegate d)
	{
		GUIBase_Layout layout = GetLayout(layoutName, pivot);
		if (layout)
			layout.m_FocusDelegate = d;
	}
}
