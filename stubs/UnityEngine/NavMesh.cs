// Stand-in for the Unity engine's navigation (not the engine's code): the whole world is open, walkable ground,
// so every path runs straight from its start to its end and an agent walks straight to its destination.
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
		Vector3 m_Destination;
		bool m_Stopped;

		public int walkableMask = -1;
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;

		public bool hasPath { get; private set; }
		public Vector3 velocity { get; private set; }

		public Vector3 destination
		{
			get { return m_Destination; }
			set { SetDestination(value); }
		}

		public float remainingDistance
		{
			get { return hasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			hasPath = true;
			return true;
		}

		public void Stop() { m_Stopped = true; velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }

		// the engine moves agents every frame
		void Update()
		{
			if (!hasPath || m_Stopped)
				return;
			Vector3 pos = transform.position;
			if (Vector3.Distance(pos, m_Destination) <= stoppingDistance)
			{
				velocity = Vector3.zero;
				return;
			}
			Vector3 next = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
			velocity = Time.deltaTime > 0f ? (next - pos) / Time.deltaTime : Vector3.zero;
			if (updateRotation && next - pos != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(next - pos);
			transform.position = next;
		}
	}
}
