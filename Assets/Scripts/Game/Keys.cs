/// <summary>
/// PlayerPrefs keys shared between the login flow and the preference services.
/// </summary>
public static class Keys
{
	public static class FirstLaunch
	{
		/// <summary>
		/// First-launch progress (ApplicationConfig.FirstLaunchState as an int). The same key that
		/// ApplicationConfig reads once its newer key exists, and that NetManager's login state
		/// reporter uses.
		/// </summary>
		public const string STATE = "LonginStatusReporter_State";
	}
}
