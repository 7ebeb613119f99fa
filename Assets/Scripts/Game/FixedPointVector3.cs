using UnityEngine;

/// <summary>A direction or position of the shape collision (GravityPointShapeProvider), in the same units as Vector3.</summary>
public struct FixedPointVector3
{
	public float x;
	public float y;
	public float z;

	public FixedPointVector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static readonly FixedPointVector3 forward = new FixedPointVector3(0f, 0f, 1f);

	public static implicit operator Vector3(FixedPointVector3 v)
	{
		return new Vector3(v.x, v.y, v.z);
	}
}
