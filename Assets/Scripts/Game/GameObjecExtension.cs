using UnityEngine;

/// <summary>
/// Extensions of GameObject.
/// </summary>
public static class GameObjecExtension
{
	/// <summary>Puts the object and everything below it on the layer.</summary>
	public static void SetLayerIncludeChild(this GameObject obj, int layer)
	{
		if (obj == null)
		{
			return;
		}
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerIncludeChild(child.gameObject, layer);
		}
	}

	/// <summary>Sets everything under the object, but not the object itself, active or inactive.</summary>
	public static void SetChildActiveRecursively(this GameObject obj, bool state)
	{
		CommonUtilBase.SetChildActiveRecursively(obj, state);
	}
}
