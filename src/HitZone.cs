using UnityEngine;

/// <summary>
/// A part of an agent that can be hit; it hands the hits to the first owner up its hierarchy
/// </summary>
public class HitZone : MonoBehaviour
{
	public float DamageModifier = 1;

	IHitZoneOwner m_Owner;

	void Awake()
	{
		for (Transform t = transform; t != null && m_Owner == null; t = t.parent)
			foreach (MonoBehaviour c in t.GetComponents<MonoBehaviour>())
				if (c is IHitZoneOwner)
					m_Owner = (IHitZoneOwner)c;
	}

	public void OnProjectileHit(Projectile projectile)
	{
		m_Owner.OnProjectileHit(projectile, this);
	}

	public void OnReceiveRangeDamage(float damage)
	{
		m_Owner.OnReceiveRangeDamage(damage, this);
	}
}
