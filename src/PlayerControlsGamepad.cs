/*
 * Turns gamepad axes, buttons, keyboard keys and, when Game.Instance.IsXperiaPlay is set, Android
 * secondary touches into movement, view rotation and action calls on a shared PlayerControlStates.
 * Update is the per-frame entry point and runs move, view and actions in that order, each only
 * when its States flag allows it. Each frame, movement writes Move.Direction and Move.Force, view
 * calls View.SetNewRotation, and actions fire the States delegates. Weapon cycling is static,
 * walks the fixed wepons order and can be called from outside with any PlayerControlStates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControlsGamepad
{
    public enum E_Input
    {
        Fire=0,Reload,Roll,PrevWeapon,NextWeapon,Pause,MenuOk,MenuBack,Axis_MoveRight,Axis_MoveUp,
		Axis_ViewRight,Axis_ViewUp,MenuRight,MenuLeft,MenuUp,MenuDown,
		COUNT
	}
	
	/// <summary>
	/// Shared with the rest of the player controls; this class writes into it and reads its Enabled
	/// flags.
	/// </summary>
	PlayerControlStates States;
	public bool Enabled = true;
	
	/// <summary>
	/// Order of this array is the cycle order for previous/next weapon; weapon types not listed
	/// here are never picked by cycling.
	/// </summary>
	static E_WeaponType[] wepons = new E_WeaponType[] {E_WeaponType.SMG,E_WeaponType.Shotgun,E_WeaponType.GrenadeLauncher,E_WeaponType.RocketLauncher,E_WeaponType.PlasmaRifle};
	
	public PlayerControlsGamepad(PlayerControlStates inStates)
	{
		States = inStates;
	}
	float ViewSensitivityX
	{
		get { return 2f * GuiOptions.sensitivity; }
	}
	float ViewSensitivityY
	{
		get { return 1.4f * GuiOptions.sensitivity; }
	}
	
	/// <summary>
	/// Drag-to-look state for one finger on the secondary touch surface; FingerID -1 means no
	/// finger owns it.
	/// </summary>
	private class ViewJoypad
	{
		public int FingerID = -1;
		public Vector2 Center, LastTouchPosition;
		public bool FirstDelta;
		List<Vector2> DeltaPositions = new List<Vector2>();
		/// <summary>
		/// Deltas are averaged over at most this many samples, e.g. deltas 10, 20, 30 on x give
		/// GetDelta().x = 20.
		/// </summary>
		int FilterPositions = 5;
		
		public bool On
		{
			get
			{
				return FingerID != -1;
			}
		}
		public void SetCenter(Vector2 center)
		{
			// Resetting LastTouchPosition to the touch point makes the first update's delta
			// relative to where the finger landed, and clearing the history drops averaging from a
			// previous drag.
			Center = center;
			LastTouchPosition = center;
			FirstDelta = true; DeltaPositions.Clear();
		}
		public void AddDelta(Vector2 delta)
		{
			if (DeltaPositions.Count==FilterPositions) DeltaPositions.RemoveAt(0);
			DeltaPositions.Add(delta);
		}
		public Vector2 GetDelta()
		{
			if (DeltaPositions.Count==0) return Vector2.zero;
			Vector2 delta = Vector2.zero;
			foreach (Vector2 pos in DeltaPositions) delta+=pos;
			return delta/DeltaPositions.Count;
		}
	}
	
	private JoystickViewGamepad m_JoystickView = new JoystickViewGamepad();
	
	private ViewJoypad ViewJoystick = new ViewJoypad();

	public static float ClampAngle(float angle, float min, float max)
    {
		// The % keeps the sign and leaves magnitude below 360, so the final Mathf.Clamp does the
		// real limiting; e.g. 10 with max 5.76 gives 5.76.
		angle = angle % 360;
		if ((angle >= -360F) && (angle <= 360F))
		{
			if (angle < -360F)
				angle += 360F;
			if (angle > 360F)
				angle -= 360F;
		}
        return Mathf.Clamp(angle, min, max);
    }

	void UpdateMove()
	{
		Vector2 dir = Vector2.zero;
		dir.x = GetGpadAxis( E_Input.Axis_MoveRight );
		dir.y = GetGpadAxis( E_Input.Axis_MoveUp );
		
		// Only overwrites dir when a touch lands inside the left pad, so gamepad axes stay in
		// effect otherwise.
		if (Game.Instance.IsXperiaPlay)
			GetTouchStickJoystick(ref dir, true);
		
		//normalize
		float length = dir.magnitude ;
		// Below the threshold Move is left untouched, so Direction and Force keep whatever they
		// held before.
		if (length > 0.001f)
		{			
			States.Move.Direction.x = dir.x;
			States.Move.Direction.z = dir.y;
			States.Move.Direction.Normalize();
			
			// Rotating by the player's yaw alone makes stick-up mean the player's forward on the
			// ground plane.
			States._Temp.eulerAngles = new Vector3(0,Player.Instance.Owner.Transform.rotation.eulerAngles.y,0);
			States.Move.Direction = States._Temp.TransformDirection(States.Move.Direction);
			
			// Force is the raw stick length before normalising, so a full diagonal of (1,1) gives
			// about 1.414.
			States.Move.Force = length;
		}
	}
	
	void UpdateView()
	{
		if (Game.Instance.IsXperiaPlay)
		{
			UpdateXperiaView();
			return;
		}
		
        Vector2 viewDir = Vector2.zero;
		viewDir.x = GetGpadAxis( E_Input.Axis_ViewRight );
		viewDir.y = GetGpadAxis( E_Input.Axis_ViewUp );		
		
		float x,y;
        bool bDidChange;
		// Polarized mode hands smoothing to m_JoystickView, which reports through its return value
		// whether any angle is new.
		if (GuiOptions.PolarizedJoystick)
		{
            m_JoystickView.OnUpdate(viewDir);
			bDidChange = m_JoystickView.GetAndClearViewAngles(out x, out y);			
		}
		else
		{
			viewDir.x *= ViewSensitivityX;
	        viewDir.y *= ViewSensitivityY;
	
	        x = viewDir.x;
	        y = viewDir.y;
			
	        bDidChange = (Mathf.Abs(x) > 0.001f) || (Mathf.Abs(y) > 0.001f);
			
			//set max rotation per second
	        float max = 360 * Time.deltaTime;
			x = ClampAngle(x, -max, max);
			y = ClampAngle(y, -max, max);
		}
		
        if( bDidChange ) 
		{
            States.View.SetNewRotation(x, y);
        }
	}
	
	void UpdateXperiaView()
	{
		Vector2 viewDir = Vector2.zero;
		if (Game.Instance.IsXperiaPlay)
		{
			// Slide mode uses finger dragging instead of the fixed virtual stick.
			if (GuiOptions.m_XperiaPad == GuiOptions.E_XperiPad.Slide)
			{
				UpdateXperiaView2();			
				return;
			}
			GetTouchStickJoystick(ref viewDir, false);				
			viewDir.x *= GuiOptions.sensitivity * 2;
			viewDir.y *= GuiOptions.sensitivity * 1.65f;
		}
		
        float x = viewDir.x;
        float y = viewDir.y;
        bool bDidChange = (Mathf.Abs(x) > 0.001f) || (Mathf.Abs(y) > 0.001f);
        if (bDidChange)
		{
			//set max rotation per second
	        float max = 360f;
	        float fMax = max * Time.deltaTime;
	        float fx = ClampAngle(x, -fMax, fMax);
	        float fy = ClampAngle(y, -fMax, fMax);
	        States.View.SetNewRotation(fx, fy);
		}
	}
	
	void UpdateXperiaView2()
	{
		if( !AndroidInput.secondaryTouchEnabled )
			return;		
		int  iNumTouches = AndroidInput.touchCountSecondary;
		for ( int ii = 0; ii < iNumTouches; ii++ )
		{
			Touch t = AndroidInput.GetSecondaryTouch(ii);
						
			if( t.phase == TouchPhase.Began ) 
				ViewTouchBegin(t);
			
			else if( t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary ) 
				ViewTouchUpdate(t);
			
			else if( t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ) 
				ViewTouchEnd(t);
		}
	}
	
	bool InsideRightPad(Touch touch)
	{
		// The pad is a circle of radius 200 around this point, and the touch must also be on the
		// right half of the surface.
		Vector2 s_RightCenter = new Vector2(786, 180);
		Vector2 rightTouch = new Vector2(touch.position.x - s_RightCenter.x, touch.position.y - s_RightCenter.y);
		
		// touch inside?
		if (touch.position.x > AndroidInput.secondaryTouchWidth / 2 && rightTouch.sqrMagnitude < (200f*200f))
			return true;
		else
		    return false;
	}
	
	void ViewTouchBegin(Touch touch)
	{	
		// touch inside?
		if (States.View.Enabled && !ViewJoystick.On && InsideRightPad(touch))
		{
			ViewJoystick.FingerID = touch.fingerId;
			ViewJoystick.SetCenter(touch.position);
			
			// Clears pending view input so the new drag starts from rest.
			States.View.ZeroInput();
		}
	}
	
	public void ViewTouchUpdate(Touch touch)
	{
		if (States.View.Enabled )
		if (ViewJoystick.FingerID == touch.fingerId)
		{
			Vector2 delta = (touch.position - ViewJoystick.LastTouchPosition);
			// Damping the first sample softens the jump when a drag starts; FirstDelta stays set
			// until a delta above 0.01 is seen.
			if (ViewJoystick.FirstDelta) delta*=0.25f;
			ViewJoystick.AddDelta(delta);
			Vector2 joydir = ViewJoystick.GetDelta();
			// Updated before the threshold check, so tiny moves still advance the reference point.
			ViewJoystick.LastTouchPosition = touch.position;
			
			if (delta.magnitude > 0.01f)
			{
				ViewJoystick.FirstDelta = false;
				
				float sensitivityX = 0.225f;
				float sensitivityY = 0.15f;
				
				// Uses the averaged delta, not the raw one; e.g. joydir (20,10) at sensitivity 1
				// gives rotation (4.5, 1.5).
				float jx = joydir.x*sensitivityX, jy = joydir.y*sensitivityY;
				
				float mul = GuiOptions.sensitivity;
				jx *= mul; jy *= mul;
				
				States.View.SetNewRotation(jx, jy);
			}
		}	
	}
	
	public void ViewTouchEnd(Touch touch)
	{
		if (ViewJoystick.FingerID == touch.fingerId)
			ViewJoystick.FingerID = -1;
	}
	   
	
	public static bool ButtonDown(E_Input inp)
	{
		// With the flag set, only these six inputs map to fixed keys; any other input falls
		// through to the custom_inputs table.
		if(Game.Instance.IsXperiaPlay)
		{
			switch (inp)
			{
			case E_Input.Fire		:return Input.GetKeyDown(KeyCode.RightShift);
			case E_Input.Reload		:return Input.GetKeyDown(KeyCode.LeftShift);
			case E_Input.Pause		:return Input.GetKeyDown(KeyCode.Pause);
			case E_Input.Roll			:return Input.GetKeyDown("joystick button 2");
			case E_Input.MenuOk		:return Input.GetKeyDown("joystick button 0");
			case E_Input.MenuBack	:return Input.GetKeyDown("joystick button 3");
			}
		}
		
		// Indexed by the enum's numeric value, so the enum order must match custom_inputs' table.
		return custom_inputs.Instance.isInputDown[(int)inp];
	}
	
	public static bool ButtonUp(E_Input inp)
	{
		if(Game.Instance.IsXperiaPlay)
		{
			switch (inp)
			{
			case E_Input.Fire:	return Input.GetKeyUp(KeyCode.RightShift);
			}
		}	
		return custom_inputs.Instance.isInputUp[(int)inp];
	}
	
		
		
	
	void UpdateActions()
	{		
		if(Game.Instance.IsXperiaPlay)
		{
			XperiaControls();
			return;	
		}
		
		if (ButtonDown(E_Input.Fire)||Input.GetKeyDown("8"))
		{
			// In use mode the fire button triggers Use instead of firing, and its release sends
			// nothing.
			if (Player.Instance.InUseMode)
				States.UseDelegate();
			else
				States.FireDownDelegate();
		}
		
		if (ButtonUp(E_Input.Fire)||Input.GetKeyUp("8"))
		{
			if (!Player.Instance.InUseMode)
				States.FireUpDelegate();
		}
		
		// MenuOk or "1" is a second Use button that does nothing outside use mode.
		if (ButtonDown(E_Input.MenuOk)||Input.GetKeyDown("1"))
		if (Player.Instance.InUseMode)
			States.UseDelegate();
		
		if (ButtonDown(E_Input.Reload)||Input.GetKeyDown("7"))
			States.ReloadDelegate();
		
		if (ButtonDown(E_Input.Roll)||Input.GetKeyDown("4"))
			States.RollDelegate();
		
		bool bPerformDebugButton = Input.GetKeyDown("escape") && Time.timeSinceLevelLoad > Game.Instance.LastTouchControlTime+0.25f;//this is nessesary because
		// if you press button it will trigger both touch button in mspace and actual button press, mainly because mspace doesn't utilize those channels as mice
		if (ButtonDown(E_Input.Pause) || bPerformDebugButton)
		{
			if (Game.Instance.GameState != E_GameState.IngameMenu)
			if (!GuiHUD.Instance.IsHidden)
			{
				Debug.Log(Time.realtimeSinceStartup+"Pause menu: Escape pressed "+Input.GetKeyDown("escape")+", last touch "+Game.Instance.LastTouchControlTime+" cur time: "+Time.timeSinceLevelLoad);
				if( MFGuiManager.Instance.FadeState == MFGuiManager.Fade.NONE && GuiIngameMenu.Instance && GuiIngameMenu.Instance.CanShowAgain())
				{
					GuiHUD.Instance.SwitchToIngameMenu();
				}
			}
		}
		
		// else-if means at most one weapon switch per frame, with previous taking priority.
		if (ButtonDown(E_Input.PrevWeapon) || Input.GetKeyDown(KeyCode.Plus) || Input.GetKeyDown("a"))
		{
			ChangeWeaponPrev(States);
		}
        else if (ButtonDown(E_Input.NextWeapon) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKeyDown("d"))
		{
			ChangeWeaponNext(States);
		}
	}
	
	
	
	public void Update()
	{
		// Each check returns before any input is read, so a hidden HUD or a cutscene blocks
		// movement, view and actions together.
		if (!Enabled) return;
		
		if (GuiHUD.Instance == null || GuiHUD.Instance.IsHidden) return;
		
		if (GuiHUD.Instance && GuiHUD.Instance.IsPlayingCutscene())
			return;
		
		if (States.Move.Enabled) 
			UpdateMove();
		
		if (States.View.Enabled)
			UpdateView();
		
		if( States.ActionsEnabled)
		{
			UpdateActions();
		}
	}
	
	static void ChangeWeapon( E_WeaponType type, PlayerControlStates States )
	{
		// Rechecked here because callers may pass a weapon that is current, missing or out of
		// ammo.
		if( !CanChangeToWeapon(type))
			return;
		
		if (!GuiHUD.Instance || !Player.Instance || !Player.Instance.Owner || !Player.Instance.Owner.WeaponComponent)
			return;
		
		if (GuiHUD.Instance.IsWeaponChanging())
			return;

		States.ChangeWeaponDelegate(type);
		// The HUD is only told about the change when the component actually holds that weapon.
		if (Player.Instance.Owner.WeaponComponent.GetWeapon(type))
			GuiHUD.Instance.OnCurrentWeaponChanged(type);
	}

	/// <summary>
	/// Requires Player.Instance.Owner.WeaponComponent to be non-null; returns false for the current
	/// weapon, a missing weapon or one without ammo.
	/// </summary>
	static bool CanChangeToWeapon( E_WeaponType type )
	{		
		ComponentWeapons weapons = Player.Instance.Owner.WeaponComponent;
		WeaponBase weapon = weapons.GetWeapon(type);
		
		if( !weapon || !weapon.HasAnyAmmo || weapons.CurrentWeapon == type )
			return false;
		
		return true;
	}
	
	void XperiaControls()
	{
		if( ButtonDown( E_Input.Fire ) )
		{
			if( Player.Instance.InUseMode )
				States.UseDelegate();
			else
				States.FireDownDelegate();
		}
		
		if( ButtonUp( E_Input.Fire ) )
		{
			if( !Player.Instance.InUseMode )
				States.FireUpDelegate();
		}
		
		// Joystick button 0 also maps to MenuOk in ButtonDown, but here it is read directly and
		// only acts in use mode.
		if( Input.GetKeyDown( "joystick button 0" ) && Player.Instance.InUseMode)
			States.UseDelegate();

		if (ButtonDown(E_Input.Reload))
			States.ReloadDelegate();
		
		if (ButtonDown(E_Input.Roll))
			States.RollDelegate();

		if ( ButtonDown(E_Input.Pause)  &&
			 Game.Instance.GameState != E_GameState.IngameMenu && !GuiHUD.Instance.IsHidden &&
			 MFGuiManager.Instance.FadeState == MFGuiManager.Fade.NONE && GuiIngameMenu.Instance && GuiIngameMenu.Instance.CanShowAgain()
			)
		{
			GuiHUD.Instance.SwitchToIngameMenu();
		}
		
        // Button 3 is also MenuBack in ButtonDown, so pressing it fires both meanings.
        if (Input.GetKeyDown("joystick button 1"))
        {
        	ChangeWeaponPrev( States );	
        }
        else if( Input.GetKeyDown("joystick button 3") )
        {
        	ChangeWeaponNext( States );
        }
	}
	
	
	public void GetTouchStickJoystick(ref Vector2 joydir, bool left)
	{
		if( !AndroidInput.secondaryTouchEnabled )
			return;
		
		//Definitions
		Vector2 s_JoystickCenter = left ? new Vector2(180,180) : new Vector2(786,180);
		
		int iNumTouches = AndroidInput.touchCountSecondary;
		// Every matching touch overwrites joydir, so the last one in the list wins.
		for (int i = 0; i < iNumTouches; i++)
		{
			Touch t = AndroidInput.GetSecondaryTouch(i);
			
			Vector2 touchDir = new Vector2(t.position.x - s_JoystickCenter.x, t.position.y - s_JoystickCenter.y);
			
			if (left&&t.position.x>=AndroidInput.secondaryTouchWidth/2) continue;
			if (!left&&t.position.x<=AndroidInput.secondaryTouchWidth/2) continue;

			// touch inside?
			if (touchDir.sqrMagnitude < (200f * 200f))
			{
				// The left stick gets a wider deadzone and clamps at 1; the right clamps at 1.5,
				// letting look speed go past full.
				if (left)
					ComputeJoyVector(ref touchDir, 30, 100, 1.0f);
				else
					ComputeJoyVector(ref touchDir, 10, 100, 1.5f);
				joydir = touchDir;
				
				// reverse y component if it's the left joy
				if (left)
					joydir.y = -joydir.y;
			}
		}	
	}
	
	/// <summary>
	/// Example for left (30, 100, 1): offset (50, 20) has y zeroed by the deadzone, then x becomes
	/// 0.5 before easing.
	/// </summary>
	static void ComputeJoyVector(ref Vector2 joydir, float deadzone, float padRadius, float clamp)
	{
		// Drop small movements
		if (joydir.x > -deadzone && joydir.x < deadzone)
			joydir.x = 0;
		if (joydir.y > -deadzone && joydir.y < deadzone)
			joydir.y = 0;
		
		// Normalize data
		joydir = joydir / padRadius;
		
		// Clamp values, because there is no limit if the finger goes beyond the texture edge
		joydir.x = Mathf.Clamp( joydir.x, -clamp, clamp );
		joydir.y = Mathf.Clamp( joydir.y, -clamp, clamp );
		
		// Make movements more smoothly
		joydir.x = EaseJoyValue(joydir.x);
		joydir.y = EaseJoyValue(joydir.y);
		
		// Drop small movements
		joydir.x = DropSmallJoyValue(joydir.x);
		joydir.y = DropSmallJoyValue(joydir.y);
	}
	
	/// <summary>
	/// Eases magnitudes within [-1,1] and mirrors the curve for negatives; values beyond 1,
	/// possible with the 1.5 clamp, pass through unchanged.
	/// </summary>
	static float EaseJoyValue(float val)
	{
		if (val >= 0 && val <= 1)
        	return Mathfx.Hermite(0, 1, val);
		if (val <0 && val >=-1)
			return Mathfx.Hermite(0, -1, -val);
        return val;
	}
		
	static float DropSmallJoyValue(float val)
	{
		if ((val > 0 && val < 0.01f) || (val < 0 && val>-0.01f))
			return 0;
		return val;
	}

	public static void ChangeWeaponPrev(PlayerControlStates states)
	{
		if (!GuiHUD.Instance || !Player.Instance || !Player.Instance.Owner || !Player.Instance.Owner.WeaponComponent)
			return;
		
		if (GuiHUD.Instance.IsWeaponChanging())
			return;
		
		E_WeaponType wt = Player.Instance.Owner.WeaponComponent.CurrentWeapon;
		
		// Search starts from the current weapon's slot; an unlisted weapon starts at slot 0.
		int cnt = GetWeponIndex(wt);
		int k = cnt;
		// Steps back with wraparound until a usable weapon is found; if none is, k returns to the
		// start and no switch happens, since the current weapon always fails CanChangeToWeapon.
		do
		{
			k--;
			if (k<0) k = wepons.Length-1;
			if (CanChangeToWeapon(wepons[k])) break;
		} while (k!=cnt);
		
		E_WeaponType wNow = wepons[k];
		// With an unlisted current weapon and nothing usable, wepons[0] differs from wt and is
		// passed on, where ChangeWeapon's own check rejects it.
		if (wNow!=wt) ChangeWeapon(wNow, states);
	}
	
	public static void ChangeWeaponNext(PlayerControlStates states)
	{
		if (!GuiHUD.Instance || !Player.Instance || !Player.Instance.Owner || !Player.Instance.Owner.WeaponComponent)
			return;
		
		if (GuiHUD.Instance.IsWeaponChanging())
			return;
		
		E_WeaponType wt = Player.Instance.Owner.WeaponComponent.CurrentWeapon;
		
		int cnt = GetWeponIndex(wt);
		int k = cnt;
		// Same search as ChangeWeaponPrev but forward, e.g. from Shotgun at 1 it tries 2, 3, 4, 0
		// and stops at the first with ammo.
		do
		{
			k++;
			if (k>=wepons.Length) k = 0;
			if (CanChangeToWeapon(wepons[k])) break;
		} while (k!=cnt);
		
		E_WeaponType wNow = wepons[k];
		if (wNow!=wt) ChangeWeapon(wNow, states); 
	}
	
	static int GetWeponIndex(E_WeaponType wt)
	{
		for (int i=0; wepons.Length>i; i++)
		if (wt==wepons[i])
			return i;
		// Unknown types map to slot 0 rather than failing.
		return 0;
	}
	
    private float GetGpadAxis( E_Input inp )
    {
		string name = custom_inputs.Instance.GetAxisName((int)inp);
		// A configured axis name wins; the fixed named axes below are used only when custom_inputs
		// returns an empty name.
		if (name != string.Empty)
		{			
			// The configured vertical view axis is negated to match the sign the view code
			// expects.
			if (inp == E_Input.Axis_ViewUp)
				return -Input.GetAxisRaw( name );
			return Input.GetAxisRaw( name );
		}
		
		//fallback
		if (inp == E_Input.Axis_MoveRight)
         	return Input.GetAxisRaw( "HorizontalMove" );
		if (inp == E_Input.Axis_MoveUp)
         	return Input.GetAxisRaw( "VerticalMove" );
		if (inp == E_Input.Axis_ViewRight)
         	return Input.GetAxisRaw( "HorizontalView" );
		if (inp == E_Input.Axis_ViewUp)
         	return Input.GetAxisRaw( "VerticalView" );
		return 0;
    }	
}
