using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for all game zones where everything is happening
/// </summary>
public class GameZoneBaze : MonoBehaviour
{
    public SpawnPointPlayer PlayerSpawn;

    //reference to the game object
    protected GameObject GameObject;

    protected List<Agent> _Enemies = new List<Agent>();
    public List<Agent> Enemies
    {
        // This returns the live list, not a copy.
        get { return _Enemies;}
    }

    /// <summary>
    /// All covers in the zone
    /// </summary>
    private Cover[] Covers;

    private List<AmmoBox> AmmoClips = new List<AmmoBox>();

    private AmmoBox[] AmmoBoxes = new AmmoBox[0];

    /// <summary>
    /// Initializes the zone during loading time
    /// </summary>
    public virtual void Initialize()
    {
        //get all covers in the zone
        Covers = gameObject.GetComponentsInChildren<Cover>();
        AmmoBoxes = GameObject.GetComponentsInChildren<AmmoBox>();
    }


    /// <summary>
    /// Add enemy to local list of enemies that can be updated when the zone is active
    /// </summary>
    /// <param name="enemy">enemy to add</param>
    public void AddEnemy(Agent enemy)
    {
        // Duplicates are ignored, so adding the same agent twice is harmless.
        if (!_Enemies.Contains(enemy))
            _Enemies.Add(enemy);
    }

    /// <summary>
    /// Turns the zone on and off
    /// </summary>
    public virtual void Enable(){
        foreach (AmmoBox box in AmmoBoxes)
        {
            box.Enable();
        }
    }
    public virtual void Disable() 
    {
        foreach (AmmoBox box in AmmoBoxes)
        {
            box.Disable();
        }
        foreach (var clip in AmmoClips)
        {
            // Each clip is reset before it goes back to the weapon manager.
            clip.Reset();
            WeaponManager.Instance.Return(clip);
        }
        // The list is cleared after the loop because a foreach cannot remove items from the list
        // it walks.
        AmmoClips.Clear();
    }

    /// <summary>
    /// Cleans all of the local agents
    /// </summary>
    public virtual void CleanAllEnamies() 
    {
        for (int i = _Enemies.Count - 1; i >= 0; --i)
        {
            Mission.Instance.ReturnAgent(_Enemies[i].GameObject);
        }
        // Clears only after every agent has been handed back.
        _Enemies.Clear();
    }

    /// <summary>
    /// Resets the zone to initial state 
    /// </summary>
    public virtual void Reset()
    {
        //stop the initial coroutines
        StopAllCoroutines();

        //clean all agents
        for (int i = _Enemies.Count - 1; i >= 0; --i)
        {
            Mission.Instance.ReturnAgent(_Enemies[i].GameObject);
        }
        _Enemies.Clear();

        foreach (var clip in AmmoClips)
        {
            clip.Reset();
            WeaponManager.Instance.Return(clip);
        }
        AmmoClips.Clear();

        foreach (AmmoBox box in AmmoBoxes)
        {
            box.Reset();
        }
    }


    public virtual InteractionObject GetNearestInteractionObject(Vector3 center, float maxLen)
    {
		return null;
    }

    public virtual bool IsInteractionObjectInRange(Vector3 center, float maxLen)
    {
        return false;
    }

    public virtual InteractionObject InteractionObjectWithIcon(GameObject Icon)
    {
        return null;
    }

    /// <summary>
    /// Returns true if there is one enemy in radius
    /// </summary>
    public bool IsEnemyInRange(Vector3 center, float maxLen)
    {
        // Comparing squared lengths avoids a square root. An enemy exactly at maxLen does not
        // count.
        float maxLen2 = maxLen * maxLen;
        for (int i = _Enemies.Count - 1; i >= 0; --i)
        {
            Agent agent = _Enemies[i];
            // Dead agents stay in the list but are skipped.
            if (!agent.IsAlive) 
                continue;

            if ((agent.Position - center).sqrMagnitude < maxLen2)
                return true;
        }
        return false;
    }


	/// <summary>
	/// Returns the distance to the nearest alive enemy, or float.MaxValue if there is none
	/// </summary>
	public float GetDistanceToNearestEnemy(Vector3 center, Agent ignoreAgent)
	{
		// Stays float.MaxValue when no alive enemy other than ignoreAgent exists.
		float minDistance = float.MaxValue;
		for (int i = 0; i<_Enemies.Count; i++)
		{
			Agent agent = _Enemies[i];
			if (agent == ignoreAgent) 
				continue;
			if (!agent.IsAlive) 
				continue;

			var distance = Vector3.Distance(center, agent.Position);
			if (distance < minDistance)
				minDistance = distance;
		}
		return minDistance;
	}

    public Agent GetNearestAliveEnemy(Vector3 start, Vector3 end, float radius, AgentHuman ignoreAgent)
    {
        float dist;
        // radius is the strict upper bound; if no alive enemy is closer, the result is null.
        float minDist = radius;
        Agent nearestAgent = null;
        for (int i = 0; i < _Enemies.Count; ++i)
        {
            Agent agent = _Enemies[i];
            if (agent == ignoreAgent) 
                continue;
            if (!agent.IsAlive) 
                continue;

            dist = Mathfx.DistanceFromPointToVector(start, end, agent.Position);
            if (dist < minDist)
            {
                minDist = dist;
                nearestAgent = agent;
            }
        }
        return nearestAgent;
    }

    public Agent GetNearestAliveEnemy(AgentHuman agent, E_Direction direction, float maxRadius)
    {
        Vector3 dir;
        if (direction == E_Direction.Forward)
        {
            dir = agent.Forward;
        }
        else if (direction == E_Direction.Backward)
        {
            dir = -agent.Forward;
        }
        else if (direction == E_Direction.Right)
        {
            dir = agent.Right;
        }
        else if (direction == E_Direction.Left)
        {
            dir = -agent.Right;
        }
        else 
        {
            // Any other direction value yields null.
            return null;
        }

        // This probes one to three units out along dir from the agent, when dir is unit length.
        return GetNearestAliveEnemy(agent.Position + dir, agent.Position + dir * 3, maxRadius, agent);
    }

    /// <summary>
    /// Gets the closest cover that is not locked
    /// </summary>
    public Cover GetCoverForPlayer(Vector3 pos, Vector3 coverdir, float distance)
    {
        Cover cover;
        // This returns the first cover in array order that passes every check, not the closest
        // one.
        for (int i = 0; i < Covers.Length; ++i)
        {
            cover = Covers[i];

            //race condition with AI
            if (cover.IsLockedForPlayer()) 
                continue;

            //wrong cover direction
            if (cover.GetCoverDirAngle(coverdir) >= 60) 
                continue;

            //the cover position is relative to the center of the cover
            //cover other side to us
            Vector3 toCoverPos = (pos - cover.Position).normalized;
            // The player must stand on the side opposite cover.Forward, or exactly level with it.
            // toCoverPos points from the cover to the player.
            if (Vector3.Dot(cover.Forward, toCoverPos) > 0)
                continue;

            Vector3 edgeDiff = cover.RightEdge - cover.LeftEdge;
            float edgedist = edgeDiff.magnitude;
            edgeDiff.Normalize();
            // This projects the player onto the left-to-right edge line. For edges 2 m apart,
            // accepted values run from -0.3 to 2.3.
            float posToEdge = Vector3.Dot(edgeDiff, pos - cover.LeftEdge);
            //the position should be between the edges (30 cm tolerance)
            if (posToEdge < -0.3f || posToEdge > edgedist + 0.3f)
                continue;

            if (cover.GetDistanceTo(pos) > distance)
                continue;

            return cover;
        }

        return null;
    }

    

    /// <summary>
    /// Get nearest Cover for the enemy that is not locked
    /// </summary>
    public Cover GetCoverForEnemy(Vector3 pos, Vector3 coverdir, float distance, Cover ignore)
    {
        Cover cover;
        Cover wantedCover = null;
        for (int i = 0; i < Covers.Length; ++i)
        {
            cover = Covers[i];

            //ignore the cover
            if (cover == ignore)
                continue;

            //race condition with other enemy
            if (cover.IsLockedForEnemy())
                continue;

            // Enemies accept up to 75 degrees of direction mismatch; the player gets 60.
            if (cover.GetCoverDirAngle(coverdir) >= 75)
                continue;

            float dist = cover.GetDistanceTo(pos);
            if (dist > distance)
                continue;

            //found new closest cover
            wantedCover = cover;
            // Shrinking the limit makes later covers beat only this distance. On an equal
            // distance, the later cover replaces the earlier one.
            distance = dist;
        }

        return wantedCover;
    }

    public Cover GetOppositeCover(Cover cover)
    {
        // Only covers flagged UpCrouch can have an opposite cover.
        if (!cover.CoverFlags.Get(Cover.E_CoverFlags.UpCrouch))
            return null;

        Transform coverParent = cover.Transform.parent;
        if (coverParent == null)
            return null;

        // The search covers only the cover's parent hierarchy. The result includes the cover
        // itself, which is skipped below.
        Cover[] parentCovers = coverParent.GetComponentsInChildren<Cover>();

        foreach (Cover coveritr in parentCovers)
        {
            if (coveritr == cover) continue;

            if (coveritr.IsLockedPosition(E_CoverDirection.Middle))
                continue;

            // 4.84 is 2.2 squared, so the opposite cover must be within 2.2 m.
            if ((coveritr.Position - cover.Position).sqrMagnitude > 4.84f)
                continue;

            // Facings must be nearly opposite: a dot of -0.9 or less is within about 26 degrees of
            // facing straight back.
            if (Vector3.Dot(coveritr.Forward, cover.Forward) > -0.9f)
                continue;

            return coveritr;
        }

        return null;
    }

    /// <summary>
    /// Trys to find a cover that is between agent and enemy (so the agent can hide in it)
    /// </summary>
    public Cover GetCoverAgainst(AgentHuman agent, AgentHuman enemy, Vector3 coverdir, float distance)
    {

        // Distances and paths are measured from the current cover's middle entry while the agent
        // is in cover.
        Vector3 fromCenter = agent.IsInCover ? agent.BlackBoard.Cover.MiddleEntryPos : agent.Position;

        Cover cover;
        Cover wantedCover = null;

        float dist = distance;

        // A cover remembered as compromised is skipped while that fact is still valid.
        Fact f = agent.Memory.GetValidFact(E_EventTypes.CoverCompromised);
        Cover ignore = (f != null) ? f.Cover : null;

        for (int i = 0; i < Covers.Length; ++i)
        {
            cover = Covers[i];

            //ignore the cover
            if (cover == ignore)
                continue;

            //ignore the cover
            if (agent.BlackBoard.Cover == cover)
                continue;

            if (!cover.IsAvailableForEnemy())
                continue;

            if (cover.GetCoverDirAngle(coverdir) >= 75)
                continue;

            float coverdist = cover.GetDistanceTo(fromCenter);
            if (coverdist > dist)
                continue;
            
            Vector3 coverToEnemy = enemy.Position - cover.Position;
            
            // Covers within 5 m of the enemy are rejected. The length must be read before the
            // vector is normalized.
            if (coverToEnemy.magnitude < 5)
                continue;

            coverToEnemy.Normalize();

            //check the cover direction against the direction to enemy
            if (Vector3.Dot(cover.Forward, coverToEnemy) < 0.2f)
                continue;

            // The path check runs after the geometric tests, so it is only reached for otherwise
            // acceptable covers.
            if (!NavMeshUtils.CheckIfPathExist(fromCenter, cover.MiddleEntryPos, agent.NavMeshAgent.walkableMask, 0.5f))
            {
                continue;
            }

            //found new closest cover
            wantedCover = cover;
            // Same shrinking limit as in GetCoverForEnemy; ties go to the later cover.
            dist = coverdist;
        }

        return wantedCover;
    }

    /// <summary>
    /// Trys to find a cover that is unlocked or prefered locked and in front of agent
    /// in direction of enemy/ away of enemy
    /// </summary>
    public Cover GetCoverForAdvance(AgentHuman agent, AgentHuman enemy, float minDistanceToMove, float minDistanceToEnemy)
    {
        Vector3 fromCenter = agent.IsInCover ? agent.BlackBoard.Cover.MiddleEntryPos : agent.Position;

        Vector3 toEnemy = enemy.Position - fromCenter;
        toEnemy.Normalize();

        Fact f = agent.Memory.GetValidFact(E_EventTypes.CoverCompromised);
        Cover ignore = (f != null) ? f.Cover : null;

        Cover cover;
        Cover wantedCover = null;
        for (int i = 0; i < Covers.Length; ++i)
        {
            cover = Covers[i];

            //ignore the cover
            if (cover == ignore)
                continue;

            //ignore the cover
            if (agent.BlackBoard.Cover == cover)
                continue;

            //race condition with other enemy
            if (!cover.IsAvailableForEnemy())
                continue;

            Vector3 coverToAgent = cover.Position - agent.Position;
            coverToAgent.Normalize();

            //direction between enemy and cover should be smaller than min angle prefered
            //in direction to enemy
            if (Vector3.Dot(toEnemy, coverToAgent) < 0.8f)
                continue;

            Vector3 coverToEnemy = cover.Position - enemy.Position;
            coverToEnemy.Normalize();

            //direction between agent and cover should be smaller than min angle prefered
            //in direction to enemy
            if (Vector3.Dot(toEnemy, coverToEnemy) > -0.75f)
                continue;

            if (cover.GetDistanceTo(agent.Position) < minDistanceToMove)
                continue;

            if (cover.GetDistanceTo(enemy.Position) < minDistanceToEnemy)
                continue;

            //the angle between cover angle and hit dir should be smaller than min angle prefered
            if (cover.GetCoverDirAngleToPos(enemy.Position) > 60)
                continue;

            if (!NavMeshUtils.CheckIfPathExist(fromCenter, cover.MiddleEntryPos, agent.NavMeshAgent.walkableMask, 0.5f))
            {
                continue;
            }

            //the first unlocked cover is our best solution
            if (!cover.IsLockedForPlayer())
                return cover;

            //if its a locked cover save it for now in case we cant find unlocked covers
            wantedCover = cover;
        }
        return wantedCover;
    }

    public Cover GetCoverForFallback(AgentHuman agent, AgentHuman enemy, float minDistance, float maxDistance)
    {
        Vector3 fromCenter = agent.IsInCover ? agent.BlackBoard.Cover.MiddleEntryPos : agent.Position;

        // This points from the enemy to the agent, so a dot of 0.5 or more keeps covers within 60
        // degrees of straight away from the enemy.
        Vector3 toEnemy = agent.Position - enemy.Position;
        toEnemy.Normalize();

        // The first cover in array order that passes is returned.
        for (int i = 0; i < Covers.Length; ++i)
        {
            Cover cover = Covers[i];

            if (!cover.IsAvailableForEnemy())
                continue;

            Vector3 coverToAgent = cover.Position - fromCenter;
            coverToAgent.Normalize();

            if (Vector3.Dot(toEnemy, coverToAgent) < 0.5f)
                continue;

            if (cover.GetDistanceTo(agent.Position) < minDistance)
                continue;

            if (cover.GetDistanceTo(enemy.Position) > maxDistance)
                continue;

            if (cover.GetCoverDirAngleToPos(enemy.Position) > 60)
                continue;

            if(!NavMeshUtils.CheckIfPathExist(fromCenter, cover.MiddleEntryPos, agent.NavMeshAgent.walkableMask, 0.5f))
            {
                continue;
            }

            return cover;
        }
        return null;
    }

    public Cover GetCoverForFlank(AgentHuman agent, bool left, AgentHuman enemy, float minDistance, float maxDistance)
    {
        Vector3 fromCenter = agent.IsInCover ? agent.BlackBoard.Cover.MiddleEntryPos : agent.Position;

        Vector3 dirPlayer	 = enemy.Position - agent.Position;

        // The cross product is not normalized, so its length equals the horizontal agent-to-enemy
        // distance. The 0.3 threshold therefore loosens as that distance grows: at 10 m the cover
        // only needs 0.03 of its unit direction pointing sideways.
        Vector3 cross	= Vector3.Cross(dirPlayer, Vector3.up);

        if(left)
            cross	*= -1;
			
		for (int i  = 0; i < Covers.Length; ++i)
        {
			Cover cover = Covers[i];
            if(!cover.IsAvailableForEnemy())
                continue;

            Vector3 dirCover = (enemy.Position - cover.Position);
			dirCover.Normalize();

            // dirCover points from cover to enemy, so passing means the cover lies on the opposite
            // side of cross from the enemy. With left true, cross is negated and the cover must
            // lie to the agent's left of the enemy.
            if(Vector3.Dot(cross, dirCover) < 0.3f)
                continue;

            float angle = cover.GetCoverDirAngleToPos(enemy.Position);

            if(angle >= 30 )
                continue;

            float distance = cover.GetDistanceTo(enemy.Position);

            if(distance < minDistance)
                continue;

            if(distance > maxDistance)
                continue;

            if(!NavMeshUtils.CheckIfPathExist(fromCenter, cover.MiddleEntryPos, agent.NavMeshAgent.walkableMask, 0.5f))
            {
                continue;
            }

            return cover;
        }

        return null;

    }

    /// <summary>
    /// Broadcast a fact to all agents in the zone that within radius
    /// </summary>
    public void SendFactToEnemies(AgentHuman owner, AgentHuman attacker, E_EventTypes eventType, float radius, float lifetime, bool toFriends)
    {
        float sqrRadius = radius * radius;
        foreach (Agent agent in Enemies)
        {  
            // AgentHuman targets get a memory fact with a random 0.3 to 0.6 delay. Other agents
            // only react to the player's shots.
            AgentHuman target = agent as AgentHuman;
            if (target)
            {
                if(owner == target)
                    continue;

                if((owner.Position - target.Position).sqrMagnitude < sqrRadius)
                {
                    //send to enemies
                    target.AddFactToMemory(eventType, attacker ? attacker : owner, lifetime, Random.Range(0.3f, 0.6f));
                }
            }
            else  if(eventType == E_EventTypes.EnemyFire && owner.IsPlayer)
            {
                if((owner.Position - agent.transform.position).sqrMagnitude < sqrRadius)
                {
                    agent.OnShootSound(owner);
                }
            }
        }

    }

    public void RegisterDroppedAmmoClip(E_WeaponType weapon, Vector3 pos)
    {
        var pickable = WeaponManager.Instance.GetAmmo(weapon);
		pickable.Enable(pos);
        // The clip is tracked so Disable and Reset can return it to the weapon manager.
        AmmoClips.Add(pickable);
    }

    public void UnRegisterDroppedAmmoClip(AmmoBox ammo)
    {
        ammo.Disable();
        // If the clip was not registered, Remove does nothing, but it is still disabled and
        // returned.
        AmmoClips.Remove(ammo);
        WeaponManager.Instance.Return(ammo);
    }

    /// <summary>
    /// This returns the first pickup within dist, not the nearest. Dropped clips are checked before
    /// level boxes. Distance is measured from the closest point on the character controller's
    /// bounds.
    /// </summary>
    public AmmoBox GetNearestDroppedAmmoClip(AgentHuman agent, float dist)
    {
        float sqrDist = dist * dist;
        foreach (var clip in AmmoClips)
        {
			Vector3 agentClosestPoint = agent.CharacterController.ClosestPointOnBounds(clip.Transform.position);
            var diff = clip.Transform.position - agentClosestPoint;
            if (diff.sqrMagnitude < sqrDist)
            {
                return clip;
            }
        }

        foreach (AmmoBox box in AmmoBoxes)
        {
            // Disabled boxes cannot be picked up.
            if (!box.enabled)
                continue;
			Vector3 agentClosestPoint = agent.CharacterController.ClosestPointOnBounds(box.Transform.position);
            if ((box.Transform.position - agentClosestPoint).sqrMagnitude < sqrDist)
            {
                return box;
            }
        }

        return null;
    }

	private void Debug_DrawPath(Vector3 inFrom, Vector3 inTo, NavMeshPath inPath, int inDuration)
	{
		Debug.DrawLine(inFrom, inTo, Color.white, inDuration);
		if (inPath.corners.Length > 0)
		{
			Vector3 fromCorner = inFrom;
			foreach(Vector3 corner in inPath.corners)
			{
				Debug.DrawRay(corner, Vector3.up, Color.yellow, inDuration);
				Debug.DrawLine(fromCorner, corner, Color.blue, inDuration);
				fromCorner = corner;
			}
		}
	}
}
