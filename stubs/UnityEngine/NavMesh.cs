// Stand-in for the Unity engine's navigation (not the engine's code): the whole world is open, walkable ground,
// so every path runs straight from its start to its end.
namespace UnityEngine
{
	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh
	{
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			return true;
		}

	}

	public class NavMeshAgent : Behaviour
	{
		public int walkableMask = -1;
	}
}
