using UnityEngine;

/// <summary>
/// Deals its damage, falling off to zero at damageRadius, to the hit zones around it in the first frame it is active, then goes inactive
/// </summary>
public class Explosion : MonoBehaviour
{
	public float damage;
	public float damageRadius;

	void Update()
	{
		foreach (HitZone zone in FindObjectsOfType(typeof(HitZone)))
		{
			float dist = Vector3.Distance(transform.position, zone.transform.position);
			if (dist < damageRadius)
				zone.OnReceiveRangeDamage(damage * (1 - dist / damageRadius));
		}
		//done: the cache may hand it out again
		gameObject.SetActive(false);
	}
}
