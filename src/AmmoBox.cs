using UnityEngine;

/// <summary>
/// Ammo to pick up: a box placed in the level or a clip an agent dropped
/// </summary>
public class AmmoBox : MonoBehaviour
{
	public E_WeaponType WeaponType;

	Vector3 m_StartPos;

	public Transform Transform { get { return transform; } }

	void Awake()
	{
		m_StartPos = transform.position;
	}

	public void Enable()
	{
		enabled = true;
		gameObject.SetActive(true);
	}

	public void Enable(Vector3 pos)
	{
		transform.position = pos;
		Enable();
	}

	public void Disable()
	{
		enabled = false;
		gameObject.SetActive(false);
	}

	//back where it was placed, off until its zone turns it on
	public void Reset()
	{
		transform.position = m_StartPos;
		Disable();
	}
}
