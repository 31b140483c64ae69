using UnityEngine;

/// <summary>
/// The in-game HUD's state: hidden or shown, the message shown, the weapon switch and a running cutscene.
/// </summary>
public class GuiHUD : MonoBehaviour
{
	// Same numbers as MissionFail.E_Messages.
	public enum E_HudMessageType
	{
		NONE = -1,

		Death = 0,
		FailedSaveSara = 1,
	}

	public static GuiHUD Instance = null;

	// Seconds the HUD takes to switch weapons; no other switch starts meanwhile.
	const float WeaponChangeTime = 0.3f;

	public bool m_PlayingCutscene = false;
	public E_HudMessageType m_Message = E_HudMessageType.NONE;
	public E_WeaponType m_CurrentWeapon;

	bool m_IsHidden = false;
	float m_WeaponChangeStart = -1.0f;

	public bool IsHidden { get { return m_IsHidden; } }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void Hide()
	{
		m_IsHidden = true;
	}

	public void ShowMessage(E_HudMessageType msg)
	{
		m_Message = msg;
	}

	public bool IsPlayingCutscene()
	{
		return m_PlayingCutscene;
	}

	public void SwitchToIngameMenu()
	{
		Hide();
		GuiIngameMenu.Instance.Show();
	}

	public bool IsWeaponChanging()
	{
		return Time.time < m_WeaponChangeStart + WeaponChangeTime;
	}

	public void OnCurrentWeaponChanged(E_WeaponType type)
	{
		m_CurrentWeapon = type;
		m_WeaponChangeStart = Time.time;
	}
}
