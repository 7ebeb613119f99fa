using UnityEngine;

/// <summary>
/// Plain copies of scene data that the frame analysis works on without touching the scene.
/// </summary>
public static class Select
{
	/// <summary>A position and a rotation (a snapshot of a Transform).</summary>
	public struct Transform
	{
		public Vector3 position;
		public Quaternion rotation;

		public Transform(UnityEngine.Transform source)
		{
			position = source.position;
			rotation = source.rotation;
		}

		/// <summary>Nothing moved, nothing turned.</summary>
		public static Transform identity
		{
			get
			{
				Transform transform = new Transform();
				transform.rotation = Quaternion.identity;
				return transform;
			}
		}
	}
}
