// Stand-in for the Unity engine (not Unity): navigation. The whole world is walkable; an agent
// moves its transform straight toward its destination at its speed each frame.
namespace UnityEngine
{
	public class NavMeshPath { }

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float acceleration = 8;
		public bool updateRotation = true;
		public NavMeshPath path = new NavMeshPath();
		public Vector3 destination;
		bool hasPath;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }

		internal void Move()
		{
			if (!hasPath) return;
			Vector3 from = transform.position;
			transform.position = Vector3.MoveTowards(from, destination, speed * Time.deltaTime);
			if (updateRotation && (destination - from).magnitude > 0.01f) transform.LookAt(destination);
		}
	}
}
