/*
 * Declares shared enums for event types, cover sides, achievements, services, weapons, directions,
 * game type, difficulty and game state, plus an empty Types class.
 */
using UnityEngine;

class Types
{
}

public enum E_EventTypes
{
	CoverCompromised,
	EnemyFire,
}

public enum E_CoverDirection
{
	Left,
	Right,
	Middle,
}

// Achievement ids, in Achievements_Google.GetPlatformID's order (Achievements.NUM_ACHS of them)
public enum E_AchievementID
{
	/// <summary>
	/// Members take implicit values from 0 in declared order, so inserting or reordering any shifts
	/// the values of all later ones.
	/// </summary>
	SG01_01,
	SG01_02,
	SG01_03,
	SG01_04,
	SG01_05,
	SG01_06,
	SG01_07,
	SG01_08,
	SG01_09,
	SG01_Easy,
	SG01_Medium,
	SG01_Hard,
	SG01_Collectibles,
	SG01_11,
	SG01_12,
	SG01_13,
	SG01_DLC,
}

public enum E_ServiceType
{
	GOOGLE_PLAY,
	NO_SERVICE,
}

// Weapons in the order the gamepad cycles through them
public enum E_WeaponType
{
	SMG,
	Shotgun,
	GrenadeLauncher,
	RocketLauncher,
	PlasmaRifle,
}

public enum E_Direction
{
	Forward,
	Backward,
	Right,
	Left,
}

/// <summary>
/// No members, so the only value is the default 0, which has no name.
/// </summary>
public enum E_RotationType
{
}

public enum E_CriticalHitType
{
}

public enum E_GameType
{
	SinglePlayer,
}

public enum E_GameDifficulty
{
	Easy,
	Normal,
	Hard,
}

public enum E_GameState
{
	Game,
	IngameMenu,
}
