/*
 * Finds the nearest non-trigger object struck by a ray, skipping one given object, by collecting
 * every hit up to a distance and sorting them by distance.
 */
using UnityEngine;
using System;

public class CollisionUtils
{
	public CollisionUtils()
	{
	}
	public static int CompareHits(RaycastHit x, RaycastHit y)
	{
		return x.distance.CompareTo(y.distance);
	}

	public static int CompareHitsReversed(RaycastHit x, RaycastHit y)
	{
		return y.distance.CompareTo(x.distance);
	}

	public static GameObject FirstCollisionOnRay(Ray ray,float distance,GameObject ignoreGO)
	{
		RaycastHit[] hits = Physics.RaycastAll(ray, distance);
		if(hits.Length>1)
		{
			// Sorting nearest first lets the loop return the closest qualifying hit; with zero or
			// one hit there is nothing to sort.
			Array.Sort(hits,CompareHits);
		}
		foreach (var hit in hits)
		{
			var hitGO = hit.transform.gameObject;
			if (hitGO == ignoreGO)
			{
				continue;
			}
			if (hit.collider.isTrigger)
			{
				continue;
			}
			return hitGO;
		}
		// Reached when nothing was hit or every hit was the ignored object or a trigger collider.
		return null;
	}

}
