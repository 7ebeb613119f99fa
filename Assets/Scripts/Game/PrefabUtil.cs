using UnityEngine;

/// <summary>Small helpers for instantiated prefabs.</summary>
public static class PrefabUtil
{
	/// <summary>Shows or hides the object; a missing object is left alone.</summary>
	public static void SetActive(GameObject obj, bool active)
	{
		if (obj != null)
		{
			obj.SetActive(active);
		}
	}
}
