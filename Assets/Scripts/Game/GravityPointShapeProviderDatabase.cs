using System.Collections.Generic;
using UnityEngine;

/// <summary>The collision shapes of each field, by field number.</summary>
public static class GravityPointShapeProviderDatabase
{
	private static readonly Dictionary<int, GravityPointShapeProvider> s_providers = new Dictionary<int, GravityPointShapeProvider>();

	public static GravityPointShapeProvider GetShapeProvider(int field_no)
	{
		GravityPointShapeProvider provider;
		if (!s_providers.TryGetValue(field_no, out provider))
		{
			provider = new GravityPointShapeProvider(field_no);
			s_providers.Add(field_no, provider);
		}
		return provider;
	}
}

/// <summary>The collision shapes of one field.</summary>
public class GravityPointShapeProvider
{
	public readonly int fieldNo;
	public readonly ShapeCollision Collision = new ShapeCollision();

	public GravityPointShapeProvider(int field_no)
	{
		fieldNo = field_no;
	}
}

/// <summary>Collision tests against the colliders of the scene.</summary>
public class ShapeCollision
{
	/// <summary>
	/// Sweeps a box (centre, half extents, orientation) along direction (in the box's own axes) by
	/// maxDistance and reports the first collider of layerMask it meets, other than ignore and
	/// its children. The box is swept along its centre line, from its back face to maxDistance
	/// past its front face.
	/// </summary>
	public bool CheckBoxCast(Vector3 center, Vector3 halfExtent, Quaternion orientation, FixedPointVector3 direction, int layerMask, float maxDistance, out RaycastHit hit, GameObject ignore)
	{
		Vector3 world_direction = (orientation * (Vector3)direction).normalized;
		Vector3 origin = center - world_direction * halfExtent.z;
		float length = halfExtent.z * 2f + maxDistance;
		RaycastHit[] hits = Physics.RaycastAll(new Ray(origin, world_direction), length, layerMask);
		hit = default(RaycastHit);
		bool found = false;
		foreach (RaycastHit candidate in hits)
		{
			if (candidate.collider == null)
			{
				continue;
			}
			if (ignore != null && IsUnder(candidate.collider.transform, ignore.transform))
			{
				continue;
			}
			if (!found || candidate.distance < hit.distance)
			{
				hit = candidate;
				found = true;
			}
		}
		return found;
	}

	private static bool IsUnder(Transform t, Transform root)
	{
		for (; t != null; t = t.parent)
		{
			if (t == root)
			{
				return true;
			}
		}
		return false;
	}
}
