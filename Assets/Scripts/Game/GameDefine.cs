/// <summary>
/// Names shared by several screens: PlayerPrefs keys of the options, button object names,
/// title separators, a resource path, a retry count, and message ids.
/// </summary>
public static class GameDefine
{
	// PlayerPrefs keys of the control options
	public const string BATTLE_MODE_PLAYERPREFS_KEY = "BattleMode";
	public const string CAM_SPEED_PLAYERPREFS_KEY = "CameraSpeed";
	public const string CAMERA_TYPE_PLAYERPREFS_KEY = "CameraType";
	public const string CONTROL_MODE_PLAYERPREFS_KEY = "ControlMode";
	public const string SCREEN_SHAKE_PLAYERPREFS_KEY = "ScreenShake";
	public const string VIRTUAL_STICK_TYPE_PLAYERPREFS_KEY = "VirtualStickType";
	public const string PLAY_PREFS_PARTY_BAR_ENABLE = "PartyBarEnable";
	public const string PLAY_PREFS_BLACK_LIST_DISP_KEY = "BlackListDisp";
	public const string PLAY_PREFS_GUIDE_LINE_DISP_KEY = "GuideLineDisp";
	public const string PLAY_PREFS_MISSION_DISP_KEY = "MissionDisp";
	public const string PLAY_PREFS_SHORTCUT_ICON_TYPE = "ShortcutIconType";

	// Object names of the yes / no / help buttons a window reacts to
	public const string BUTTON_OBJECT_NAME = "Button";
	public const string CLOSE_BUTTON_OBJECT_NAME = "CloseButton";
	public const string HELSE_BOOK_BUTTON_NAME = "HelpBookButton";

	/// <summary>Between a category and its sub-category in a list title.</summary>
	public const string ITEM_CATEGORY_SEP = " / ";

	/// <summary>Between a category and its sub-category when the list is narrowed further.</summary>
	public const string NEXT_CATEGORY_SEP = " > ";

	/// <summary>Bar prefab of the guild member list.</summary>
	public const string GUILD_MEMBER_BAR_PREAFAB = "UI/Guild/v2/guild_member_bar";

	/// <summary>Times a download is tried again after a failure.</summary>
	public const int DONWLOAD_RETRY_NUM = 3;

	/// <summary>Virtual stick of the touch controls.</summary>
	public enum VirtualStickType
	{
		NORMAL,
		FIXED,
	}

	public static class message
	{
		/// <summary>String table ids of messages (the number is the id).</summary>
		public enum MessageText_C_ElementID
		{
			m_ID2128 = 2128,
			m_ID2386 = 2386,
			m_ID2770 = 2770,
			m_ID2778 = 2778,
			m_ID2804 = 2804,
			m_ID2805 = 2805,
			m_ID5512 = 5512,
			m_ID5858 = 5858,

			/// <summary>The "no" button text.</summary>
			NO = (int)StringTable.TableData.NO,
		}
	}
}
