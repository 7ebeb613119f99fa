using UnityEngine;

public partial class CommonUtil
{
	/// <summary>Whether two points are at most distance apart on the ground plane (height is ignored).</summary>
	public static bool IsDistanceInRangeXZ(Vector3 a, Vector3 b, float distance)
	{
		float dx = a.x - b.x;
		float dz = a.z - b.z;
		return dx * dx + dz * dz <= distance * distance;
	}
}
