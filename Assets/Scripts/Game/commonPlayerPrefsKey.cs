/// <summary>
/// PlayerPrefs keys of the chat settings the option window saves: the same hidden keys
/// CommonApi.LoadChatLogType and LoadChatCheckSettingEnable read them back with.
/// </summary>
public static class commonPlayerPrefsKey
{
	public static string KEY_CHAT_LOG_TYPE
	{
		get { return Module.gwm<string>(4100066504u); }
	}

	public static string KEY_CHAT_CHECK_ENABLE
	{
		get { return Module.gwn<string>(957714714u); }
	}
}
