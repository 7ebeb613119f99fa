/*
 * Restricts the attached camera to the device safe area and enlarges its orthographic size so
 * content keeps its scale inside the smaller viewport.
 */
using UnityEngine;

public class SafeAreaCamera : MonoBehaviour
{
	private void Start()
	{
		Camera safeAreaCamera = GetComponent<Camera>();
		if (!safeAreaCamera)
		{
			return;
		}
		Rect safeArea = ScreenResolution.safeArea;
		// Ratio of full height to safe height. For example, 2000 / 1800 gives about 1.11.
		float orthographicSize = ScreenResolution.DeviceScreenHeight / safeArea.height;
		Rect rect = new Rect(safeArea.x / (float)ScreenResolution.DeviceScreenWidth, safeArea.y / (float)ScreenResolution.DeviceScreenHeight, safeArea.width / (float)ScreenResolution.DeviceScreenWidth, safeArea.height / (float)ScreenResolution.DeviceScreenHeight);
		safeAreaCamera.rect = rect;
		safeAreaCamera.orthographicSize = orthographicSize;
	}
}
