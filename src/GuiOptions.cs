/// <summary>
/// The player's options, kept under the Options keys of AllGameKeys.
/// </summary>
public static class GuiOptions
{
	public enum E_XperiPad
	{
		Stick,
		Slide
	}

	public static float sensitivity
	{
		get { return PlayerPreferences.GetFloat("OptionsSensitivity", 0.5f); }
	}

	public static float musicVolume
	{
		get { return PlayerPreferences.GetFloat("OptionsMusicVolume", 1.0f); }
	}

	// The polarized view stick is control scheme 1.
	public static bool PolarizedJoystick
	{
		get { return PlayerPreferences.GetInt("OptionsControlScheme", 0) == 1; }
	}

	public static E_XperiPad m_XperiaPad
	{
		get { return (E_XperiPad)PlayerPreferences.GetInt("OptionsXperiaViewPad", 0); }
	}
}
