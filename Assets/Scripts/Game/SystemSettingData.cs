/// <summary>
/// The system settings kept in PlayerPrefs; each KeyName member's name is its key.
/// </summary>
public static class SystemSettingData
{
	public enum KeyName
	{
		/// <summary>Index of the chosen shadow option (which of the per-option limits applies).</summary>
		ShadowOption,
	}
}
