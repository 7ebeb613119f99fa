using UnityEngine;

/// <summary>
/// A sphere in 3D space (a damage area's centre and radius, for the capsule hit test).
/// </summary>
public class Sphere3
{
	public Vector3 Center;
	public float Radius;

	public Sphere3(Vector3 center, float radius)
	{
		Center = center;
		Radius = radius;
	}

	/// <summary>Moves and resizes this sphere so it can be reused; returns it.</summary>
	public Sphere3 Reset(Vector3 center, float radius)
	{
		Center = center;
		Radius = radius;
		return this;
	}
}
