/// <summary>
/// Fixed texts and names: object names of the profile window, the label key prefix of its
/// texts, the guild point unit, the apk installer plug-in names.
/// </summary>
public class Constants
{
	public static readonly Constants Instance = new Constants();

	public readonly GeneralConstants General = new GeneralConstants();
	public readonly ResearchDevConstants ResearchDev = new ResearchDevConstants();

	public class GeneralConstants
	{
		/// <summary>Put between a heading and its value.</summary>
		public readonly string ColonString = "：";
	}

	public class ResearchDevConstants
	{
		/// <summary>Unit after a guild point amount.</summary>
		public readonly string UnitName = "pt";
	}

	public static class UILabel
	{
		/// <summary>Key prefix of the profile texts in the MY_RECORD table (the text number follows).</summary>
		public const string PROFILE = "PROFILE_";
	}

	public static class UIObjectName
	{
		public const string CLOSE_BUTTON = "CloseButton";
		public const string INTRODUCTION_INPUT = "IntroductionInput";
		public const string PROFILE_LEAGUE_RESULT_BUTTON = "LeagueResultButton";
		public const string NAME_CHANGE_HISTORY_BUTTON = "NameChangeHistoryButton";
	}

	public static class WEAPON_TAB
	{
		/// <summary>Object name of the frame sprite behind a tab's contents.</summary>
		public const string USE_FRAME = "UseFrame";
	}

	/// <summary>Downloaded update package, under the temporary cache path.</summary>
	public const string m_SdCardApkDeleteFileName = "/update.apk";

	/// <summary>Java class of the installer plug-in and its static install method.</summary>
	public const string ANDROID_PLUGIN_CLS_ADR_APK_UTIL = "ApkUtil";
	public const string ANDROID_PLUGIN_ADR_APK_UTIL__INSTALL = "install";
}
