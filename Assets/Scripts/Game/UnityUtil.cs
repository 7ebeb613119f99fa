using UnityEngine;

/// <summary>
/// Helpers for engine objects.
/// </summary>
public static class UnityUtil
{
	/// <summary>Puts the object and everything below it on the layer.</summary>
	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		GameObjecExtension.SetLayerIncludeChild(obj, layer);
	}
}
