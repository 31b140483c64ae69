using UnityEngine;

/// <summary>
/// The agent's weapons: the WeaponBase objects under it, and the one in hand
/// </summary>
public class ComponentWeapons : MonoBehaviour
{
	public E_WeaponType CurrentWeapon;

	/// <summary>
	/// The held weapon of that type, null when the agent has none
	/// </summary>
	public WeaponBase GetWeapon(E_WeaponType type)
	{
		foreach (WeaponBase w in GetComponentsInChildren<WeaponBase>())
			if (w.WeaponType == type)
				return w;
		return null;
	}
}
