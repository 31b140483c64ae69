/*
 * Holds a projectile's Damage; HitZone passes the projectile to its owner.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float Damage;
}
