// Stands in for the Unity engine's navigation (UnityEngine.AI): there is no baked nav mesh, so a point is its
// own nearest nav-mesh point and a path is the straight line; agents move along it on the game clock.
using System;

namespace UnityEngine.AI
{
	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid
	}

	public enum NavMeshObstacleShape
	{
		Capsule,
		Box
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public sealed class NavMeshPath
	{
		internal Vector3[] points = new Vector3[0];

		public Vector3[] corners => (Vector3[])points.Clone();
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = Math.Min(results.Length, points.Length);
			Array.Copy(points, results, n);
			return n;
		}
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>
		/// Unity returns false when no nav-mesh point lies within maxDistance. This stub always
		/// returns true with the source position and ignores maxDistance and areaMask.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, distance = 0f };
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.points = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public sealed class NavMeshAgent : Behaviour, EngineLoop.ITicking
	{
		Vector3 target;
		bool hasTarget;

		public NavMeshAgent()
		{
			EngineLoop.AddTicking(this);
		}

		public float speed { get; set; } = 3.5f;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool updateRotation { get; set; } = true;
		public bool isStopped { get; set; }
		public Vector3 destination { get { return hasTarget ? target : transform.position; } set { SetDestination(value); } }
		public Vector3 velocity { get; set; }

		public NavMeshPath path
		{
			get
			{
				NavMeshPath p = new NavMeshPath();
				if (hasTarget)
				{
					NavMesh.CalculatePath(transform.position, target, NavMesh.AllAreas, p);
				}
				return p;
			}
		}

		public bool SetDestination(Vector3 position)
		{
			target = position;
			hasTarget = true;
			return true;
		}

		public bool SetPath(NavMeshPath p)
		{
			return p.points.Length > 0 && SetDestination(p.points[p.points.Length - 1]);
		}

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p)
		{
			return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, p);
		}

		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			return true;
		}

		/// <summary>
		/// Unity keeps Move on the nav mesh; here the offset is added unchanged.
		/// </summary>
		public void Move(Vector3 offset)
		{
			transform.position += offset;
		}

		/// <summary>
		/// Unity's agent speeds up by its acceleration; this one moves at full speed from the first
		/// tick.
		/// </summary>
		void EngineLoop.ITicking.Tick()
		{
			if (!hasTarget || isStopped)
			{
				return;
			}
			Vector3 pos = transform.position;
			Vector3 next = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
			velocity = Time.deltaTime > 0f ? (next - pos) / Time.deltaTime : Vector3.zero;
			transform.position = next;
			if (updateRotation && next != pos)
			{
				transform.rotation = Quaternion.LookRotation(next - pos);
			}
		}
	}

	public sealed class NavMeshObstacle : Behaviour
	{
		public NavMeshObstacleShape shape { get; set; }
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool carving { get; set; }
		public bool carveOnlyStationary { get; set; } = true;
		public float carvingMoveThreshold { get; set; } = 0.1f;
		public float carvingTimeToStationary { get; set; } = 0.5f;
		public Vector3 velocity { get; set; }
	}
}
