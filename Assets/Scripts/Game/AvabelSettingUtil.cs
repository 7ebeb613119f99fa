/// <summary>Helpers for the values of AvabelSetting.</summary>
public static class AvabelSettingUtil
{
	/// <summary>The maintenance and revision URLs of the settings.</summary>
	public static class BasicMaintenanceInfo
	{
		/// <summary>The value of a URL setting that was left unset (an empty serialized string).</summary>
		public const string DEFAULT_URL = "";
	}
}
