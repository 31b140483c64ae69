using UnityEngine;

public static class NavMeshUtils
{
	/// <summary>
	/// True if the nav mesh has a path from 'from' that ends within maxDistance of 'to'
	/// </summary>
	public static bool CheckIfPathExist(Vector3 from, Vector3 to, int walkableMask, float maxDistance)
	{
		NavMeshPath path = new NavMeshPath();
		if (!NavMesh.CalculatePath(from, to, walkableMask, path) || path.corners.Length == 0)
			return false;
		return (path.corners[path.corners.Length - 1] - to).sqrMagnitude <= maxDistance * maxDistance;
	}
}
