using UnityEngine;

/// <summary>
/// A screen of the GUI: showing or hiding it shows or hides its layouts (its child objects).
/// </summary>
public class GUIBase_Pivot : MonoBehaviour
{
	bool m_Visible;

	public bool IsVisible()
	{
		return m_Visible;
	}

	public void Show(bool show)
	{
		m_Visible = show;
		foreach (GUIBase_Layout layout in GetComponentsInChildren<GUIBase_Layout>(true))
			layout.Show(show);
	}
}
