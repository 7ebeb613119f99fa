using UnityEngine;

/// <summary>
/// A capsule swept along a movement: the segment from start to start + move, thickened by radius.
/// </summary>
public class Capsule
{
	public Vector3 Start;
	public Vector3 Move;
	public float Radius;

	public Capsule(Vector3 start, Vector3 move, float radius)
	{
		Start = start;
		Move = move;
		Radius = radius;
	}

	/// <summary>Whether the sphere touches the capsule (its centre is within both radii of the segment).</summary>
	public bool Hit(Sphere3 sphere)
	{
		float reach = Radius + sphere.Radius;
		return (sphere.Center - ClosestPoint(sphere.Center)).sqrMagnitude <= reach * reach;
	}

	/// <summary>The point of the segment nearest to point.</summary>
	private Vector3 ClosestPoint(Vector3 point)
	{
		float length2 = Move.sqrMagnitude;
		if (length2 <= 0f)
		{
			return Start;
		}
		float t = Mathf.Clamp01(Vector3.Dot(point - Start, Move) / length2);
		return Start + Move * t;
	}
}
