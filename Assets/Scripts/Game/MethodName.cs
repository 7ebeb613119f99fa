/// <summary>
/// Names of the native (Android activity) methods the game calls through AndroidJavaObject.
/// </summary>
public static class MethodName
{
	/// <summary>Shows the permission alert; the answer comes back to the named object.</summary>
	public const string SHOW_ALERT_WINDOW = "showAlertWindow";
	/// <summary>Turns the permission alert off once answered.</summary>
	public const string DISABLED_ALERT_WINDOW_PERMISSION_ALERT = "disabledAlertWindowPermissionAlert";
	/// <summary>Asks for the navigation bar setting; the answer comes back as OnChangeNavigationBar.</summary>
	public const string GET_NAVIGATION_BAR_SETTING = "getNavigationBarSetting";
}
