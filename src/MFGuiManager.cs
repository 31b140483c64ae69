using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The GUI of the scene: finds pivots by name, shows pivots, layouts and widgets, runs the screen fades and hands
/// the touches of each frame to the visible, enabled widget under the finger.
/// </summary>
public class MFGuiManager : MonoBehaviour
{
	public enum Fade
	{
		NONE,
		FADE_OUT,
		FADE_IN
	}

	public static MFGuiManager Instance;

	// A fade out runs first, then a fade in; times are real seconds, so a paused game still fades.
	float m_FadeOutLeft;
	float m_FadeInLeft;
	float m_LastRealTime;

	// The element each finger touched when it began.
	Dictionary<int, GUIBase_Callback> m_Touched = new Dictionary<int, GUIBase_Callback>();

	public Fade FadeState
	{
		get { return m_FadeOutLeft > 0 ? Fade.FADE_OUT : (m_FadeInLeft > 0 ? Fade.FADE_IN : Fade.NONE); }
	}

	void Awake()
	{
		Instance = this;
		m_LastRealTime = Time.realtimeSinceStartup;
	}

	public GUIBase_Pivot GetPivot(string name)
	{
		GameObject go = GameObject.Find(name);
		return go ? go.GetComponent<GUIBase_Pivot>() : null;
	}

	public void ShowPivot(GUIBase_Pivot pivot, bool show)
	{
		pivot.Show(show);
	}

	public void ShowLayout(GUIBase_Layout layout, bool show)
	{
		layout.Show(show);
	}

	public void ShowWidget(GUIBase_Widget widget, bool show, bool recursive)
	{
		widget.Show(show, recursive);
	}

	public void SetFadeOut(float time)
	{
		m_FadeOutLeft = time;
	}

	public void FadeIn(float time)
	{
		m_FadeInLeft = time;
	}

	void Update()
	{
		float dt = Time.realtimeSinceStartup - m_LastRealTime;
		m_LastRealTime = Time.realtimeSinceStartup;
		if (m_FadeOutLeft > 0)
			m_FadeOutLeft -= dt;
		else if (m_FadeInLeft > 0)
			m_FadeInLeft -= dt;

		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				GUIBase_Callback target = FindTouchable(touch.position);
				if (target)
				{
					m_Touched[touch.fingerId] = target;
					target.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_BEGIN);
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				GUIBase_Callback target;
				if (m_Touched.TryGetValue(touch.fingerId, out target))
				{
					m_Touched.Remove(touch.fingerId);
					if (!target)
						continue;
					GUIBase_Widget widget = target.GetComponent<GUIBase_Widget>();
					bool inside = touch.phase == TouchPhase.Ended && widget.IsVisible() && widget.Contains(touch.position);
					target.Callback(inside ? GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_END : GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_END_OUTSIDE);
				}
			}
		}
	}

	static GUIBase_Callback FindTouchable(Vector2 point)
	{
		foreach (GUIBase_Callback element in FindObjectsOfType<GUIBase_Callback>())
		{
			GUIBase_Widget widget = element.GetComponent<GUIBase_Widget>();
			GUIBase_Button button = element as GUIBase_Button;
			if (widget && widget.IsVisible() && widget.Contains(point) && !(button && button.IsDisabled()))
				return element;
		}
		return null;
	}
}
