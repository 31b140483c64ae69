using System;
using UnityEngine;

/// <summary>
/// Starts the main menu and reads commands from standard input, one a line:
///   tap NAME          a finger taps that widget (a hidden or disabled one takes no touch)
///   key NAME          a key or gamepad button, by Unity's name, down for one frame: "escape" (the device's back key);
///                     the gamepad's menu buttons are "joystick button 0" (ok), "joystick button 1" (back) and
///                     "left", "right", "up", "down" (its d-pad)
///   wait SECONDS      frames run for that long
///   gamepad on|off    a gamepad is connected or not
///   moga pro|pocket|off   a Moga pad (Pro or Pocket) is connected or not
///   pref KEY VALUE    a saved value set (MissionsUnlocked0 3, Collectible1 1...); the menu reads it when it loads
///   menu              the menu level loaded again (as the game does when a level is left)
/// After each command it prints what is shown; the log is printed as it comes. The end of input quits, as Exit does.
/// </summary>
static class Program
{
	static void Main()
	{
		Engine.Reset();
		MenuScene.Start();
		Console.WriteLine(MenuScene.Shown());
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] cmd = line.Trim().Split(new char[] { ' ' }, 2);
			if (cmd[0] == "")
				continue;
			Console.WriteLine("> " + line.Trim());
			if (Run(cmd[0], cmd.Length > 1 ? cmd[1].Trim() : ""))
				Console.WriteLine(MenuScene.Shown());
			else
				Console.WriteLine("commands: tap NAME, key NAME, wait SECONDS, gamepad on|off, moga pro|pocket|off, pref KEY VALUE, menu");
		}
		Application.Quit();
		Console.WriteLine("Application quit");
	}

	static bool Run(string cmd, string arg)
	{
		float seconds;
		string[] kv = arg.Split(' ');
		int value;
		switch (cmd)
		{
		case "tap":
			if (!MenuScene.Tap(arg))
				Console.WriteLine("no widget " + arg);
			return true;
		case "key":
			if (arg == "")
				return false;
			MenuScene.Key(arg);
			return true;
		case "wait":
			if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
				return false;
			Engine.RunFor(seconds);
			return true;
		case "gamepad":
			Input.SetJoystickNames(arg == "on" ? new string[] { "Gamepad" } : new string[0]);
			Engine.RunFrames(3);
			return arg == "on" || arg == "off";
		case "moga":
			if (arg == "off")
				MogaGamepad.Disconnect();
			else if (arg == "pro" || arg == "pocket")
				MogaGamepad.Connect(arg == "pro");
			else
				return false;
			return true;
		case "pref":
			if (kv.Length != 2 || !int.TryParse(kv[1], out value))
				return false;
			PlayerPrefs.SetInt(kv[0], value);
			PlayerPrefs.Save();
			return true;
		case "menu":
			Application.LoadLevel(0);
			Engine.RunFrames(3);
			return true;
		}
		return false;
	}
}
