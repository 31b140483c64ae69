/*
 * Shows a two-choice game-ending dialog. When its event target activates, it reveals the
 * "FinalDialog" pivot, unlocks the cursor, hides the HUD and freezes time. It then waits for the
 * player to pick Ending A or Ending B, by touch or through the menu controller. A pick restores
 * time, hides the dialog and fires the matching event sender. GUI lookups wait for the first
 * LateUpdate, and Update ignores input until that setup has run and the dialog is active.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Game/Game End")]
public class GuiGameEnd	: MonoBehaviour, IGameZoneControledObject
{
	//------------------------------
	//	Events
	//------------------------------
	public EventTarget		onEvents	= new EventTarget();
	/// <summary>
	/// Sent when Ending A is chosen; setEventB is the counterpart for Ending B.
	/// </summary>
	public EventSender		setEventA	= new EventSender();
	public EventSender		setEventB	= new EventSender();

	//------------------------------
	//	GUI References
	//------------------------------
	private GUIBase_Pivot	m_PivotFinal	= null;

	//------------------------------
	//	Internal Variables
	//------------------------------
	private	bool			m_IsInitialized		= false;
	private	bool			m_IsRunning			= false;

	//--------------------------------------------------------------
	//	Start/Stop
	//--------------------------------------------------------------
	public static GuiGameEnd Instance = null;

	//--------------------------------------------------------------
	public static void Suspend(bool suspend)
	{
		// Affects only an active dialog: suspending hides it and resuming shows it again, while
		// m_IsRunning and Time.timeScale stay untouched.
		if( Instance )
			if( Instance.m_IsRunning )
					Instance.Show(!suspend);
	}

	//--------------------------------------------------------------
	public void Enable()
	{
		// Only clears the running flag; the dialog becomes visible solely through OnActivate.
		m_IsRunning = false;
	}

	//--------------------------------------------------------------
	public void Disable()
	{
		// Hides the dialog only if it is active, so disabling an idle dialog leaves the pivot
		// alone.
		if(m_IsRunning)
		{
			Show(false);
			m_IsRunning = false;
		}
	}

	//--------------------------------------------------------------
	public void Reset()
	{
		// Disable must run first, because Enable clears m_IsRunning and Disable would then skip
		// hiding.
		Disable();
		Enable();
	}

	//--------------------------------------------------------------
	//	MonoBehaviour
	//--------------------------------------------------------------
	private void Awake()
	{
		Instance = this;

		onEvents.OnActivate = OnActivate;

		// Without a GameZone ancestor the error is logged and registration is skipped, but
		// Instance and the activation handler are already set.
		GameZone oParentGG = GameObjectExtension.GetFirstComponentUpward<GameZone>(gameObject);
		if(oParentGG == null) 
		{
			Debug.LogError("This object must be a child of GameZone: '"+name+"'");
			return;
		}
		oParentGG.RegisterControllableObject(this);
	}

	//--------------------------------------------------------------
	private void Start()
	{
		onEvents.Initialize();
	}

	//--------------------------------------------------------------
	private void OnDestroy()
	{
		Instance = null;
	}

	//--------------------------------------------------------------
	private void LateUpdate()
	{
		// The flag is set at the start of LateInit, so a missing pivot is logged once rather than
		// every frame.
		if(!m_IsInitialized) LateInit();

	}

	//--------------------------------------------------------------
	//	Initialization
	//--------------------------------------------------------------
	private void LateInit()
	{
		m_IsInitialized = true;

		m_PivotFinal	= MFGuiManager.Instance.GetPivot("FinalDialog");
		if(!m_PivotFinal)	{ Debug.LogError("Pivot 'FinalDialog'  not found"); return; }

		GUIBase_Layout Layout;
		Layout	= GuiBaseUtils.GetLayout("FinalDialog_Layout", m_PivotFinal);

		GuiBaseUtils.RegisterButtonDelegate(Layout, "Button_EndingA", null, this.OnButtonEndingA);
		GuiBaseUtils.RegisterButtonDelegate(Layout, "Button_EndingB", null, this.OnButtonEndingB);

		// Ending B goes in index 0 and Ending A in index 1, so Left focuses Ending B and Right
		// focuses Ending A.
		MenuItems		= new ArrayList();
		MenuItems.Add(GuiBaseUtils.GetButton(Layout, "Button_EndingB"));
		MenuItems.Add(GuiBaseUtils.GetButton(Layout, "Button_EndingA"));
	}

	//--------------------------------------------------------------
	private void Show(bool show)
	{
		if(m_PivotFinal != null)
		{
			m_PivotFinal.Show(show);
		}

		// Unlock mouse cursor
		if(show)
		{
				// Show(false) neither locks the cursor again nor brings the HUD back.
				Screen.lockCursor = false;

				// Hide HUD
				if(GuiHUD.Instance)
					GuiHUD.Instance.Hide();
		}
	}

	//--------------------------------------------------------------
	//	Events Interface
	//--------------------------------------------------------------
	void OnActivate()
	{
		m_IsRunning = true;
		Show(true);
		// The dialog's own Update still reads input while time is frozen, since it runs every
		// frame regardless of timeScale.
		Time.timeScale = 0.0f;
	}

	//--------------------------------------------------------------
	private void OnButtonEndingA( bool inside )
	{
		if(inside)
		{
				// Resets to exactly 1.0 rather than any earlier scale.
				Time.timeScale = 1.0f;
				Show(false);
				setEventA.Send();

				m_IsRunning = false;
		}
	}

	//--------------------------------------------------------------
	private void OnButtonEndingB( bool inside )
	{
		if(inside)
		{
				Time.timeScale = 1.0f;
				Show(false);
				setEventB.Send();
				m_IsRunning = false;
		}
	}

	//--------------------------------------------------------------
	//	Menu Control
	//--------------------------------------------------------------
	private ArrayList MenuItems = new ArrayList();
	/// <summary>
	/// -1 means nothing has focus yet, so an OK press does nothing until Left or Right picks a
	/// button.
	/// </summary>
	private int MenuSelection = -1;

	// Controller interface
	private MenuController MenuCtrl = new MenuController();

	void Update()
	{
		if(!m_IsInitialized || !m_IsRunning)	return;

		MenuCtrl.Update();

		if (MenuCtrl.PressedLeft())
			ChangeFocusLeft();
		else if (MenuCtrl.PressedRight())
			ChangeFocusRight();
		else if (MenuCtrl.PressedOk())
			PressFocusButton();		
	}

	//--------------------------------------------------------------
	void ChangeFocusLeft()
	{
		// With only two items, Left always targets index 0, and the guard avoids resending hover
		// events to a button already focused.
		if(MenuSelection == 0) return;

		int iNewSel = 0;
		if(IsMenuButtonEnabled(iNewSel)) 
		{
			UpdateSelection( iNewSel );
		}
	}

	//--------------------------------------------------------------
	void ChangeFocusRight()
	{
		if(MenuSelection == 1) return;

		int iNewSel = 1;
		if(IsMenuButtonEnabled(iNewSel)) 
		{
			UpdateSelection( iNewSel );
		}
	}

	//--------------------------------------------------------------
	void PressFocusButton()
	{
		GUIBase_Button oMenuItem = GetCurrentMenuItem(MenuSelection);
		if(oMenuItem)
		{
			if(!oMenuItem.IsDisabled() && oMenuItem.Widget.IsVisible())
			{
				// Replays a touch begin and then a touch end on the focused button, so a
				// controller press goes through the button's own callback path.
				oMenuItem.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_BEGIN);
				oMenuItem.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_TOUCH_END);
			}
		}
	}

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	private GUIBase_Button GetCurrentMenuItem(int index)
	{
		// Also returns null for the initial -1 selection, and for any index while the list is
		// empty after a failed LateInit.
		if(index < 0 || index >= MenuItems.Count) return null;
		
		return (GUIBase_Button) MenuItems[index];
	}

	//--------------------------------------------------------------
	private void UpdateSelection(int newSel)
	{
		GUIBase_Button oMenuItem;
		oMenuItem = GetCurrentMenuItem(MenuSelection);
		// The old item loses its hover before the new one gains it; starting from -1, only the new
		// item receives a hover event.
		if(oMenuItem) oMenuItem.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_END);

		oMenuItem = GetCurrentMenuItem(newSel);
		if(oMenuItem) oMenuItem.Callback(GUIBase_Callback.E_CallbackType.E_CT_ON_MOUSEOVER_BEGIN);

		MenuSelection = newSel;
	}

	//--------------------------------------------------------------
	private bool IsMenuButtonEnabled(int newSel)
	{
		// Checks only the disabled state, while PressFocusButton also requires the widget to be
		// visible.
		GUIBase_Button oMenuItem = GetCurrentMenuItem(newSel);
		if(oMenuItem)
		{
			if(!oMenuItem.IsDisabled())
			{
				return true;
			}
		}

		return false;
	}
}
