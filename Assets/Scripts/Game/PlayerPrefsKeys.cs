/// <summary>
/// PlayerPrefs keys of player settings.
/// </summary>
public static class PlayerPrefsKeys
{
	/// <summary>The chosen camera type.</summary>
	public const string CAMERA_COMMAND = "CameraCommand";
}
