using UnityEngine;

/// <summary>
/// The turret's gun: while enabled it fires every FireDelay seconds and reloads after each clip
/// </summary>
public class LightTurretWeapon : MonoBehaviour
{
	public float FireDelay = 0.2f;
	public int ClipSize = 20;

	LightTurret m_Turret;
	int m_Shots;
	float m_NextFireTime;

	void Awake()
	{
		m_Turret = GetComponent<LightTurret>();
	}

	void Update()
	{
		if (m_Turret.IsReloading() || Time.time < m_NextFireTime)
			return;
		m_NextFireTime = Time.time + FireDelay;
		m_Turret.PlayShotSound();
		if (++m_Shots == ClipSize)
		{
			m_Shots = 0;
			m_Turret.Reload();
		}
	}
}
