// Stand-in for the CBWrapper ad plugin (the ad service's "more apps" page; not the vendor's code): Init starts
// loading the more-apps offer, which is ready a second later and raises MoreAppsReadyEvent; ShowMoreApps opens
// an impression of it, which OnBackPressed closes.
using System;
using UnityEngine;

public class CBWrapper : MonoBehaviour
{
	public static event Action MoreAppsReadyEvent;

	static CBWrapper ms_Instance;

	bool m_Ready;
	bool m_ImpressionVisible;

	public static bool CanShowMoreApps
	{
		get { return ms_Instance && ms_Instance.m_Ready; }
	}

	public static bool IsImpressionVisible
	{
		get { return ms_Instance && ms_Instance.m_ImpressionVisible; }
	}

	public static void Init()
	{
		if (ms_Instance)
			return;
		GameObject go = new GameObject("CBWrapper");
		DontDestroyOnLoad(go);
		ms_Instance = go.AddComponent<CBWrapper>();
		ms_Instance.Invoke("OnMoreAppsLoaded", 1.0f);
	}

	void OnMoreAppsLoaded()
	{
		m_Ready = true;
		Debug.Log("CBWrapper: more apps ready");
		if (MoreAppsReadyEvent != null)
			MoreAppsReadyEvent();
	}

	public static void ShowMoreApps()
	{
		if (!CanShowMoreApps)
			return;
		ms_Instance.m_ImpressionVisible = true;
		Debug.Log("CBWrapper: more apps shown");
	}

	public static void OnBackPressed()
	{
		if (!IsImpressionVisible)
			return;
		ms_Instance.m_ImpressionVisible = false;
		Debug.Log("CBWrapper: more apps closed");
	}
}
