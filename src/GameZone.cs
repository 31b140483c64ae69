using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A zone of the level: the objects under it register here and are switched with it.
/// </summary>
public class GameZone : GameZoneBaze
{
	List<IGameZoneControledObject> m_ControledObjects = new List<IGameZoneControledObject>();

	void Awake()
	{
		GameObject = gameObject;
	}

	void Start()
	{
		Initialize();
	}

	public void RegisterControllableObject(IGameZoneControledObject obj)
	{
		m_ControledObjects.Add(obj);
	}

	public override void Enable()
	{
		base.Enable();
		foreach (IGameZoneControledObject obj in m_ControledObjects)
			obj.Enable();
	}

	public override void Disable()
	{
		base.Disable();
		foreach (IGameZoneControledObject obj in m_ControledObjects)
			obj.Disable();
	}

	public override void Reset()
	{
		base.Reset();
		foreach (IGameZoneControledObject obj in m_ControledObjects)
			obj.Reset();
	}
}
