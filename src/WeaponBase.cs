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

	// what one shot does to the hit zone it reaches
	public float Damage = 10;

	Projectile m_Projectile;

	public bool HasAnyAmmo { get { return Clip > 0 || Ammo > 0; } }

	void Awake()
	{
		m_Projectile = gameObject.AddComponent<Projectile>();
	}

	/// <summary>
	/// One shot from the clip along the ray: the first thing on its line that the shooter is not, if a hit zone, takes
	/// a projectile with the weapon's damage; false with an empty clip
	/// </summary>
	public bool Fire(Ray ray, GameObject shooter)
	{
		if (Clip == 0)
			return false;
		Clip--;
		GameObject hit = CollisionUtils.FirstCollisionOnRay(ray, Mathf.Infinity, shooter);
		HitZone zone = hit ? hit.GetComponent<HitZone>() : null;
		if (zone)
		{
			m_Projectile.Damage = Damage;
			zone.OnProjectileHit(m_Projectile);
		}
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
