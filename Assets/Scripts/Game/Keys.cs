/// <summary>
/// PlayerPrefs keys shared between the login flow and the preference services.
/// </summary>
public static class Keys
{
	public static class FirstLaunch
	{
		/// <summary>
		/// First-launch progress (ApplicationConfig.FirstLaunchState as an int), written by NetManager's
		/// login state reporter; the key ApplicationConfig reads while its newer key is absent.
		/// </summary>
		public const string STATE = "LonginStatusReporter_State";
	}
}
