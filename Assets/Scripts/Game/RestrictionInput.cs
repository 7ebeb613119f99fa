using UnityEngine;

/// <summary>
/// Holds back what would interrupt the player while a touch is still going on.
/// </summary>
public static class RestrictionInput
{
	/// <summary>
	/// True when no touch or mouse press is in progress.
	/// </summary>
	public static bool EndTouch()
	{
		return Input.touchCount == 0 && !Input.GetMouseButton(0);
	}
}
