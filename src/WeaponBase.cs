using UnityEngine;

/// <summary>
/// A weapon the agent holds: its clip and the ammo left beside it
/// </summary>
public class WeaponBase : MonoBehaviour
{
	public E_WeaponType WeaponType;
	public int ClipSize = 30;
	public int Clip;
	public int Ammo;

	public bool HasAnyAmmo { get { return Clip > 0 || Ammo > 0; } }

	/// <summary>
	/// One shot from the clip; false with an empty clip
	/// </summary>
	public bool Fire()
	{
		if (Clip == 0)
			return false;
		Clip--;
		return true;
	}

	/// <summary>
	/// Fills the clip from the ammo; false when nothing moves
	/// </summary>
	public bool Reload()
	{
		int n = Mathf.Min(ClipSize - Clip, Ammo);
		if (n <= 0)
			return false;
		Clip += n;
		Ammo -= n;
		return true;
	}
}
