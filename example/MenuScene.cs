using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine player's part for the main menu: the build's levels, the menu scene as the engine loads it
/// (pivots > layouts > widgets, named as GuiMainMenu looks them up, and the objects of the menu's scripts),
/// taps on widgets and a printout of what is shown.
/// </summary>
public static class MenuScene
{
	static int ms_WidgetCount;

	/// <summary>
	/// Sets the build's levels (0 the menu, then the base campaign's ten, the downloadable one's four and the
	/// showcase) and loads the menu; a level load prints which level, and the menu level builds the menu again.
	/// </summary>
	public static void Start()
	{
		Engine.Levels = new List<string> { "main_menu" };
		for (int i = 1; i <= 10; i++)
			Engine.Levels.Add("level_" + i.ToString("00"));
		for (int i = 1; i <= 4; i++)
			Engine.Levels.Add("level_dlc_" + i.ToString("00"));
		Engine.Levels.Add("level_showcase");
		Engine.LevelLoaded = delegate(string level)
		{
			Debug.Log("Level loaded: " + level);
			if (level == Engine.Levels[0])
				Build();
		};
		Application.LoadLevel(0);
		Engine.RunFrames(3);
	}

	public static void Build()
	{
		ms_WidgetCount = 0;
		Pivot("Main", Layout("01Buttons_Layout", "BuyFull_Button", "Play_Button", "Help_Button", "Opt_Button", "More_Button", "About_Button", "Exit_Button", "Showcase_Button"),
			Layout("02MoreGames_Layout", "MoreGames_Button"), Layout("03Social_Layout", "GoogleLogin_Button", "SocialAchiev_Button"));
		GUIBase_Widget credits = Pivot("MainAbout", Layout("01Buttons_Layout", "Back_Button", "Credits_Sprite")).transform.Find("01Buttons_Layout/Credits_Sprite").GetComponent<GUIBase_Widget>();
		credits.m_Material = new Material("Credits");
		string[] bonuses = new string[21];
		GameObject[] bonusPages = new GameObject[20];
		for (int i = 0; i < 20; i++)
		{
			bonuses[i] = "bonus" + (i + 1).ToString("00") + "_Button";
			bonusPages[i] = Layout((i + 1).ToString("00") + "Bonus_Layout", "Back_Button");
		}
		bonuses[20] = "Back_Button";
		Pivot("MainMore", Layout("01Buttons_Layout", bonuses));
		Pivot("MainMoreButtons", bonusPages);
		Pivot("MainHelp", Layout("01Buttons_Layout", "Back_Button"));
		// the help screens of a Shield and of a Fire TV (UNITY_DEVICE_MODEL)
		Pivot("ShieldHelp_Pivot", Layout("ShieldHelp_Layout", "Back_Button"));
		Pivot("MainHelpAmazonFireController", Layout("01Buttons_Layout", "Back_Button"));
		GameObject moga = Layout("MogaHelp_Layout", "Back_Button", "MogaPro", "MogaPocket");
		moga.transform.Find("MogaPro").GetComponent<GUIBase_Widget>().m_VisibleOnLayoutShow = false;
		moga.transform.Find("MogaPocket").GetComponent<GUIBase_Widget>().m_VisibleOnLayoutShow = false;
		Pivot("MogaHelp_Pivot", moga);
		Pivot("MainPlay", Layout("01Buttons_Layout", "Res_Button", "New_Button", "Lev_Button", "Back_Button"), Layout("00Confirm_Layout", "Yes_Button", "No_Button"));
		Pivot("MainGame", Layout("01Buttons_Layout", "Game01_Button", "Game02_Button", "Back_Button"));
		Pivot("MainPlayDif", Layout("01Buttons_Layout", "Easy_Button", "Norm_Button", "Hard_Button", "Back_Button"));
		string[] levels = new string[11];
		for (int i = 0; i < 10; i++)
			levels[i] = "Lev" + (i + 1).ToString("00") + "_Button";
		levels[10] = "Back_Button";
		Pivot("MainPlayLev", Layout("01Buttons_Layout", levels));
		Pivot("MainPlayLevGame02", Layout("01Buttons_Layout", "Lev11_dlc_Button", "Lev12_dlc_Button", "Lev13_dlc_Button", "Lev14_dlc_Button", "Back_Button"));
		Pivot("Loading", Layout("Loading_Layout", "Loading_Label"));
		Pivot("AlwaysVisible", Layout("AlwaysVisible_Layout"));
		Pivot("Options", Layout("Options_Layout", "Back_Button"));

		new GameObject("Game", typeof(Game));
		// The gamepad's menu buttons: A/cross ok, B/circle back, the d-pad as the arrow keys
		custom_inputs inputs = new GameObject("custom_inputs", typeof(custom_inputs)).GetComponent<custom_inputs>();
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuOk] = "joystick button 0";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuBack] = "joystick button 1";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuLeft] = "left";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuRight] = "right";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuUp] = "up";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuDown] = "down";
		new GameObject("MFGuiManager", typeof(MFGuiManager));
		new GameObject("GuiOptionsMenu", typeof(GuiOptionsMenu));
		new GameObject("GuiBuyPromo", typeof(GuiBuyPromo));
		GameObject menu = new GameObject("GuiMainMenu", typeof(AudioSource), typeof(GuiMainMenu));
		menu.GetComponent<GuiMainMenu>().m_MenuMusic = menu.GetComponent<AudioSource>();
	}

	static GameObject Pivot(string name, params GameObject[] layouts)
	{
		GameObject go = new GameObject(name, typeof(GUIBase_Pivot));
		foreach (GameObject layout in layouts)
			layout.transform.parent = go.transform;
		return go;
	}

	// Each widget gets a screen rect of its own, so visible widgets never overlap.
	static GameObject Layout(string name, params string[] widgets)
	{
		GameObject go = new GameObject(name, typeof(GUIBase_Layout));
		foreach (string w in widgets)
		{
			bool button = w.EndsWith("_Button");
			GameObject widget = button ? new GameObject(w, typeof(GUIBase_Widget), typeof(GUIBase_Button)) : new GameObject(w, typeof(GUIBase_Widget));
			widget.transform.parent = go.transform;
			widget.transform.position = new Vector3(60 + (ms_WidgetCount % 16) * 120, 40 + (ms_WidgetCount / 16) * 60, 0);
			ms_WidgetCount++;
		}
		return go;
	}

	/// <summary>
	/// A finger taps the widget of that name (the visible one, if several have it): touch begin, then touch end a
	/// frame later, then frames for the menu to follow. False when no widget has the name.
	/// </summary>
	public static bool Tap(string name)
	{
		GUIBase_Widget target = null;
		foreach (GUIBase_Widget widget in UnityEngine.Object.FindObjectsOfType<GUIBase_Widget>())
		{
			if (widget.name == name && (!target || widget.IsVisible()))
				target = widget;
		}
		if (!target)
			return false;
		Vector3 pos = target.transform.position;
		Input.AddTouch(new Touch { fingerId = 0, position = new Vector2(pos.x, pos.y), phase = TouchPhase.Began });
		Engine.Frame();
		Input.AddTouch(new Touch { fingerId = 0, position = new Vector2(pos.x, pos.y), phase = TouchPhase.Ended });
		Engine.Frame();
		Engine.RunFrames(3);
		return true;
	}

	/// <summary>
	/// A key or gamepad button (Unity's name) down for one frame, then frames for the menu to follow.
	/// </summary>
	public static void Key(string name)
	{
		Input.PressKey(name);
		Engine.RunFrames(4);
	}

	/// <summary>
	/// What is shown: each visible pivot with its visible layouts and their visible widgets (disabled buttons
	/// marked), layouts shown on their own under a hidden pivot, the level and the focused button.
	/// </summary>
	public static string Shown()
	{
		StringBuilder sb = new StringBuilder();
		string focus = "-";
		foreach (GUIBase_Pivot pivot in UnityEngine.Object.FindObjectsOfType<GUIBase_Pivot>())
		{
			foreach (GUIBase_Layout layout in pivot.GetComponentsInChildren<GUIBase_Layout>())
			{
				if (!layout.IsVisible())
					continue;
				sb.Append(pivot.IsVisible() ? "" : "(hidden pivot) ").Append(pivot.name).Append('/').Append(layout.name).Append(':');
				foreach (GUIBase_Widget widget in layout.GetComponentsInChildren<GUIBase_Widget>())
				{
					if (!widget.IsVisible())
						continue;
					GUIBase_Button button = widget.GetComponent<GUIBase_Button>();
					sb.Append(' ').Append(widget.name).Append(button && button.IsDisabled() ? "(disabled)" : "");
					if (button && button.IsFocused)
						focus = layout.name + "/" + widget.name;
				}
				sb.AppendLine();
			}
		}
		return sb.Append("level: ").Append(Application.loadedLevelName).Append(", focus: ").Append(focus).ToString();
	}
}
