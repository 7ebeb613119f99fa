using UnityEngine;

public partial class TapManager
{
	/// <summary>The ray from camera through a tap position (screen pixels), as GetTapPosition gives it.</summary>
	public static Ray TapPosToRay(Camera camera, Vector2 tapPos)
	{
		return camera.ScreenPointToRay(new Vector3(tapPos.x, tapPos.y, 0f));
	}
}
