/// <summary>
/// Takes the hits that HitZone objects in its hierarchy pass on.
/// </summary>
public interface IHitZoneOwner
{
	void OnProjectileHit(Projectile inProjectile, HitZone inHitZone);
	void OnReceiveRangeDamage(float inDamage, HitZone inHitZone);
}
