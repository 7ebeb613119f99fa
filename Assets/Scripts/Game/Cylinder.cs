using UnityEngine;

/// <summary>
/// Upright cylinder a character can be hit in (one per damage area), centred at Center, used for
/// touch picking, attack hits and blocking movement.
/// </summary>
public struct Cylinder
{
	public Vector3 Center;
	public float Radius;
	public float HalfHeight;
	/// <summary>Which damage area of the character the cylinder is.</summary>
	public int Index;

	public Cylinder(Vector3 center, float radius, float height, int index)
	{
		Center = center;
		Radius = radius;
		HalfHeight = height * 0.5f;
		Index = index;
	}

	/// <summary>Whether an upright body at position touches this cylinder (radii summed in full).</summary>
	public bool isHit(Vector3 position, float radius, float height)
	{
		return isHit(1f, position, radius, height);
	}

	/// <summary>
	/// Whether an upright body at position with the given radius and height overlaps this
	/// cylinder. rate scales the sum of the radii, so a rate below 1 lets the bodies overlap
	/// that far before they count as touching.
	/// </summary>
	public bool isHit(float rate, Vector3 position, float radius, float height)
	{
		Vector2 horizontal = new Vector2(position.x - Center.x, position.z - Center.z);
		float reach = (Radius + radius) * rate;
		if (horizontal.sqrMagnitude >= reach * reach)
		{
			return false;
		}
		return Mathf.Abs(position.y - Center.y) < HalfHeight + height * 0.5f;
	}
}
