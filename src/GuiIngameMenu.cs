using UnityEngine;

/// <summary>
/// The in-game (pause) menu's state.
/// </summary>
public class GuiIngameMenu : MonoBehaviour
{
	public static GuiIngameMenu Instance = null;

	bool m_IsShown = false;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	public void Show()
	{
		m_IsShown = true;
		Game.Instance.GameState = E_GameState.IngameMenu;
		// The game end dialog hides while the menu is open.
		GuiGameEnd.Suspend(true);
	}

	public bool CanShowAgain()
	{
		return !m_IsShown;
	}
}
