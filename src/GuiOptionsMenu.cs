using UnityEngine;

/// <summary>
/// The options screen (pivot "Options"): Show opens it, its Back button or the gamepad's back leaves it and calls
/// m_OnHideDelegate.
/// </summary>
public class GuiOptionsMenu : MonoBehaviour
{
	public delegate void OptionsHideDelegate();

	public static GuiOptionsMenu Instance;

	public OptionsHideDelegate m_OnHideDelegate;

	GUIBase_Pivot m_Pivot;
	MenuController m_MenuCtrl = new MenuController();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Called once the GUI's pivots are in place.
	/// </summary>
	public void LateInitialize()
	{
		m_Pivot = MFGuiManager.Instance.GetPivot("Options");
		GUIBase_Layout layout = GuiBaseUtils.GetLayout("Options_Layout", m_Pivot);
		GuiBaseUtils.RegisterButtonDelegate(layout, "Back_Button", null, OnButtonBack);
	}

	public void Show()
	{
		MFGuiManager.Instance.ShowPivot(m_Pivot, true);
	}

	void Update()
	{
		if (!m_Pivot || !m_Pivot.IsVisible())
			return;
		m_MenuCtrl.Update();
		if (m_MenuCtrl.PressedBack())
			Hide();
	}

	void OnButtonBack(bool inside)
	{
		if (inside)
			Hide();
	}

	void Hide()
	{
		MFGuiManager.Instance.ShowPivot(m_Pivot, false);
		if (m_OnHideDelegate != null)
			m_OnHideDelegate();
	}
}
