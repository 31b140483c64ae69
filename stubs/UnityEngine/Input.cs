// Stand-in for the Unity engine's Input, AndroidInput, Touch and KeyCode (not the engine's code): the host feeds
// keys, buttons, axes and touches (PressKey, SetAxis, AddTouch, SetSecondaryTouches...), which the code
// reads by Unity's key names ("escape", "joystick button 0") or by KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32, Plus = 43, Minus = 45,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}

	public static class Input
	{
		static HashSet<string> s_Held = new HashSet<string>();
		static HashSet<string> s_Down = new HashSet<string>();
		static HashSet<string> s_Up = new HashSet<string>();
		static HashSet<string> s_ReleaseNext = new HashSet<string>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static List<Touch> s_Touches = new List<Touch>();
		static string[] s_JoystickNames = new string[0];


		// Unity's name of a key: "escape", "a", "1", "left shift", "joystick button 0", "mouse 0"...
		static string KeyName(KeyCode key)
		{
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
				return ((int)(key - KeyCode.Alpha0)).ToString();
			if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19)
				return "joystick button " + (int)(key - KeyCode.JoystickButton0);
			if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2)
				return "mouse " + (int)(key - KeyCode.Mouse0);
			switch (key)
			{
			case KeyCode.Plus: return "+";
			case KeyCode.Minus: return "-";
			case KeyCode.UpArrow: return "up";
			case KeyCode.DownArrow: return "down";
			case KeyCode.RightArrow: return "right";
			case KeyCode.LeftArrow: return "left";
			}
			string s = key.ToString();
			foreach (string side in new string[] { "Left", "Right" })
				if (s.StartsWith(side) && s.Length > side.Length)
					return side.ToLowerInvariant() + " " + s.Substring(side.Length).ToLowerInvariant().Replace("control", "ctrl");
			return s.ToLowerInvariant();
		}

		// a KeyCode name ("Escape", "JoystickButton0") or a key/button name ("escape", "joystick button 0", "Fire1")
		static string Name(string nameOrKeyCode)
		{
			KeyCode key;
			if (nameOrKeyCode.Length > 0 && char.IsUpper(nameOrKeyCode[0]) && Enum.TryParse(nameOrKeyCode, out key) && Enum.IsDefined(typeof(KeyCode), key))
				return KeyName(key);
			return nameOrKeyCode;
		}

		#region host side

		// down this frame, released the frame after
		public static void PressKey(string nameOrKeyCode)
		{
			string n = Name(nameOrKeyCode);
			if (s_Held.Add(n))
				s_Down.Add(n);
			s_ReleaseNext.Add(n);
		}

		public static void SetAxis(string axis, float value) { s_Axes[axis] = value; }
		public static void AddTouch(Touch t) { s_Touches.Add(t); }
		public static void SetJoystickNames(params string[] names) { s_JoystickNames = names; }

		internal static void Reset()
		{
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			s_ReleaseNext.Clear();
			s_Axes.Clear();
			s_Touches.Clear();
			s_JoystickNames = new string[0];
			AndroidInput.Reset();
		}

		// end of a frame: downs and ups last one frame, pressed keys are released, touches are used up
		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (string n in s_ReleaseNext)
				if (s_Held.Remove(n))
					s_Up.Add(n);
			s_ReleaseNext.Clear();
			s_Touches.Clear();
			AndroidInput.s_Touches = new Touch[0];
		}

		#endregion

		/// <summary>
		/// A key name that is not known reads false here, whereas Unity throws an ArgumentException
		/// for a name it does not recognise.
		/// </summary>
		public static bool GetKeyDown(string name) { return s_Down.Contains(name); }
		public static bool GetKeyUp(string name) { return s_Up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(KeyName(key)); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(KeyName(key)); }
		/// <summary>
		/// An axis that was never set reads 0 here, where Unity throws an ArgumentException for an
		/// axis not set up in the Input Manager. A set value also comes back unchanged, without the
		/// smoothing Unity applies to key-driven axes.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		/// <summary>
		/// The result is therefore always the same as GetAxis here, whereas in Unity only the raw
		/// value skips smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static string[] GetJoystickNames() { return (string[])s_JoystickNames.Clone(); }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
	}

	// the Xperia Play's secondary touch pad
	public static class AndroidInput
	{
		internal static Touch[] s_Touches = new Touch[0];

		public static bool secondaryTouchEnabled;
		public static int secondaryTouchWidth = 966;

		// for the next frame
		public static void SetSecondaryTouches(params Touch[] touches) { s_Touches = touches; }

		internal static void Reset()
		{
			s_Touches = new Touch[0];
			secondaryTouchEnabled = false;
			secondaryTouchWidth = 966;
		}

		public static int touchCountSecondary { get { return s_Touches.Length; } }
		public static Touch GetSecondaryTouch(int index) { return s_Touches[index]; }
	}
}
