using UnityEngine;

/// <summary>
/// The object the battle screen effects (the bloom) sit on.
/// </summary>
public static class BattleCanvasManager
{
	private const string ObjectName = "BattleCanvas";
	private static GameObject canvas;

	/// <summary>The battle canvas object; made, inactive, the first time it is asked for.</summary>
	public static GameObject GetGo()
	{
		if (canvas == null)
		{
			canvas = GameObject.Find(ObjectName);
		}
		if (canvas == null)
		{
			canvas = new GameObject(ObjectName);
			canvas.SetActive(false);
		}
		return canvas;
	}
}
