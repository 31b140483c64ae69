/*
 * Drives the main menu through simulated taps, keys and elapsed time. It checks which pivots,
 * layouts and buttons are visible, focused or disabled, which level loads, and what the engine
 * logs. Before each test the constructor calls Achievements.Done, resets the engine onto a new
 * temporary directory, resets the game services, reloads preferences and disconnects the gamepad,
 * so static state from other tests does not carry over. The lookup helpers go by object name:
 * Button throws if the pivot has no such button, and Focused counts a button only when it is both
 * focused and visible.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The main menu as the example builds and drives it (jobs 1 to 6).
public class MenuTests
{
	public MenuTests()
	{
		Achievements.Done();
		string dir = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid());
		Directory.CreateDirectory(dir);
		Engine.Reset(dir);
		PlayGameServices.Reset();
		// Preferences are reloaded after the reset so they are read from this test's empty
		// directory.
		PlayerPreferences.ReloadPlayerPrefs();
		MogaGamepad.Disconnect();
	}

	static GUIBase_Pivot Pivot(string name)
	{
		return MFGuiManager.Instance.GetPivot(name);
	}

	static GUIBase_Layout Layout(string pivot, string layout)
	{
		return GuiBaseUtils.GetLayout(layout, Pivot(pivot));
	}

	static GUIBase_Button Button(string pivot, string name)
	{
		return Pivot(pivot).GetComponentsInChildren<GUIBase_Button>().First(b => b.name == name);
	}

	static bool Focused(string name)
	{
		// Every button in the scene is searched, so a name shared by several screens, such as
		// Back_Button, matches on whichever screen is showing.
		return UnityEngine.Object.FindObjectsOfType<GUIBase_Button>().Any(b => b.name == name && b.IsFocused && b.Widget.IsVisible());
	}

	[Fact]
	public void TouchMovesBetweenScreensAndStartsTheChosenCampaign()
	{
		MenuScene.Start();
		// Right after start the screen is still fading, and half a second later the fade is over.
		Assert.True(Pivot("Main").IsVisible() && MFGuiManager.Instance.FadeState != MFGuiManager.Fade.NONE);
		foreach (string[] screen in new[] { new[] { "About_Button", "MainAbout" }, new[] { "More_Button", "MainMore" }, new[] { "Help_Button", "MainHelp" } })
		{
			MenuScene.Tap(screen[0]);
			Assert.True(Pivot(screen[1]).IsVisible() && !Pivot("Main").IsVisible());
			MenuScene.Tap("Back_Button");
			Assert.True(Pivot("Main").IsVisible() && !Pivot(screen[1]).IsVisible());
		}
		Engine.RunFor(0.5f);
		Assert.Equal(MFGuiManager.Fade.NONE, MFGuiManager.Instance.FadeState);

		MenuScene.Tap("Play_Button");
		MenuScene.Tap("Game02_Button");
		Assert.True(Pivot("MainPlay").IsVisible());
		// A fresh directory holds no save, so there is nothing to resume.
		Assert.False(Button("MainPlay", "Res_Button").Widget.IsVisible());
		MenuScene.Tap("New_Button");
		MenuScene.Tap("Hard_Button");
		Assert.True(Pivot("Loading").IsVisible() && !Pivot("AlwaysVisible").IsVisible());
		AudioSource music = GuiMainMenu.Instance.m_MenuMusic;
		Engine.RunFor(0.5f);
		// Half a second into loading, the music volume is expected to be partway through a ramp.
		Assert.InRange(music.volume, 0.3f, 0.7f);
		Engine.RunFor(0.6f);

		Assert.Equal("level_dlc_01", Application.loadedLevelName);
		Assert.Contains("Game: level_dlc_01, Hard", Engine.Log);
		// A new game from Game02 makes slot 1 resumable and leaves slot 0 alone.
		Assert.True(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 1));
		Assert.False(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 0));
	}

	[Fact]
	public void NewGameOverASaveAsksYesOrNoAndResumeLoadsTheSave()
	{
		DictionaryFile save = new DictionaryFile();
		save.SetInt("Level", 4);
		save.SetInt("Difficulty", (int)E_GameDifficulty.Easy);
		// File 0 is the save that Game01 resumes, and its Level 4 is resumed below as level_05.
		save.Save(AllGameKeys.GetFileNames()[0]);
		MenuScene.Start();
		// the more-apps offer's redraw would drop an open question (leaving the play buttons disabled), so it comes first
		Engine.RunFor(1f);
		MenuScene.Tap("Play_Button");
		MenuScene.Tap("Game01_Button");
		GUIBase_Button resume = Button("MainPlay", "Res_Button");
		GUIBase_Layout confirm = Layout("MainPlay", "00Confirm_Layout");
		Assert.True(resume.Widget.IsVisible() && !confirm.IsVisible());

		MenuScene.Tap("New_Button");
		// While the question is open, the resume, new and level buttons are all disabled.
		Assert.True(confirm.IsVisible() && resume.IsDisabled() && Button("MainPlay", "New_Button").IsDisabled() && Button("MainPlay", "Lev_Button").IsDisabled());
		// back is hidden while the question is up, so it takes no touch
		MenuScene.Tap("Back_Button");
		Assert.True(confirm.IsVisible() && Pivot("MainPlay").IsVisible());
		MenuScene.Tap("No_Button");
		Assert.True(!confirm.IsVisible() && !resume.IsDisabled() && Button("MainPlay", "Back_Button").Widget.IsVisible());

		MenuScene.Tap("New_Button");
		// Yes goes on to the difficulty screen. Backing out from there keeps the save, which
		// Resume then loads.
		MenuScene.Tap("Yes_Button");
		Assert.True(Pivot("MainPlayDif").IsVisible());
		MenuScene.Tap("Back_Button");
		MenuScene.Tap("Res_Button");
		Engine.RunFor(1.1f);
		Assert.Equal("level_05", Application.loadedLevelName);
		Assert.Contains("Game: level_05, Easy", Engine.Log);
	}

	[Fact]
	public void LevelsAndBonusesFollowUnlockedMissionsAndFoundCollectibles()
	{
		// With three unlocked missions, Lev03 is enabled and Lev04 is not. Collectible 2 alone
		// enables bonus02 but not bonus01.
		PlayerPrefs.SetInt("MissionsUnlocked0", 3);
		PlayerPrefs.SetInt("Collectible2", 1);
		MenuScene.Start();
		MenuScene.Tap("Play_Button");
		MenuScene.Tap("Game01_Button");
		MenuScene.Tap("Lev_Button");
		Assert.False(Button("MainPlayLev", "Lev03_Button").IsDisabled());
		Assert.True(Button("MainPlayLev", "Lev04_Button").IsDisabled());
		Assert.True(Button("MainPlayLevGame02", "Lev11_dlc_Button").IsDisabled());
		// Tapping a disabled level does nothing, and the level list stays up.
		MenuScene.Tap("Lev04_Button");
		Assert.True(Pivot("MainPlayLev").IsVisible());

		// a chapter leaves the save game alone
		MenuScene.Tap("Lev03_Button");
		MenuScene.Tap("Norm_Button");
		Engine.RunFor(1.1f);
		Assert.Equal("level_03", Application.loadedLevelName);
		Assert.Contains("Game: level_03, Normal", Engine.Log);
		Assert.False(Game.Instance.IsResumePossible(E_GameType.SinglePlayer, 0));

		Application.LoadLevel(0);
		// Loading level 0 returns to the menu, and these frames let it start again without
		// MenuScene.Start.
		Engine.RunFrames(3);
		MenuScene.Tap("More_Button");
		Assert.True(Button("MainMore", "bonus01_Button").IsDisabled() && !Button("MainMore", "bonus02_Button").IsDisabled());
		MenuScene.Tap("bonus02_Button");
		GUIBase_Layout page = Layout("MainMoreButtons", "02Bonus_Layout");
		Assert.True(page.IsVisible() && !Pivot("MainMore").IsVisible());
		MenuScene.Tap("Back_Button");
		Assert.True(!page.IsVisible() && Pivot("MainMore").IsVisible());
	}

	[Fact]
	public void GamepadMovesTheFocusByTheMenuIndicesAndPressesButtons()
	{
		Input.SetJoystickNames("Gamepad");
		MenuScene.Start();
		// With a joystick name set, the menu opens with gamepad focus on Play.
		Assert.True(Focused("Play_Button"));
		// play and buy do not join sideways; up from the button row goes to buy, then to login
		MenuScene.Key("left");
		Assert.True(Focused("Play_Button"));
		MenuScene.Key("right");
		Assert.True(Focused("Help_Button") && !Focused("Play_Button"));
		MenuScene.Key("up");
		Assert.True(Focused("BuyFull_Button"));
		MenuScene.Key("up");
		Assert.True(Focused("GoogleLogin_Button"));
		MenuScene.Key("down");
		MenuScene.Key("down");
		Assert.True(Focused("Play_Button"));

		// Button 0 presses the focused button. Button 1 goes back, and focus returns to Play.
		MenuScene.Key("joystick button 0");
		Assert.True(Pivot("MainGame").IsVisible() && Focused("Game01_Button"));
		MenuScene.Key("joystick button 1");
		Assert.True(Pivot("Main").IsVisible() && Focused("Play_Button"));
	}

	[Fact]
	public void OptionsBuyFullMogaHelpAndExitReturnOrQuit()
	{
		MenuScene.Start();
		MenuScene.Tap("Opt_Button");
		Assert.True(Pivot("Options").IsVisible() && !Pivot("Main").IsVisible());
		MenuScene.Tap("Back_Button");
		Assert.True(Pivot("Main").IsVisible() && !Pivot("Options").IsVisible());

		MenuScene.Tap("BuyFull_Button");
		// No frame runs here, so the purchase has to finish within the tap itself.
		Assert.Contains(Engine.Log, l => l.StartsWith("Buy full: finished"));
		Assert.True(Pivot("Main").IsVisible() && Pivot("AlwaysVisible").IsVisible());

		// With the gamepad connected this way, Help opens its own help layout, showing the MogaPro
		// widget and hiding MogaPocket.
		MogaGamepad.Connect(true);
		MenuScene.Tap("Help_Button");
		GUIBase_Layout moga = Layout("MogaHelp_Pivot", "MogaHelp_Layout");
		Assert.True(moga.IsVisible() && !Pivot("MainHelp").IsVisible());
		Assert.True(moga.GetWidget("MogaPro", true).IsVisible() && !moga.GetWidget("MogaPocket", true).IsVisible());
		MenuScene.Tap("Back_Button");
		Assert.True(Pivot("Main").IsVisible());

		MenuScene.Tap("Exit_Button");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LoginReloadsSignedInAndEscapeClosesMoreGamesBeforeQuitting()
	{
		MenuScene.Start();
		Assert.True(Button("Main", "GoogleLogin_Button").Widget.IsVisible());
		MenuScene.Tap("GoogleLogin_Button");
		// The login is persisted in the raw prefs, and it swaps the login button for the
		// achievements button.
		Assert.Equal(1, PlayerPrefs.GetInt("SocialLoginEnabled", 0));
		Assert.True(Achievements.IsUserLogged());
		Assert.False(Button("Main", "GoogleLogin_Button").Widget.IsVisible());
		Assert.True(Button("Main", "SocialAchiev_Button").Widget.IsVisible());

		MenuScene.Tap("SocialAchiev_Button");
		Assert.DoesNotContain("Achievements:", Engine.Log);
		// The achievements view opens after a short delay of at most 0.15 s.
		Engine.RunFor(0.15f);
		Assert.Contains("Achievements:", Engine.Log);

		Engine.RunFor(1f);
		Assert.True(Layout("Main", "02MoreGames_Layout").IsVisible());
		MenuScene.Tap("MoreGames_Button");
		Assert.True(CBWrapper.IsImpressionVisible);
		// The first escape only closes the more-games impression, and the second one requests
		// quitting.
		MenuScene.Key("escape");
		Assert.True(!CBWrapper.IsImpressionVisible && !Engine.QuitRequested);
		MenuScene.Key("escape");
		Assert.True(Engine.QuitRequested);
		// Resetting onto the same data path keeps the login flag, just as a restart would.
		Engine.Reset(Application.persistentDataPath);
		Assert.Equal(1, PlayerPrefs.GetInt("SocialLoginEnabled", 0));
	}
}
