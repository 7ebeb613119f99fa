/// <summary>PlayerPrefs keys of the option settings the camera reads.</summary>
public static class OptionWindow
{
	/// <summary>Camera turn speed in percent (100 is normal).</summary>
	public const string CAMERA_MOVE = "SettingCameraMove";
}
