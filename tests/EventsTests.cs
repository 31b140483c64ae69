/*
 * Tests game events and the components that react to them. Each test gets a fresh engine world in
 * its own temporary folder, holding a Mission and a GameZone. It changes event states through the
 * blackboard's GameEvents or through Mission.SendGameEvent, then checks the reactions while engine
 * time runs frame by frame or by seconds. Small helpers build the watched events, the timed sends
 * and the components under the zone. The game-end dialog tests share one scene that is built with
 * the dialog already open.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventsTests
{
	const GameEvents.E_State T = GameEvents.E_State.True, F = GameEvents.E_State.False;

	/// <summary>
	/// Parent of the components made by Under; it is made anew in each test.
	/// </summary>
	GameZone m_Zone;

	public EventsTests()
	{
		Engine.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "events-tests-" + System.Guid.NewGuid()));
		new GameObject("Mission", typeof(Mission));
		m_Zone = new GameObject("Zone", typeof(GameZone)).GetComponent<GameZone>();
	}

	static GameEvents Events { get { return GameBlackboard.Instance.GameEvents; } }

	static OnGameEvent On(string name, GameEvents.E_State state)
	{
		return new OnGameEvent { Name = name, State = state };
	}

	static GameEvent Send(string name, float delay)
	{
		// Every sent event is set to True; only the name and the delay vary.
		return new GameEvent { Name = name, State = T, Delay = delay };
	}

	// a component on a new object under the zone (the parent is set before its Awake)
	C Under<C>(string name) where C : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = m_Zone.transform;
		return go.AddComponent<C>();
	}

	[Fact]
	public void ActorsAnimateAndMoveWhenAllWatchedEventsHold()
	{
		GameObject actor = new GameObject("Door", typeof(Animation));
		Transform start = new GameObject("Start").transform, leave = new GameObject("Leave").transform;
		start.position = new Vector3(1, 0, 0);
		leave.position = new Vector3(5, 0, 0);
		PlayAnimationsOnEvent play = new GameObject("Play").AddComponent<PlayAnimationsOnEvent>();
		play.Actors.Add(new PlayAnimationsOnEvent.Actor(actor, new AnimationClip("open", 2), start, leave));
		play.OnGameEvents.Add(On("door", T));
		play.OnGameEvents.Add(On("power", T));
		Engine.Frame();

		// One of the two watched events alone starts nothing. The second makes both hold, so the
		// clip plays with the actor placed at Start.
		Mission.Instance.SendGameEvent("door", T, 0);
		Assert.False(actor.animation.isPlaying);
		Mission.Instance.SendGameEvent("power", T, 0);
		Assert.True(actor.animation.IsPlaying("open"));
		Assert.Equal(start.position, actor.transform.position);
		// The clip is 2 seconds long, so 2.1 seconds later the actor stands at Leave.
		Engine.RunFor(2.1f);
		Assert.Equal(leave.position, actor.transform.position);
	}

	[Fact]
	public void WatchedEventsMustAllHoldAndAnEmptyListPasses()
	{
		EventTarget target = new EventTarget();
		string log = "";
		target.OnActivate = delegate { log += "+"; };
		target.OnDeactivate = delegate { log += "-"; };
		// Called before any watch is added, so the empty list passes and logs the first +.
		target.EventHandler("any", T);
		target.OnGameEvents.Add(On("a", T));
		target.OnGameEvents.Add(On("b", F));
		target.Initialize();

		// b was never set: it holds its default, False
		Events.SetState("a", T);
		Events.SetState("b", T);
		// a state set again is no change
		Events.SetState("b", T);
		// After Reset, b turning False again would make both watches hold, yet nothing more is
		// logged.
		target.Reset();
		Events.SetState("b", F);
		// The log reads + for the empty list, + once a holds with b at its default, and - when b
		// turns True.
		Assert.Equal("++-", log);
	}

	[Fact]
	public void SentEventsWaitTheirDelayAndAreNotSentAgain()
	{
		SendEventOnEvents send = Under<SendEventOnEvents>("Send");
		send.OnGameEvents.Add(On("go", T));
		send.GameEvents.Add(Send("now", 0));
		send.GameEvents.Add(Send("later", 1));

		// the zone switched on as the level starts tests: only the event not in its state is sent
		Events.SetState("go", T);
		Events.SetState("later", T);
		Engine.RunFrames(2);
		Assert.Equal(T, Events.GetState("now"));
		// Cleared by hand, later must still be False after more than its 1-second delay, because
		// it was never sent.
		Events.SetState("later", F);
		Engine.RunFor(1.1f);
		Assert.Equal(F, Events.GetState("later"));

		// a watched change tests again
		Events.SetState("go", F);
		Events.SetState("now", F);
		Events.SetState("go", T);
		// A zero delay sends now within the SetState call itself.
		Assert.Equal(T, Events.GetState("now"));
		// later waits its 1 second: it is still False at 0.9 s and True by 1.1 s.
		Engine.RunFor(0.9f);
		Assert.Equal(F, Events.GetState("later"));
		Engine.RunFor(0.2f);
		Assert.Equal(T, Events.GetState("later"));
	}

	// the game with the gamepad's menu buttons, the HUD, the FinalDialog pivot > layout > the two buttons and the
	// dialog under the zone, watching "boss"
	GUIBase_Pivot GameEndDialog()
	{
		new GameObject("Game", typeof(Game));
		custom_inputs inputs = new GameObject("custom_inputs", typeof(custom_inputs)).GetComponent<custom_inputs>();
		// The gamepad's menu left, right and ok inputs are bound to the key names that
		// MenuScene.Key presses in the tests.
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuLeft] = "left";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuRight] = "right";
		inputs.Bindings[(int)PlayerControlsGamepad.E_Input.MenuOk] = "joystick button 0";
		new GameObject("MFGuiManager", typeof(MFGuiManager));
		new GameObject("HUD", typeof(GuiHUD));
		GameObject pivot = new GameObject("FinalDialog", typeof(GUIBase_Pivot));
		GameObject layout = new GameObject("FinalDialog_Layout", typeof(GUIBase_Layout));
		layout.transform.parent = pivot.transform;
		foreach (string name in new[] { "Button_EndingA", "Button_EndingB" })
		{
			GameObject button = new GameObject(name, typeof(GUIBase_Widget), typeof(GUIBase_Button));
			button.transform.parent = layout.transform;
			// Button A sits at x 100 and button B at x 300, on the same row.
			button.transform.position = new Vector3(name.EndsWith("A") ? 100 : 300, 100, 0);
		}
		GuiGameEnd end = Under<GuiGameEnd>("GameEnd");
		end.onEvents.OnGameEvents.Add(On("boss", T));
		end.setEventA.GameEvents.Add(Send("endingA", 0));
		end.setEventB.GameEvents.Add(Send("endingB", 0));
		// Two frames run before boss turns True, and the tests then expect the dialog to be open.
		Engine.RunFrames(2);
		Events.SetState("boss", T);
		return pivot.GetComponent<GUIBase_Pivot>();
	}

	[Fact]
	public void GameEndDialogPausesAndEndingATouchedResumes()
	{
		GUIBase_Pivot pivot = GameEndDialog();
		Assert.True(pivot.IsVisible());
		// The open dialog pauses the game (time scale 0) and hides the HUD.
		Assert.Equal(0, Time.timeScale);
		Assert.True(GuiHUD.Instance.IsHidden);

		// Suspend hides the open dialog, and Suspend(false) shows it again.
		GuiGameEnd.Suspend(true);
		Assert.False(pivot.IsVisible());
		GuiGameEnd.Suspend(false);
		Assert.True(pivot.IsVisible());

		// Choosing A resumes time, hides the dialog and sends only endingA, while endingB keeps
		// its default False.
		MenuScene.Tap("Button_EndingA");
		Assert.Equal(1, Time.timeScale);
		Assert.False(pivot.IsVisible());
		Assert.Equal(T, Events.GetState("endingA"));
		Assert.Equal(F, Events.GetState("endingB"));
		// closed, the dialog stays hidden
		GuiGameEnd.Suspend(false);
		Assert.False(pivot.IsVisible());
	}

	[Fact]
	public void GameEndDialogByGamepad()
	{
		GUIBase_Pivot pivot = GameEndDialog();
		GUIBase_Button a = GameObject.Find("Button_EndingA").GetComponent<GUIBase_Button>();

		// nothing focused yet: ok does nothing
		MenuScene.Key("joystick button 0");
		Assert.Equal(0, Time.timeScale);
		// Right focuses A, and left then moves focus off A. Ok then picks B, with the same resume
		// and hide as a tap.
		MenuScene.Key("right");
		Assert.True(a.IsFocused);
		MenuScene.Key("left");
		Assert.False(a.IsFocused);
		MenuScene.Key("joystick button 0");
		Assert.Equal(1, Time.timeScale);
		Assert.False(pivot.IsVisible());
		Assert.Equal(T, Events.GetState("endingB"));
		Assert.Equal(F, Events.GetState("endingA"));
	}

	[Fact]
	public void MissionFailShowsTheMessageAndStartsTheLevelAgain()
	{
		List<string> loaded = new List<string>();
		Engine.Levels = new List<string> { "level_01" };
		// Runs on each load of level_01, so the restart gets a fresh Mission, HUD, player and
		// MissionFail; the player is switched off.
		Engine.LevelLoaded = delegate(string level)
		{
			loaded.Add(level);
			new GameObject("Mission", typeof(Mission));
			new GameObject("HUD", typeof(GuiHUD));
			new GameObject("Player", typeof(AgentHuman), typeof(Player)).GetComponent<Player>().enabled = false;
			MissionFail fail = new GameObject("Fail").AddComponent<MissionFail>();
			fail.messageType = MissionFail.E_Messages.FailedSaveSara;
			fail.onEvents.OnGameEvents.Add(On("sara_dead", T));
		};
		Application.LoadLevel("level_01");
		Engine.Frame();
		GuiHUD hud = GuiHUD.Instance;

		// Sending the watched event shows the failure message at once.
		Mission.Instance.SendGameEvent("sara_dead", T, 0);
		Assert.Equal(GuiHUD.E_HudMessageType.FailedSaveSara, hud.m_Message);
		// The restart is expected between 2.9 and 3.1 seconds after the event: there is one load
		// at 2.9 s and a second by 3.1 s.
		Engine.RunFor(2.9f);
		Assert.Single(loaded);
		Engine.RunFor(0.2f);
		Assert.Equal(2, loaded.Count);
		// the level starts with its events unset
		Assert.Equal(F, Events.GetState("sara_dead"));
		// GuiHUD.Instance is read again after the restart and shows no message.
		Assert.Equal(GuiHUD.E_HudMessageType.NONE, GuiHUD.Instance.m_Message);
	}
}
