using UnityEngine;

/// <summary>
/// The device's screen rotation setting (the system's rotation lock), read through the platform.
/// </summary>
public class ScreenRotationSetting
{
	/// <summary>
	/// Whether the system lets the screen rotate with the device. Only handheld platforms rotate;
	/// on any other host the screen keeps its orientation.
	/// </summary>
	public bool GetAutoRotation()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
}
