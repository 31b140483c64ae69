using UnityEngine;

/// <summary>
/// A visible element of a layout. Its screen rect is m_Width x m_Height centred on the transform's x and y.
/// </summary>
public class GUIBase_Widget : MonoBehaviour
{
	// Shown when its layout is shown; widgets the code shows itself start hidden.
	public bool m_VisibleOnLayoutShow = true;
	public Material m_Material;
	public float m_Width = 100;
	public float m_Height = 50;

	bool m_Visible;

	public bool IsVisible()
	{
		return m_Visible;
	}

	/// <summary>
	/// Showing or hiding resets the look of a button on it (its focus); recursive reaches the child widgets.
	/// </summary>
	public void Show(bool show, bool recursive)
	{
		m_Visible = show;
		GUIBase_Button button = GetComponent<GUIBase_Button>();
		if (button)
			button.IsFocused = false;
		if (recursive)
		{
			foreach (Transform child in transform)
			{
				GUIBase_Widget widget = child.GetComponent<GUIBase_Widget>();
				if (widget)
					widget.Show(show, true);
			}
		}
	}

	public bool Contains(Vector2 point)
	{
		Vector3 pos = transform.position;
		return Mathf.Abs(point.x - pos.x) <= m_Width * 0.5f && Mathf.Abs(point.y - pos.y) <= m_Height * 0.5f;
	}
}
