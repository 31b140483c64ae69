using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Explosions made from prefabs, kept for reuse: an explosion whose object went inactive is handed out again.
/// </summary>
public class ExplosionCache
{
	Dictionary<Explosion, List<Explosion>> m_Cache = new Dictionary<Explosion, List<Explosion>>();

	public Explosion Get(Explosion prefab, Vector3 pos, Quaternion rot)
	{
		List<Explosion> list;
		if (!m_Cache.TryGetValue(prefab, out list))
			m_Cache[prefab] = list = new List<Explosion>();

		Explosion expl = list.Find(e => !e.gameObject.activeSelf);
		if (expl == null)
		{
			expl = (Explosion)Object.Instantiate(prefab);
			list.Add(expl);
		}
		expl.transform.position = pos;
		expl.transform.rotation = rot;
		expl.gameObject.SetActive(true);
		return expl;
	}
}
