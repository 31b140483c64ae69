using UnityEngine;
using Xunit;
using E_Input = PlayerControlsGamepad.E_Input;

public class PlayerTests : System.IDisposable
{
	Player m_Player;
	AgentHuman m_Owner;
	ComponentWeapons m_Weapons;

	// The level as the engine would load it: the mapping first (it runs before its readers), the game, the HUD, the
	// player's agent with its weapons, and the Player beside it.
	public PlayerTests()
	{
		Engine.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "player-tests-" + System.Guid.NewGuid()));
		// options from the fresh local prefs, whatever store an earlier test left
		PlayerPreferences.ReloadPlayerPrefs();
		custom_inputs inputs = new GameObject("Inputs").AddComponent<custom_inputs>();
		inputs.Bindings[(int)E_Input.Fire] = "joystick button 5";
		inputs.Bindings[(int)E_Input.Reload] = "joystick button 2";
		inputs.Bindings[(int)E_Input.Roll] = "joystick button 1";
		inputs.Bindings[(int)E_Input.PrevWeapon] = "joystick button 4";
		inputs.Bindings[(int)E_Input.NextWeapon] = "joystick button 6";
		inputs.Bindings[(int)E_Input.Pause] = "joystick button 7";
		inputs.Bindings[(int)E_Input.MenuOk] = "joystick button 0";
		inputs.Bindings[(int)E_Input.Axis_MoveRight] = "X axis";
		inputs.Bindings[(int)E_Input.Axis_MoveUp] = "Y axis";
		new GameObject("Game").AddComponent<Game>();
		GameObject gui = new GameObject("Gui");
		gui.AddComponent<MFGuiManager>();
		gui.AddComponent<GuiHUD>();
		gui.AddComponent<GuiIngameMenu>();
		GameObject go = new GameObject("Player");
		m_Weapons = go.AddComponent<ComponentWeapons>();
		AddWeapon(E_WeaponType.SMG, 10, 20);
		m_Owner = go.AddComponent<AgentHuman>();
		m_Player = go.AddComponent<Player>();
	}

	string m_DeviceModel = System.Environment.GetEnvironmentVariable("UNITY_DEVICE_MODEL");

	public void Dispose()
	{
		System.Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", m_DeviceModel);
	}

	WeaponBase AddWeapon(E_WeaponType type, int clip, int ammo)
	{
		WeaponBase w = new GameObject(type.ToString()).AddComponent<WeaponBase>();
		w.transform.parent = m_Weapons.transform;
		w.WeaponType = type;
		w.Clip = clip;
		w.Ammo = ammo;
		return w;
	}

	void Press(string key)
	{
		Input.PressKey(key);
		Engine.RunFrames(2);
	}

	float Yaw { get { return m_Owner.Transform.eulerAngles.y; } }

	[Fact]
	public void AgentCarriesOutTheActionsItIsHanded()
	{
		AgentActionWeaponChange change = new AgentActionWeaponChange();
		change.NewWeapon = E_WeaponType.PlasmaRifle;
		m_Owner.HandleAction(change);
		Assert.Equal(E_WeaponType.PlasmaRifle, m_Weapons.CurrentWeapon);
		// no plasma rifle held: nothing to shoot with
		AgentActionAttack attack = new AgentActionAttack();
		m_Owner.HandleAction(attack);
		Assert.Equal(AgentAction.E_Status.Failed, attack.Status);
		Assert.Same(attack, m_Owner.LastAction);

		// without weapons there is nothing to change to
		new GameObject("Bare").AddComponent<AgentHuman>().HandleAction(change);
		Assert.Equal(AgentAction.E_Status.Failed, change.Status);

		AgentActionTeleport teleport = new AgentActionTeleport();
		teleport.Destination = new Vector3(1, 2, 3);
		teleport.Rotation = Quaternion.Euler(0, 90, 0);
		m_Owner.HandleAction(teleport);
		Assert.Equal(new Vector3(1, 2, 3), m_Owner.Position);
		Assert.Equal(90f, Yaw, 3);
		teleport.Reset();
		Assert.Equal(AgentActionFactory.E_Type.Teleport, teleport.Type);
		Assert.Equal(new Vector3(1, 2, 3), teleport.Destination);

		AgentActionInjury injury = new AgentActionInjury();
		injury.Damage = 30;
		m_Owner.HandleAction(injury);
		Assert.Equal(70f, m_Owner.BlackBoard.Health);
		m_Owner.HandleAction(new AgentActionDeath());
		Assert.False(m_Owner.IsAlive);
	}

	[Fact]
	public void ViewTurnsBySensitivityUpToTheFrameClamp()
	{
		PlayerPreferences.SetFloat("OptionsSensitivity", 1);
		Input.SetAxis("HorizontalView", 0.5f);
		Engine.Frame();
		// 2 x sensitivity horizontally
		Assert.Equal(1f, Yaw, 2);
		PlayerPreferences.SetFloat("OptionsSensitivity", 100);
		Engine.Frame();
		// at most 360 degrees a second
		Assert.Equal(13f, Yaw, 2);
	}

	[Fact]
	public void PolarizedViewHasADeadZoneAndNoSensitivity()
	{
		PlayerPreferences.SetInt("OptionsControlScheme", 1);
		PlayerPreferences.SetFloat("OptionsSensitivity", 100);
		Input.SetAxis("HorizontalView", 0.15f);
		Engine.Frame();
		Assert.Equal(0f, Yaw, 2);
		Input.SetAxis("HorizontalView", 1);
		Engine.Frame();
		// full tilt: 180 degrees a second
		Assert.Equal(6f, Yaw, 2);
	}

	[Fact]
	public void TheStickMovesAndEachButtonReachesTheOwnerAsItsAction()
	{
		Press("joystick button 5");
		Assert.IsType<AgentActionAttack>(m_Owner.LastAction);
		Press("joystick button 2");
		Assert.IsType<AgentActionReload>(m_Owner.LastAction);

		// stick left is the player's left (+z at a yaw of 90), moved once at 4 m/s; a roll goes that way
		m_Owner.Transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.SetAxis("X axis", -1);
		Engine.Frame();
		Input.SetAxis("X axis", 0);
		Press("joystick button 1");
		Assert.Equal(0f, m_Owner.Position.x, 3);
		Assert.Equal(4f / 30f, m_Owner.Position.z, 3);
		Assert.Equal(E_Direction.Left, ((AgentActionRoll)m_Owner.LastAction).Direction);

		m_Player.InUseMode = true;
		Press("joystick button 5");
		Assert.IsType<AgentActionUse>(m_Owner.LastAction);
		m_Owner.LastAction = null;
		Press("joystick button 0");
		Assert.IsType<AgentActionUse>(m_Owner.LastAction);
		// fire used, not shot: still the reloaded clip
		Assert.Equal(29, m_Weapons.GetWeapon(E_WeaponType.SMG).Clip);
	}

	[Fact]
	public void WeaponCyclingSkipsWeaponsWithoutAmmoAndWraps()
	{
		AddWeapon(E_WeaponType.Shotgun, 0, 0);
		AddWeapon(E_WeaponType.GrenadeLauncher, 0, 5);
		AddWeapon(E_WeaponType.PlasmaRifle, 3, 0);
		E_WeaponType[] next = { E_WeaponType.GrenadeLauncher, E_WeaponType.PlasmaRifle, E_WeaponType.SMG };
		foreach (E_WeaponType expected in next)
		{
			Press("joystick button 6");
			Assert.Equal(expected, m_Weapons.CurrentWeapon);
			Assert.Equal(expected, GuiHUD.Instance.m_CurrentWeapon);
			// no switch while the HUD still shows the last one
			Press("joystick button 6");
			Assert.Equal(expected, m_Weapons.CurrentWeapon);
			Engine.RunFor(0.3f);
		}
		Press("joystick button 4");
		Assert.Equal(E_WeaponType.PlasmaRifle, m_Weapons.CurrentWeapon);
	}

	[Fact]
	public void PauseOnlyWhenTheHudAndTheFadeAllowIt()
	{
		GuiHUD.Instance.m_PlayingCutscene = true;
		Press("joystick button 7");
		GuiHUD.Instance.m_PlayingCutscene = false;
		MFGuiManager.Instance.SetFadeOut(0.5f);
		Press("joystick button 7");
		Assert.Equal(E_GameState.Game, Game.Instance.GameState);
		MFGuiManager.Instance.FadeIn(0.5f);
		Engine.RunFor(1f);
		// escape right after a touch on the controls is that touch
		Game.Instance.LastTouchControlTime = Time.timeSinceLevelLoad;
		Press("escape");
		Assert.Equal(E_GameState.Game, Game.Instance.GameState);
		Press("joystick button 7");
		Assert.Equal(E_GameState.IngameMenu, Game.Instance.GameState);
		Assert.True(GuiHUD.Instance.IsHidden);
	}

	static Touch Pad(float x, float y, TouchPhase phase = TouchPhase.Moved)
	{
		Touch t = new Touch();
		t.position = new Vector2(x, y);
		t.phase = phase;
		return t;
	}

	void Xperia()
	{
		System.Environment.SetEnvironmentVariable("UNITY_DEVICE_MODEL", "R800i");
		AndroidInput.secondaryTouchEnabled = true;
	}

	[Fact]
	public void XperiaSticksHaveTheirDeadZonesAndTurnTheWayPushed()
	{
		Xperia();
		// left: 30 px, right: 10 px
		AndroidInput.SetSecondaryTouches(Pad(205, 180), Pad(794, 180));
		Engine.Frame();
		Assert.Equal(Vector3.zero, m_Owner.Position);
		Assert.Equal(0f, Yaw, 2);
		// full left stick up (the pad's y grows down); right half deflected, eased, at 2 x sensitivity
		AndroidInput.SetSecondaryTouches(Pad(180, 80), Pad(836, 180));
		Engine.Frame();
		Assert.Equal(4f / 30f, m_Owner.Position.z, 3);
		Assert.Equal(0.5f, Yaw, 2);
		// the right pad pushed up looks up: the shot aims above the horizon
		AndroidInput.SetSecondaryTouches(Pad(786, 80));
		Engine.Frame();
		Press("RightShift");
		Assert.True(((AgentActionAttack)m_Owner.LastAction).AttackDir.y > 0);
	}

	[Fact]
	public void SwipePadAveragesTheLastDeltas()
	{
		Xperia();
		PlayerPreferences.SetInt("OptionsXperiaViewPad", (int)GuiOptions.E_XperiPad.Slide);
		float[] xs = { 800, 840, 840, 880 };
		// the first delta is cut to a quarter; a still finger turns nothing but fills the filter
		float[] yaws = { 0, 1.125f, 1.125f, 3f };
		for (int i = 0; i < xs.Length; i++)
		{
			AndroidInput.SetSecondaryTouches(Pad(xs[i], 180, i == 0 ? TouchPhase.Began : TouchPhase.Moved));
			Engine.Frame();
			Assert.Equal(yaws[i], Yaw, 2);
		}
	}
}
