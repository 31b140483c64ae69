using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cover: it faces Forward (towards the threat), the agent stands behind it, between its edges
/// </summary>
public class Cover : MonoBehaviour
{
	public enum E_CoverFlags
	{
		UpCrouch = 1,
	}

	[System.Serializable]
	public class Flags
	{
		public E_CoverFlags Value;

		public bool Get(E_CoverFlags flag)
		{
			return (Value & flag) == flag;
		}
	}

	public Flags CoverFlags = new Flags();

	//the length of the cover, the edges lie half of it to each side
	public float Width = 2;

	//positions taken by agents: agents set and clear them
	public Dictionary<E_CoverDirection, AgentHuman> Locks = new Dictionary<E_CoverDirection, AgentHuman>();

	public Transform Transform { get { return transform; } }
	public Vector3 Position { get { return transform.position; } }
	public Vector3 Forward { get { return transform.forward; } }
	public Vector3 LeftEdge { get { return Position - transform.right * (Width * 0.5f); } }
	public Vector3 RightEdge { get { return Position + transform.right * (Width * 0.5f); } }
	//the agent enters the middle half a metre behind the cover
	public Vector3 MiddleEntryPos { get { return Position - Forward * 0.5f; } }

	/// <summary>
	/// Distance from pos to the line between the edges
	/// </summary>
	public float GetDistanceTo(Vector3 pos)
	{
		return Mathfx.DistanceFromPointToVector(LeftEdge, RightEdge, pos);
	}

	public float GetCoverDirAngle(Vector3 dir)
	{
		return Vector3.Angle(Forward, dir);
	}

	public float GetCoverDirAngleToPos(Vector3 pos)
	{
		return Vector3.Angle(Forward, pos - Position);
	}

	public bool IsLockedPosition(E_CoverDirection pos)
	{
		AgentHuman agent;
		return Locks.TryGetValue(pos, out agent) && agent != null;
	}

	//an enemy holds a position of it
	public bool IsLockedForPlayer()
	{
		foreach (AgentHuman agent in Locks.Values)
			if (agent != null && !agent.IsPlayer)
				return true;
		return false;
	}

	//anybody holds a position of it
	public bool IsLockedForEnemy()
	{
		foreach (AgentHuman agent in Locks.Values)
			if (agent != null)
				return true;
		return false;
	}

	//the player is not in it and a position is free
	public bool IsAvailableForEnemy()
	{
		int held = 0;
		foreach (AgentHuman agent in Locks.Values)
		{
			if (agent == null)
				continue;
			if (agent.IsPlayer)
				return false;
			++held;
		}
		return held < System.Enum.GetValues(typeof(E_CoverDirection)).Length;
	}
}
