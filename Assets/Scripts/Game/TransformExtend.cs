using UnityEngine;

/// <summary>
/// Sets or shifts one axis of a transform's local position or scale, keeping the other axes
/// (called as extensions or through the class).
/// </summary>
public static class TransformExtend
{
	public static void SetLocalPosX(this Transform transform, float x)
	{
		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}

	public static void SetLocalPosY(this Transform transform, float y)
	{
		Vector3 pos = transform.localPosition;
		pos.y = y;
		transform.localPosition = pos;
	}

	public static void SetLocalPosZ(this Transform transform, float z)
	{
		Vector3 pos = transform.localPosition;
		pos.z = z;
		transform.localPosition = pos;
	}

	public static void AddLocalPosX(this Transform transform, float x)
	{
		Vector3 pos = transform.localPosition;
		pos.x += x;
		transform.localPosition = pos;
	}

	public static void AddLocalPosY(this Transform transform, float y)
	{
		Vector3 pos = transform.localPosition;
		pos.y += y;
		transform.localPosition = pos;
	}

	public static void AddLocalPosZ(this Transform transform, float z)
	{
		Vector3 pos = transform.localPosition;
		pos.z += z;
		transform.localPosition = pos;
	}

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		Vector3 scale = transform.localScale;
		scale.y = y;
		transform.localScale = scale;
	}

	/// <summary>Shows or hides the object; does nothing for a missing object or one already so.</summary>
	public static void SetActiveEX(this GameObject gameObject, bool active)
	{
		if (gameObject == null || gameObject.activeSelf == active)
		{
			return;
		}
		gameObject.SetActive(active);
	}
}
