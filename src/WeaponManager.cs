using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the ammo clips that agents drop, one pool per weapon
/// </summary>
public class WeaponManager : MonoBehaviour
{
	public static WeaponManager Instance;

	//one clip prefab per weapon
	public AmmoBox[] ClipPrefabs = new AmmoBox[0];

	List<AmmoBox> m_Pool = new List<AmmoBox>();

	void Awake()
	{
		Instance = this;
	}

	public AmmoBox GetAmmo(E_WeaponType weapon)
	{
		for (int i = 0; i < m_Pool.Count; ++i)
		{
			if (m_Pool[i].WeaponType == weapon)
			{
				AmmoBox clip = m_Pool[i];
				m_Pool.RemoveAt(i);
				return clip;
			}
		}
		foreach (AmmoBox prefab in ClipPrefabs)
		{
			if (prefab.WeaponType == weapon)
				return (AmmoBox)Instantiate(prefab);
		}
		return null;
	}

	public void Return(AmmoBox clip)
	{
		if (!m_Pool.Contains(clip))
			m_Pool.Add(clip);
	}
}
