using UnityEngine;

/// <summary>
/// Keeps an effect or crystal of a model turned to face a camera: the main camera unless a preview
/// sets TargetCamera to its own.
/// </summary>
public class BillBoardObject : MonoBehaviour
{
	/// <summary>Camera to face; the main camera when unset.</summary>
	public Camera TargetCamera { get; set; }

	private void LateUpdate()
	{
		Camera target = (TargetCamera != null) ? TargetCamera : Camera.main;
		if (target == null)
		{
			return;
		}
		transform.rotation = target.transform.rotation;
	}
}
