using UnityEngine;

/// <summary>
/// The attack-range check object (Resources "AttackTest"): holds the sphere prefab that marks hit
/// ranges, and converts between cartesian offsets and polar coordinates (radius, angle from the up
/// axis, angle around it from +x towards +z).
/// </summary>
public class AttackTest : MonoBehaviour
{
	/// <summary>Sphere shown where an attack range reaches.</summary>
	public GameObject prefabBlueSphere;

	/// <summary>(x, y, z) to (radius, polar angle from +y, azimuth from +x towards +z), angles in radians.</summary>
	public static Vector3 cartesianCoord2polarCoord(float x, float y, float z)
	{
		float r = Mathf.Sqrt(x * x + y * y + z * z);
		if (r <= 0f)
		{
			return Vector3.zero;
		}
		float theta = (float)System.Math.Acos(Mathf.Clamp(y / r, -1f, 1f));
		float phi = Mathf.Atan2(z, x);
		return new Vector3(r, theta, phi);
	}

	/// <summary>The inverse of cartesianCoord2polarCoord.</summary>
	public static Vector3 polarCoord2cartesianCoord(float r, float theta, float phi)
	{
		float s = Mathf.Sin(theta);
		return new Vector3(r * s * Mathf.Cos(phi), r * Mathf.Cos(theta), r * s * Mathf.Sin(phi));
	}
}
