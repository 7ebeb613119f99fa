// Stands in for the SmartBeat crash-reporting SDK: the calls the game makes keep their settings
// here; nothing is recorded, reported or sent.
namespace SmartBeat
{
	/// <summary>
	/// The SDK's entry points.
	/// </summary>
	public static class SmartBeat
	{
		public static string ApiKey { get; private set; }
		public static bool Enabled { get; private set; }
		public static bool SigsegvDetection { get; private set; }
		public static string DebugLogFilter { get; private set; }
		public static string LogRedirectFilter { get; private set; }
		public static bool ScreenshotEnabled { get; private set; }
		public static bool LogEnabled { get; private set; }
		public static bool Paused { get; private set; }

		public static void init(string apiKey, bool enabled, bool sigsegvDetection)
		{
			ApiKey = apiKey;
			Enabled = enabled;
			SigsegvDetection = sigsegvDetection;
		}

		public static void enableDebugLog(string filter)
		{
			DebugLogFilter = filter;
		}

		public static void enableLogRedirect(string filter)
		{
			LogRedirectFilter = filter;
		}

		public static void enableScreenshot()
		{
			ScreenshotEnabled = true;
		}

		public static void enableLog()
		{
			LogEnabled = true;
		}

		public static void onPause(bool pause)
		{
			Paused = pause;
		}
	}

	/// <summary>
	/// The SDK's constants.
	/// </summary>
	public static class CommonConstants
	{
		/// <summary>Resources path of the SmartBeatPreferences asset.</summary>
		public const string SETTING_PATH = "SmartBeatPreferences";
	}
}
