/*
 * Gathers game-wide constants and small helpers: enums that windows and field code pass results
 * and kinds through, name strings used as ConstData keys or UI object names, and static properties
 * that build server addresses from environment variables on every read. A few static fields
 * (SLOT_CAP, IsCreating, WvWServerNo, the server-group and language arrays) are assigned at run
 * time, and their defaults leave the related checks false until something sets them. Helper
 * methods derive prefs keys, store product kinds and resource URLs from these values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Constants of the game: UI paths, ConstData keys (a key is the member's own name), server
/// settings and the small enums windows report with. The servers are those of this machine:
/// GAME_SERVER_HOST (default 127.0.0.1), GAME_SERVER_PORT (default 7000) and WEB_PORT (default
/// 8080) for the web API and resource server.
/// </summary>
public static class GameConstants
{
	/// <summary>How a window was closed.</summary>
	public enum WindowResult
	{
		/// <summary>
		/// Members without an explicit value are numbered from 0 in declaration order, so ACCEPT is
		/// 0, BACK 1, NO 40, No 46, OK 48 and Yes 91. Inserting or reordering a member shifts every
		/// later implicit value, which matters wherever a result is stored or compared as a number.
		/// </summary>
		ACCEPT,
		BACK,
		BACK_TITLE,
		BACK_TO_TOP,
		BTN3,
		BUTTON1,
		BUTTON_CANCEL,
		BUTTON_SHOP_ITEM_BACK,
		BUY,
		BUY_CLOSE,
		BUY_NO,
		BUY_YES,
		Back,
		BackKey,
		ButtonOne,
		Buy,
		CANSEL,
		CATEGORY_CLICK_OTHER_CATEGORY,
		CHANGE,
		CLOSE_ONLY,
		COMPLETE,
		Cancel,
		CancelSelected,
		Close,
		Completed,
		Confirmed,
		Destroy,
		END,
		ERROR,
		EXIT,
		End,
		Enter,
		FAIL,
		Failed,
		FriendRequestCompleted,
		GOOD,
		IGNORE,
		INTERNAL_ERROR,
		INVALID,
		NG,
		/// <summary>
		/// NO (40) and No (46) are separate values. Only No is the target of CANCEL, so a handler
		/// testing CANCEL never matches NO.
		/// </summary>
		NO,
		NONE,
		NOT_RESULT,
		NO_BUTTON,
		NetError,
		Next,
		No,
		None,
		/// <summary>
		/// OK (48) is the value behind Ok and WR_OK, so those three compare equal, while UI_OK and
		/// SelectOK keep their own numbers.
		/// </summary>
		OK,
		OTHER,
		OUTPUT_RESULT,
		OkExec,
		PET_SYNTHESIS,
		REGIST,
		RESULTCANCEL,
		RESULTOK,
		RETRY,
		RETURN,
		Ration,
		Receive,
		Reload,
		Removed,
		Reopen,
		RetryButton,
		Return,
		SUCCESS,
		SelectCancel,
		SelectNo,
		SelectOK,
		Shortage,
		SpinErrorClose,
		SubButton,
		TYPE1,
		UIBTN_NO,
		UI_BACKKEY,
		UI_BUTTON_YES,
		UI_Back,
		UI_CANCEL,
		UI_CLOSE,
		UI_Forward,
		UI_OK,
		UiClose,
		Update,
		WINDOW_CLOSE,
		WINDOW_OPEN_SEQUENCE_OVER,
		WINDOW_RESULT_BACK,
		WINDOW_STATUS_CANCEL,
		WR_CLOSE,
		YES,
		YES_BUTTON,
		YOBIDASI,
		/// <summary>
		/// Yes is 91, and the implicit RESULT_OK_NO_REFRESH after it takes 92; every alias assigned
		/// Yes below shares 91.
		/// </summary>
		Yes,
		/// <summary>OK, with nothing in the caller to refresh.</summary>
		RESULT_OK_NO_REFRESH,
		/// <summary>A reward taken: the caller reloads, as on Decide (AchievementCategory, AchievementResult).</summary>
		RewardOk = Decide,
		/// <summary>The crafting windows hand a result on under the next one's name: the success window's second button
		/// (back to the categories) is its check window's Yes, which the detail window reads as CLOSE and hands the
		/// category window, which reads RESULT_OK (show the categories anew); the check's No is the detail's CANCEL.</summary>
		ButtonTwo = Yes,
		/// <summary>
		/// CLOSE, RESULT_OK, ButtonTwo, BTN2, Decide and RewardOk all hold Yes's value, so ==
		/// between any two of them is true. C# rejects a switch that lists two of them as separate
		/// cases. ToString on such a value may return any one of the names sharing it.
		/// </summary>
		CLOSE = Yes,
		RESULT_OK = Yes,
		/// <summary>
		/// CANCEL, TenseiRoomBack and UI_CLOSED all resolve to No (46), so a window that returns
		/// one is read as any of the others.
		/// </summary>
		CANCEL = No,
		/// <summary>The challenge dungeon's create menu closed by its back: the main menu reads it as CANCEL.</summary>
		TenseiRoomBack = CANCEL,
		/// <summary>A challenge chest's open window closed by its cancel or notice: the chest's window reads it as UI_CLOSED.</summary>
		UI_CLOSED = CANCEL,
		/// <summary>The item chosen in the bag window for a trade (AttachItemSelectBagWindow; TradeContentSelectWindow reads Yes,
		/// TradePreparationWindow Decide).</summary>
		BTN2 = Yes,
		/// <summary>
		/// RewardOk above refers to Decide before this line; C# resolves enum member references
		/// regardless of order, as long as the chain has no cycle.
		/// </summary>
		Decide = Yes,
		/// <summary>The element granting's confirmation closes with Ok, which its window reads as WR_OK.</summary>
		WR_OK = Ok,
		/// <summary>The pet food menu closes a feed with OK, which the pet management window reads as Ok (it reloads).</summary>
		Ok = OK,
	}

	/// <summary>Sides of a match.</summary>
	public enum TeamType
	{
		/// <summary>
		/// Numbered 0 upward in order, so near-duplicate spellings are distinct values: NONE is 5
		/// and None 6, RED 7 and Red 8. A check against one spelling does not match the other.
		/// </summary>
		Ally,
		Blue,
		Default,
		ENEMY,
		MONSTER,
		NONE,
		None,
		RED,
		Red,
		TEAM_A,
		TEAM_B,
		TEAM_C,
		TEAM_ENEMY,
		TEAM_HALF,
		TEAM_NONE,
		Team1P,
		Team2P,
		TeamA,
		Unknown,
	}

	/// <summary>Kinds of characters on a field.</summary>
	public enum PlayerType
	{
		/// <summary>
		/// Numbered 0 upward in order: MY_PLAYER is 8, MainPlayer 9, MyPlayer 12 and NPC 13. Only
		/// MainPlayer and NPC have aliases, so PLAYER equals 9 and EVENTNPC equals 13, while
		/// MY_PLAYER and MyPlayer never match them.
		/// </summary>
		BOSS,
		DUMMY,
		DUNGEON_OPC,
		ENEMY,
		EPC,
		FORCE,
		MOB,
		MYSTIC,
		MY_PLAYER,
		MainPlayer,
		Mob,
		Monster,
		MyPlayer,
		NPC,
		NetOPC,
		NetPC,
		OBJECT,
		OPC,
		OTHER_PLAYER,
		Opc,
		OtherPlayer,
		PARTNER,
		Player,
		PvPDefender,
		SUMMON,
		kOPC,
		/// <summary>A field NPC as the tap handler names it: NPCController.Init makes every NPC an NPC.</summary>
		EVENTNPC = NPC,
		/// <summary>The player's own character, as the hit handler names it: FieldPlayer.Init makes it the MainPlayer.</summary>
		PLAYER = MainPlayer,
	}

	/// <summary>Label alignment.</summary>
	public enum Align
	{
		/// <summary>
		/// Implicitly numbered, so CENTER (4) and MIDDLE_CENTER (5) are distinct, as are each TOP,
		/// MIDDLE and BOTTOM pair.
		/// </summary>
		BOTTOM,
		BOTTOM_CENTER,
		BOTTOM_LEFT,
		BOTTOM_RIGHT,
		CENTER,
		MIDDLE_CENTER,
		MIDDLE_LEFT,
		MIDDLE_RIGHT,
		RIGHT,
		TOP_CENTER,
		TOP_LEFT,
		TOP_RIGHT,
	}

	/// <summary>Item kinds (ItemElement.itemKind, as ItemElementBase.NewItemKind numbers them; an avatar set is an avatar item).</summary>
	public enum ITEM_KIND
	{
		/// <summary>
		/// The explicit 8 makes a cast from the stored kind number land on this member:
		/// (ITEM_KIND)8 is AVATAR, and AVATAR_SET compares equal to it. Any other number still
		/// casts without error but matches neither name.
		/// </summary>
		AVATAR = 8,
		AVATAR_SET = AVATAR,
	}

	public static class UiObjectName
	{
		/// <summary>
		/// Values equal the constant names, so these strings are what an object name is compared
		/// against.
		/// </summary>
		public const string YES_NO_WINDOW = "YES_NO_WINDOW";
		public const string YES_NO_WINDOW_WITH_BUTTON = "YES_NO_WINDOW_WITH_BUTTON";
		public const string YES_NO_WINDOW_WITH_BUTTON_2 = "YES_NO_WINDOW_WITH_BUTTON_2";
	}

	public static class UiAssetbundle
	{
		/// <summary>
		/// Same pattern: the value is the text itself, so a lookup by this name depends on the
		/// string, not on the member.
		/// </summary>
		public const string COMMON_WINDOW = "COMMON_WINDOW";
	}

	public static class Prefab
	{
		public const string OfficialPvRankingBar = "OfficialPvRankingBar";
		public const string OfficialPvRankingCanvas = "OfficialPvRankingCanvas";
	}

	public static class Button
	{
		public const string CLOSE_BUTTON = "CLOSE_BUTTON";
	}

	// Server settings of this machine.
	public static string ServerHost
	{
		get { return Setting("GAME_SERVER_HOST", "127.0.0.1"); }
	}

	public static int ServerPort
	{
		// Parsed with int.Parse on every read and not range-checked; a non-numeric
		// GAME_SERVER_PORT makes each read throw FormatException.
		get { return int.Parse(Setting("GAME_SERVER_PORT", "7000")); }
	}

	public static int WebPort
	{
		// Same rule as ServerPort: unset or empty gives 8080, and non-numeric text throws on every
		// read.
		get { return int.Parse(Setting("WEB_PORT", "8080")); }
	}

	private static string Setting(string name, string fallback)
	{
		// GetEnvironmentVariable returns null for an unset name, and IsNullOrEmpty treats that the
		// same as an empty value.
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	/// <summary>host:port of the web API.</summary>
	public static string WebAPIHttpHost
	{
		get { return ServerHost + ":" + WebPort + "/"; }
	}

	/// <summary>
	/// Returns the same string as WebAPIHttpHost; the names differ, the address does not.
	/// </summary>
	public static string OwnWebAPIHttpHost
	{
		get { return WebAPIHttpHost; }
	}

	/// <summary>
	/// Another alias of WebAPIHttpHost, built fresh from the environment on each read.
	/// </summary>
	public static string WebAPIHost
	{
		get { return WebAPIHttpHost; }
	}

	/// <summary>
	/// Also equal to WebAPIHttpHost, so every web API name in this class points at one address.
	/// </summary>
	public static string webAPIHttpHostPubJp
	{
		get { return WebAPIHttpHost; }
	}

	/// <summary>Base URL of the resource server.</summary>
	public static string ResourceServerUrl
	{
		get { return "http://" + WebAPIHttpHost + "/"; }
	}

	/// <summary>Base URL of the web resources (shop settings zip).</summary>
	public static string WebResURL
	{
		// The web resource folder is the resource server URL with "webres/" appended.
		get { return ResourceServerUrl + "webres/"; }
	}

	/// <summary>The world the client starts on: server group 1 on this machine's game server.</summary>
	public static ServerInfo PublicServerInfo
	{
		get
		{
			// Builds a new ServerInfo on each read, so changes made to one instance do not carry
			// over to the next. The same ServerHost is passed in both host positions, and the data
			// URL is the resource URL plus "data/".
			var info = new ServerInfo(false, 1, ServerHost, ServerHost, ServerPort, ResourceServerUrl, ResourceServerUrl + "data/", WebAPIHttpHost, null);
			// Adds exactly one mapping entry, for server group 1 at the game server host and port.
			info.serverMappingInfoList.Add(new ServerMappingInfo(1, ServerHost, ServerPort, true));
			return info;
		}
	}

	/// <summary>
	/// Relative folder names that end in a slash, so a file name appended to them forms a path
	/// directly.
	/// </summary>
	public const string DatResourcesPath = "dat/";
	public const string MultilingualResourcesPath = "language/";
	public const string sysdatVersionFileName = "version.txt";

	/// <summary>The data zip of the resource server (DatResourcesPath).</summary>
	public static string GetDatZipName()
	{
		// Always the same name; it does not depend on platform or language.
		return "sysdat.zip";
	}

	/// <summary>A URL the WWW loader takes as it is.</summary>
	public static string GetSystemWWWPath(string url)
	{
		// Returns the URL unchanged, so callers' URLs reach the loader as written.
		return url;
	}

	public static string GetAvabelSettingXmlURL(LanguageType language)
	{
		// The language is inserted by its enum member name, so a member named X gives
		// ResourceServerUrl followed by "setting/AvabelSetting_X.xml".
		return ResourceServerUrl + "setting/AvabelSetting_" + language + ".xml";
	}

	public static string GetAvabelSettingXmlURLForDevelop()
	{
		// A fixed file name that does not depend on language.
		return ResourceServerUrl + "setting/AvabelSetting_develop.xml";
	}

	/// <summary>The terms of service pages, the language's first.</summary>
	public static string[] GetTermURL(LanguageType language, LanguageType current, bool underReview)
	{
		// Always two entries, the requested language first and the current one second; when both
		// are the same language, the same URL appears twice.
		return new string[] { ResourceServerUrl + "terms/" + language + ".html", ResourceServerUrl + "terms/" + current + ".html" };
	}

	/// <summary>
	/// A slash-separated hierarchy path as GameObject.Find takes it. Find returns only active
	/// objects, so the UI root must be active when dialogs are created under it.
	/// </summary>
	public const string UI_ROOT_PATH = "GameSystem/UI Root (2D)";
	/// <summary>
	/// Separator for splitting comma-listed values in text data.
	/// </summary>
	public const string CSV_ARRAY_SPLIT = ",";
	/// <summary>
	/// NEW_LINE_CODE, MESSAGE_LF and GUILD_MESSAGE_INSERT_WORD are all a bare line feed, so text
	/// split or joined with any of them behaves the same.
	/// </summary>
	public const string NEW_LINE_CODE = "\n";
	public const string MESSAGE_LF = "\n";
	public const string GUILD_MESSAGE_INSERT_WORD = "\n";
	public const string RESOURCE_PATH_SLASH = "/";
	public const string PARENTHESIS_LEFT = "(";
	/// <summary>
	/// string.Format template with one placeholder; for example, an argument 2 gives
	/// "CharaSelect_2".
	/// </summary>
	public const string FORMAT_AT_CHARASELECT = "CharaSelect_{0}";
	/// <summary>
	/// Uses only placeholder {1}, so a string.Format call needs at least two arguments; the first
	/// is ignored, and with one argument Format throws FormatException.
	/// </summary>
	public const string FORMAT_AT_LV_PLACE = " {1}";
	/// <summary>
	/// Two placeholders, for example arguments 12 and 3 give "MasterMsgReadFlag_12_3", so each pair
	/// of values gets its own key.
	/// </summary>
	public const string DATA_KEY_PATTERN_MASTER_MSG_READ_FLAG = "MasterMsgReadFlag_{0}_{1}";
	public const string FIXEDSTRING_CHAT_KIND_ONE = "FIXEDSTRING_CHAT_KIND_ONE";
	public const string FIXEDSTRING_CHAT_KIND_TWO = "FIXEDSTRING_CHAT_KIND_TWO";
	public const string FIXEDSTRING_CHAT_KIND_THREE = "FIXEDSTRING_CHAT_KIND_THREE";

	/// <summary>
	/// Money limits for clamping: 999,999,999 is below int.MaxValue (2,147,483,647), so adding two
	/// maximum amounts (1,999,999,998) still fits in an int before clamping.
	/// </summary>
	public const int MONEY_MIN = 0;
	public const int MONEY_MAX = 999999999;
	/// <summary>
	/// Vertical offset in world units applied when placing characters on the ground.
	/// </summary>
	public const float GROUND_ADJUST_Y = 1f;
	public const float SKILL_TARGETING_DIF_Y_MAX = 5f;
	/// <summary>
	/// Zero-valued defaults for ids and kinds where 0 means the default or none.
	/// </summary>
	public const int DEFAULT_RIGHT_WEAPON_NO = 0;
	public const int FEATURE_ID_NOVICE = 0;
	public const int NotCaptureId = 0;
	public const int GACHA_KIND_FREE = 0;
	public const int CATEGORY_KIND_COLLECT_BOOK = 0;
	public const string AVATAR_ACCESSORY_EXTEND_ITEMNO = "AVATAR_ACCESSORY_EXTEND_ITEMNO";
	/// <summary>
	/// static readonly rather than const because C# allows const only for built-in types, not for a
	/// struct like Vector3.
	/// </summary>
	public static readonly Vector3 INIT_PLAYER_POSITION = new Vector3(0f, 0f, 0f);

	/// <summary>Bag slots per item (ConstData DEFAULT_ITEM_SLOT_CAPACITY sets it once loaded).</summary>
	public static int SLOT_CAP = 2;
	/// <summary>
	/// False until code sets it; nothing in this class changes it.
	/// </summary>
	public static bool IsCreating;

	/// <summary>Server groups the world menu offers.</summary>
	public static int[] WorldSelectServerGroups = new int[0];

	/// <summary>The server group of the world-wide (WvW) world.</summary>
	public static int WvWServerNo = -1;

	/// <summary>
	/// Replaces the stored group outright; the last call wins.
	/// </summary>
	public static void SetCustomWvWServerNo(int serverGroupNo)
	{
		WvWServerNo = serverGroupNo;
	}

	public static bool IsWvWServer(int serverGroupNo)
	{
		// While WvWServerNo is still -1, only a group number of -1 matches, so every real group
		// reads as not WvW.
		return serverGroupNo == WvWServerNo;
	}

	/// <summary>Server groups of the sport (match-only) worlds.</summary>
	public static int[] SportServerGroups = new int[0];

	/// <summary>
	/// A linear search of SportServerGroups; with the empty default every group returns false.
	/// </summary>
	public static bool IsSportServer(int serverGroupNo)
	{
		return Array.IndexOf(SportServerGroups, serverGroupNo) >= 0;
	}

	/// <summary>Languages whose players may not trade between accounts, by mail, or enter evolution dungeons.</summary>
	public static LanguageType[] AccountTradeBlockLanguages = new LanguageType[0];
	/// <summary>
	/// Like AccountTradeBlockLanguages, empty by default, so no language is blocked until the array
	/// is assigned.
	/// </summary>
	public static LanguageType[] MailTradeBlockLanguages = new LanguageType[0];
	/// <summary>
	/// Empty by default as well, so evolution dungeons stay open for every language until filled.
	/// </summary>
	public static LanguageType[] EvolutionDungeonBlockLanguages = new LanguageType[0];

	/// <summary>
	/// True only when the language is listed in AccountTradeBlockLanguages.
	/// </summary>
	public static bool CheckAccountTradeBlockLang(LanguageType language)
	{
		return Array.IndexOf(AccountTradeBlockLanguages, language) >= 0;
	}

	/// <summary>
	/// True only when the language is listed in MailTradeBlockLanguages.
	/// </summary>
	public static bool CheckMailTradeBlockLang(LanguageType language)
	{
		return Array.IndexOf(MailTradeBlockLanguages, language) >= 0;
	}

	/// <summary>
	/// True only when the language is listed in EvolutionDungeonBlockLanguages.
	/// </summary>
	public static bool CheckEvolutionDungeonBlockLang(LanguageType language)
	{
		return Array.IndexOf(EvolutionDungeonBlockLanguages, language) >= 0;
	}

	/// <summary>Entrance numbers of a field used on the way back from a dungeon or a PvP field.</summary>
	public static byte GetDungeonEntranceNo()
	{
		// A fixed entrance, whatever field or dungeon the player is leaving.
		return 1;
	}

	public static byte GetPvPEntranceNo()
	{
		// A fixed entrance, different from the dungeon one, so the two return paths arrive at
		// different spots.
		return 2;
	}

	/// <summary>
	/// One key per player and quest: playerNo 12 and questId 345 give "ReportableQuest_12_345".
	/// </summary>
	public static string GetPrefsKey_ReportableQuest(long playerNo, long questId)
	{
		return "ReportableQuest_" + playerNo + "_" + questId;
	}

	/// <summary>The key of a store product id (productIdKey_*), or null.</summary>
	public static string GetProductIdKeyByProductId(string productId)
	{
		// Each key's text is tested as a suffix of the product id in the order 300, 350, 500, 700.
		// For example, "abc_productIdKey_normal500" returns "productIdKey_normal500". None of the
		// four keys ends with another, so at most one can match.
		foreach (string key in new string[] { productIdKey_normal300, productIdKey_normal350, productIdKey_normal500, productIdKey_normal700 })
		{
			// A null productId skips every comparison and falls through to null.
			if (productId != null && productId.EndsWith(key, StringComparison.Ordinal))
			{
				return key;
			}
		}
		// No suffix matched, or the id was null.
		return null;
	}

	/// <summary>Store item type of a product: the monthly courses are subscriptions.</summary>
	public static string GetItemTypeByProductIdForGoogleplay(string productId)
	{
		// Any id ending in one of the four keys is "subs"; every other id, null included, is
		// "inapp".
		return GetProductIdKeyByProductId(productId) != null ? "subs" : "inapp";
	}

	public static void displayMessageS(string title, string message)
	{
		// A null message is replaced by an empty string before the dialog is created.
		UGUI.OkDialog.Create(null, title, message ?? string.Empty);
	}

	public static void displayResultS(object result)
	{
		// Debug.Log prints the object's ToString result in the log.
		Debug.Log(result);
	}

	/// <summary>
	/// From here each value is the text that is looked up, so editing a value changes what is
	/// found, while renaming only the member leaves lookups as they were.
	/// </summary>
	public const string ACTION_ITEMCASE_WINDOW = "ACTION_ITEMCASE_WINDOW";
	public const string APIWAIT_PANEL_PATH = "APIWAIT_PANEL_PATH";
	public const string AROUSAL_MAX_COUNT = "AROUSAL_MAX_COUNT";
	public const string AROUSAL_STONE_LEVEL_TABLE = "AROUSAL_STONE_LEVEL_TABLE";
	public const string AUCTION_ADD_NUM_COURSE_300 = "AUCTION_ADD_NUM_COURSE_300";
	public const string AUCTION_ADD_NUM_COURSE_500 = "AUCTION_ADD_NUM_COURSE_500";
	public const string AUCTION_ADD_NUM_COURSE_700 = "AUCTION_ADD_NUM_COURSE_700";
	public const string AUCTION_ADD_NUM_COURSE_ALL = "AUCTION_ADD_NUM_COURSE_ALL";
	public const string AUCTION_DISPLAY_INTERVAL = "AUCTION_DISPLAY_INTERVAL";
	public const string AUCTION_SEARCH_EQUIP_LV_SETTING = "AUCTION_SEARCH_EQUIP_LV_SETTING";
	public const string AVATARRECYCLE_USE_ITEMNO = "AVATARRECYCLE_USE_ITEMNO";
	public const string AVATAR_ACCESSORY_EXPANSION = "AVATAR_ACCESSORY_EXPANSION";
	public const string AVATAR_WAREHOUSE_ONE_TRANSFER_MAX = "AVATAR_WAREHOUSE_ONE_TRANSFER_MAX";
	public const string AVATAR_WAREHOUSE_SHOP_BUTTON_FLAG = "AVATAR_WAREHOUSE_SHOP_BUTTON_FLAG";
	public const string AVATAR_WAREHOUSE_SHOP_ONE_TRANSFER_MAX = "AVATAR_WAREHOUSE_SHOP_ONE_TRANSFER_MAX";
	public const string AvabelSettingFileCDNURL = "AvabelSettingFileCDNURL";
	public const string BACK_BUTTON_NAME = "BACK_BUTTON_NAME";
	public const string BACK_BUTTON_TEXT = "BACK_BUTTON_TEXT";
	public const string BAG_ITEM_STACK_ADD_COURSE_300 = "BAG_ITEM_STACK_ADD_COURSE_300";
	public const string BAG_ITEM_STACK_ADD_COURSE_500 = "BAG_ITEM_STACK_ADD_COURSE_500";
	public const string BAG_ITEM_STACK_ADD_COURSE_700 = "BAG_ITEM_STACK_ADD_COURSE_700";
	public const string BAG_ITEM_STACK_ADD_COURSE_ALL = "BAG_ITEM_STACK_ADD_COURSE_ALL";
	public const string BAG_LIMIT_NUM_COURSE_300 = "BAG_LIMIT_NUM_COURSE_300";
	public const string BAG_LIMIT_NUM_COURSE_500 = "BAG_LIMIT_NUM_COURSE_500";
	public const string BAG_LIMIT_NUM_COURSE_700 = "BAG_LIMIT_NUM_COURSE_700";
	public const string BAG_LIMIT_NUM_COURSE_ALL = "BAG_LIMIT_NUM_COURSE_ALL";
	public const string BANK_DEPOSIT_COMMISSION = "BANK_DEPOSIT_COMMISSION";
	public const string BANK_DEPOSIT_MIN_MONEY = "BANK_DEPOSIT_MIN_MONEY";
	public const string BANK_STORED_MAX = "BANK_STORED_MAX";
	/// <summary>
	/// Ends in a slash, so a resource name appended to it forms a path directly.
	/// </summary>
	public const string BAR_RES_PATH_HEAD = "BAR_RES_PATH_HEAD/";
	public const string BLACKLIST_BAR_PATH = "BLACKLIST_BAR_PATH";
	public const string BLACKLIST_DETAIL_WINDOW_PATH = "BLACKLIST_DETAIL_WINDOW_PATH";
	public const string BLACK_LIST_SEARCH_WINDOW_PATH = "BLACK_LIST_SEARCH_WINDOW_PATH";
	public const string BUFFEX_ACCOUNT_COURSE_300 = "BUFFEX_ACCOUNT_COURSE_300";
	public const string BUFFEX_ACCOUNT_COURSE_500 = "BUFFEX_ACCOUNT_COURSE_500";
	public const string BUFFEX_ACCOUNT_COURSE_700 = "BUFFEX_ACCOUNT_COURSE_700";
	public const string BUFFEX_ITEM_USE_LIMIT = "BUFFEX_ITEM_USE_LIMIT";
	public const string BUFFEX_TWEET_BUFF_ID = "BUFFEX_TWEET_BUFF_ID";
	public const string BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_BACK_BUTTON = "BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_BACK_BUTTON";
	public const string BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_OK_BUTTON = "BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_OK_BUTTON";
	/// <summary>
	/// A hierarchy prefix with a trailing slash; child names are appended to it.
	/// </summary>
	public const string BattleRoomRoot = "BattleRoomRoot/";
	public const string CANVAS_PATH = "CANVAS_PATH";
	public const string CHALLE_DUN_REWARD_SPACE = "CHALLE_DUN_REWARD_SPACE";
	public const string CHALLE_DUN_REWARD_SPACE_X = "CHALLE_DUN_REWARD_SPACE_X";
	public const string CHALLE_DUN_REWARD_SPACE_Y = "CHALLE_DUN_REWARD_SPACE_Y";
	public const string CHALLE_DUN_REWARD_SPACE_Z = "CHALLE_DUN_REWARD_SPACE_Z";
	public const string CHALLE_DUN_START_WAIT_TIME = "CHALLE_DUN_START_WAIT_TIME";
	public const string CHANGE_FIELD_INVINCIBLE_TIME = "CHANGE_FIELD_INVINCIBLE_TIME";
	/// <summary>
	/// Unlike the key constants, the value is a scene name, not the member's name.
	/// </summary>
	public const string CHARACTER_CREATE_SCENE_NAME = "CharacterCreateScene";
	public const string CHARACTER_DELETE_LIMIT = "CHARACTER_DELETE_LIMIT";
	public const string CHARACTER_FRAME_MAX_COUNT = "CHARACTER_FRAME_MAX_COUNT";
	public const string CHARACTER_SELECT_NOTICE_KEY = "CHARACTER_SELECT_NOTICE_KEY";
	public const string CHARACTER_SELECT_VISITED_KEY = "CHARACTER_SELECT_VISITED_KEY";
	public const string CHARA_SETTING_KEY_SUFFIX = "CHARA_SETTING_KEY_SUFFIX";
	/// <summary>The fixed phrases' key and files as FixedChatListAcquisiton reads them (cache path + "/FixedStrings1".."3").</summary>
	public const string CHAT_COUNTER = Define.TemporarySavePath;
	/// <summary>
	/// The three phrase file names sort as ONE, THREE, TWO here, but the digit in each value gives
	/// the real order: 1, 3 and 2.
	/// </summary>
	public const string CHAT_LIST_0_ONE = "FixedStrings1";
	public const string CHAT_LIST_0_THREE = "FixedStrings3";
	public const string CHAT_LIST_0_TWO = "FixedStrings2";
	public const string CHR_FRAME_EXTENSION_ITEM_NO = "CHR_FRAME_EXTENSION_ITEM_NO";
	public const string COIN_BUY_WEB_PAGE = "COIN_BUY_WEB_PAGE";
	public const string COLLECT_BOOK_COPY_PAPER_ITEM_ID = "COLLECT_BOOK_COPY_PAPER_ITEM_ID";
	public const string COLLECT_BOOK_WHITE_PAPER_ITEM_ID = "COLLECT_BOOK_WHITE_PAPER_ITEM_ID";
	public const string CONNECT_WINDOW_PATH = "CONNECT_WINDOW_PATH";
	public const string COUNT_SETTINGWINDOW_PREFAB_NAME = "COUNT_SETTINGWINDOW_PREFAB_NAME";
	public const string CREATESUCCESS_CATEGORY_PATH = "CREATESUCCESS_CATEGORY_PATH";
	public const string CREATESUCCESS_ONEMORE_PATH = "CREATESUCCESS_ONEMORE_PATH";
	public const string CREATESUCCESS_PATH = "CREATESUCCESS_PATH";
	public const string CREATE_WEP_CONFIRM_WINDOW = "CREATE_WEP_CONFIRM_WINDOW";
	public const string CREATE_WEP_SELECT_WINDOW = "CREATE_WEP_SELECT_WINDOW";
	public const string CREATE_WEP_TYPE_SELECT_WINDOW = "CREATE_WEP_TYPE_SELECT_WINDOW";
	public const string CRM0101_PATH = "CRM0101_PATH";
	public const string CRYSTALCASE_LIMIT_EQUIP_LV = "CRYSTALCASE_LIMIT_EQUIP_LV";
	public const string CRYSTALCASE_LIMIT_EXTEND_ITEM = "CRYSTALCASE_LIMIT_EXTEND_ITEM";
	public const string CRYSTALCASE_LIMIT_EXTEND_MAX = "CRYSTALCASE_LIMIT_EXTEND_MAX";
	public const string CRYSTALCASE_RELEASE_LV = "CRYSTALCASE_RELEASE_LV";
	public const string DEATH_WAIT_SECOND = "DEATH_WAIT_SECOND";
	public const string DEFAULT_ITEMS_SET_NO = "DEFAULT_ITEMS_SET_NO";
	public const string DEFAULT_ITEM_SLOT_CAPACITY = "DEFAULT_ITEM_SLOT_CAPACITY";
	public const string DEFAULT_VOICE_PACK = "DEFAULT_VOICE_PACK";
	public const string DEFENSE_START_WAIT_TIME = "DEFENSE_START_WAIT_TIME";
	public const string DELETE_BUTTON_NAME = "DELETE_BUTTON_NAME";
	public const string DP_MAX = "DP_MAX";
	public const string DP_REPAIR_TIME = "DP_REPAIR_TIME";
	public const string DROP_RATE_COURSE_300 = "DROP_RATE_COURSE_300";
	public const string DROP_RATE_COURSE_500 = "DROP_RATE_COURSE_500";
	public const string DROP_RATE_COURSE_700 = "DROP_RATE_COURSE_700";
	public const string DROP_RATE_COURSE_ALL = "DROP_RATE_COURSE_ALL";
	public const string DUNGEON_POINT_REPAIR_ITEM = "DUNGEON_POINT_REPAIR_ITEM";
	public const string ELEMENTCASE_LIMIT_EXTEND_ITEM = "ELEMENTCASE_LIMIT_EXTEND_ITEM";
	public const string ELEMENTCASE_LIMIT_EXTEND_MAX = "ELEMENTCASE_LIMIT_EXTEND_MAX";
	public const string ELEMENTCASE_RELEASE_LV = "ELEMENTCASE_RELEASE_LV";
	public const string ELEMENT_CASE_ITEM_RESTORE_MENU_PATH = "ELEMENT_CASE_ITEM_RESTORE_MENU_PATH";
	public const string EQUIP_EVO_SUCESS_ITEM = "EQUIP_EVO_SUCESS_ITEM";
	public const string EQUIP_SET_DEFAULT_SET_NO_MAX = "EQUIP_SET_DEFAULT_SET_NO_MAX";
	public const string EQUIP_SET_FILED_NO_MARKAR = "EQUIP_SET_FILED_NO_MARKAR";
	public const string EQUIP_UPGRADE_SELECT_ITEM_MAX = "EQUIP_UPGRADE_SELECT_ITEM_MAX";
	public const string EVOLUTIONLEVEL_SAVE_ITEM = "EVOLUTIONLEVEL_SAVE_ITEM";
	public const string EXP_RATE_COURSE_300 = "EXP_RATE_COURSE_300";
	public const string EXP_RATE_COURSE_500 = "EXP_RATE_COURSE_500";
	public const string EXP_RATE_COURSE_700 = "EXP_RATE_COURSE_700";
	public const string EXP_RATE_COURSE_ALL = "EXP_RATE_COURSE_ALL";
	public const string FIRST_GIFT_PET_NO = "FIRST_GIFT_PET_NO";
	public const string FIRST_JOB_CHANGE_LV = "FIRST_JOB_CHANGE_LV";
	public const string FIRST_LOGIN_PLEASE_TOUCH = "FIRST_LOGIN_PLEASE_TOUCH";
	/// <summary>
	/// A bare slash, the separator between the save path and a phrase file name.
	/// </summary>
	public const string FIXEDSTRING_SYSTEMPATH = "/";
	public const string FRIEND_MAX_MEMBER_CONST_NAME = "FRIEND_MAX_MEMBER_CONST_NAME";
	public const string GACHA_RARE_GET_THRESHOLD_ITEM_RANK = "GACHA_RARE_GET_THRESHOLD_ITEM_RANK";
	public const string GUILD_BULLET_BOARD_LOG_MAX_COUNT = "GUILD_BULLET_BOARD_LOG_MAX_COUNT";
	public const string GUILD_BULLET_BOARD_MSG_MAX_COUNT = "GUILD_BULLET_BOARD_MSG_MAX_COUNT";
	public const string GUILD_CREATE_COST_MONEY = "GUILD_CREATE_COST_MONEY";
	public const string GUILD_CREATE_NEED_LV = "GUILD_CREATE_NEED_LV";
	public const string GUILD_DEFAULT_MAX_MEMBER_CONST_NAME = "GUILD_DEFAULT_MAX_MEMBER_CONST_NAME";
	public const string GUILD_GUARDIAN_CAGE_COUNT = "GUILD_GUARDIAN_CAGE_COUNT";
	public const string GUILD_ROOM_CREATE_GP = "GUILD_ROOM_CREATE_GP";
	public const string GUILD_ROOM_CREATE_RANK = "GUILD_ROOM_CREATE_RANK";
	public const string GUILD_ROOM_FARM_SHORTENING_ITEM = "GUILD_ROOM_FARM_SHORTENING_ITEM";
	public const string GUILD_SKILL_DETAIL = "GUILD_SKILL_DETAIL";
	public const string GUILD_SKILL_DETAIL_CLOSE = "GUILD_SKILL_DETAIL_CLOSE";
	public const string GUILD_SKILL_DETAIL_LEARN = "GUILD_SKILL_DETAIL_LEARN";
	public const string GUILD_SKILL_DETAIL_USE = "GUILD_SKILL_DETAIL_USE";
	public const string GUILD_STYLE_SECOND_CHOICE_RATE = "GUILD_STYLE_SECOND_CHOICE_RATE";
	public const string GUILD_STYLE_THIRD_CHOICE_RATE = "GUILD_STYLE_THIRD_CHOICE_RATE";
	public const string GUILD_SUB_MASTER_MAX = "GUILD_SUB_MASTER_MAX";
	public const string GUIlD_ROOM_RENTAL_COST_BASE_VALUE = "GUIlD_ROOM_RENTAL_COST_BASE_VALUE";
	public const string HAIR_SALON_MAKEUP_STONE_NO = "HAIR_SALON_MAKEUP_STONE_NO";
	/// <summary>
	/// Like the other constants ending in a slash, it is a prefix meant to have a name appended.
	/// </summary>
	public const string HIERARCHY_OBJ_PATH = "HIERARCHY_OBJ_PATH/";
	public const string HOME_RETURN_WAIT_SEC = "HOME_RETURN_WAIT_SEC";
	public const string IMAGE_BALLON_STOP = "IMAGE_BALLON_STOP";
	public const string IMAGE_ORDER_BACK = "IMAGE_ORDER_BACK";
	public const string ITEM_USED_COOL_TIME = "ITEM_USED_COOL_TIME";
	public const string JOBEXP_RATE_COURSE_300 = "JOBEXP_RATE_COURSE_300";
	public const string JOBEXP_RATE_COURSE_500 = "JOBEXP_RATE_COURSE_500";
	public const string JOBEXP_RATE_COURSE_700 = "JOBEXP_RATE_COURSE_700";
	public const string JOBEXP_RATE_COURSE_ALL = "JOBEXP_RATE_COURSE_ALL";
	public const string KEY_DELETE_COUNT_WINDOW = "KEY_DELETE_COUNT_WINDOW";
	public const string KEY_OK_WINDOW = "KEY_OK_WINDOW";
	public const string KEY_OK_YES_NO_WINDOW = "KEY_OK_YES_NO_WINDOW";
	public const string KEY_YES_NO_WINDOW = "KEY_YES_NO_WINDOW";
	public const string KIND_BUTTON = "KIND_BUTTON";
	public const string LEAGUE_GV_NEED_CHARACATER_LV = "LEAGUE_GV_NEED_CHARACATER_LV";
	public const string LEAGUE_GV_NEED_GUILD_RANK = "LEAGUE_GV_NEED_GUILD_RANK";
	public const string LEAGUE_MATCHING_V2_DATE = "LEAGUE_MATCHING_V2_DATE";
	public const string LEAGUE_MATCHING_V2_DATE_DEBUG = "LEAGUE_MATCHING_V2_DATE_DEBUG";
	public const string LEAGUE_RANKING_REWARD_NEED_COUNT = "LEAGUE_RANKING_REWARD_NEED_COUNT";
	public const string LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE = "LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE";
	public const string LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE_DEBUG = "LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE_DEBUG";
	public const string LEAGUE_STAMINA_MAX = "LEAGUE_STAMINA_MAX";
	public const string LEAGUE_STAMINA_RECOVER_ITEM = "LEAGUE_STAMINA_RECOVER_ITEM";
	public const string LEAGUE_STAMINA_RECOVER_TIME = "LEAGUE_STAMINA_RECOVER_TIME";
	public const string LEAGUE_TICKET_USE_LIMIT = "LEAGUE_TICKET_USE_LIMIT";
	/// <summary>
	/// The value is a UI object name that differs from the member name, so matching uses that
	/// object name.
	/// </summary>
	public const string LINKIN_BUTTON_NAME = "CuiAvatarResultCharaSelectBar";
	public const string LOGIN_BUTTON_NAME = "LOGIN_BUTTON_NAME";
	public const string LOGIN_NOTIFY_DISABLE = "LOGIN_NOTIFY_DISABLE";
	public const string LOG_FILE_NONE = "LOG_FILE_NONE";
	public const string MAIL_APPEND_ADD_NUM_COURSE_300 = "MAIL_APPEND_ADD_NUM_COURSE_300";
	public const string MAIL_APPEND_ADD_NUM_COURSE_500 = "MAIL_APPEND_ADD_NUM_COURSE_500";
	public const string MAIL_APPEND_ADD_NUM_COURSE_700 = "MAIL_APPEND_ADD_NUM_COURSE_700";
	public const string MAIL_APPEND_ADD_NUM_COURSE_ALL = "MAIL_APPEND_ADD_NUM_COURSE_ALL";
	public const string MAIL_PROTECT_MAX = "MAIL_PROTECT_MAX";
	public const string MAIN_TOWER_TRANSPORTER_LEVEL_BAR_PREFAB_PATH = "MAIN_TOWER_TRANSPORTER_LEVEL_BAR_PREFAB_PATH";
	public const string MAIN_TOWER_TRANSPORTER_LEVEL_WINDOW_PREFAB_PATH = "MAIN_TOWER_TRANSPORTER_LEVEL_WINDOW_PREFAB_PATH";
	public const string MAIN_TOWER_TRANSPORT_ITEM_NO = "MAIN_TOWER_TRANSPORT_ITEM_NO";
	public const string MAX_SHORTCUT = "MAX_SHORTCUT";
	public const string MOB_HIDE_ON_OFF_FLAG = "MOB_HIDE_ON_OFF_FLAG";
	public const string MODAL_UI_ROOT_PATH = "MODAL_UI_ROOT_PATH";
	public const string MODAL_WINDOW = "MODAL_WINDOW";
	public const string MOVIE_WEB_PREFAB_NAME = "MOVIE_WEB_PREFAB_NAME";
	public const string MULTIPLE_CREATE_ITEM_MAX = "MULTIPLE_CREATE_ITEM_MAX";
	public const string MY_ROOM_MAX_USER_FROM_PROFILE = "MY_ROOM_MAX_USER_FROM_PROFILE";
	public const string MY_ROOM_SHORTENING_ITEM = "MY_ROOM_SHORTENING_ITEM";
	public const string MarketURL = "MarketURL";
	public const string NAME_CANCEL_BUTTON = "NAME_CANCEL_BUTTON";
	public const string NAME_INPUT_BACKGROUND = "NAME_INPUT_BACKGROUND";
	public const string NAME_INPUT_NAME = "NAME_INPUT_NAME";
	public const string NOVICE_CHANGE_JOB_MAX_LV = "NOVICE_CHANGE_JOB_MAX_LV";
	public const string NOVICE_CHANGE_JOB_MIN_LV = "NOVICE_CHANGE_JOB_MIN_LV";
	public const string NOVICE_CHANGE_JOB_POSITION_A = "NOVICE_CHANGE_JOB_POSITION_A";
	public const string NOVICE_CHANGE_JOB_POSITION_B = "NOVICE_CHANGE_JOB_POSITION_B";
	public const string NOVICE_CHANGE_JOB_POSITION_C = "NOVICE_CHANGE_JOB_POSITION_C";
	public const string OK_BUTTON_TEXT = "OK_BUTTON_TEXT";
	public const string OPTION_CHAT_SETTINGINPUTBAR_PREFAB = "OPTION_CHAT_SETTINGINPUTBAR_PREFAB";
	public const string OPTION_CHAT_SETTING_INPUT_BAR = "OPTION_CHAT_SETTING_INPUT_BAR";
	public const string OPTION_CHAT_SETTING_INPUT_BAR_CLICK = "OPTION_CHAT_SETTING_INPUT_BAR_CLICK";
	public const string OPTION_CHAT_SETTING_INPUT_WINDOW = "OPTION_CHAT_SETTING_INPUT_WINDOW";
	public const string OPTION_CHAT_SETTING_WINDOW = "OPTION_CHAT_SETTING_WINDOW";
	public const string PARTY_MAX_MEMBER_CONST_NAME = "PARTY_MAX_MEMBER_CONST_NAME";
	public const string PATH_COMMON_OK_WINDOW = "PATH_COMMON_OK_WINDOW";
	public const string PATH_SKILL_BAR = "PATH_SKILL_BAR";
	public const string PETMANAGE_OK_BTN_NAME = "PETMANAGE_OK_BTN_NAME";
	public const string PET_CHOOSE_FUSION_MENU_PATH = "PET_CHOOSE_FUSION_MENU_PATH";
	public const string PET_CHOOSE_MENU_PATH = "PET_CHOOSE_MENU_PATH";
	public const string PET_FIRST_GAIN_ACHIEVE_NO = "PET_FIRST_GAIN_ACHIEVE_NO";
	public const string PET_FUSION_BUNDLE_BONUS = "PET_FUSION_BUNDLE_BONUS";
	public const string PET_FUSION_CAMPAIGN_VALUE = "PET_FUSION_CAMPAIGN_VALUE";
	public const string PET_FUSION_LIMIT_NUM = "PET_FUSION_LIMIT_NUM";
	public const string PET_SELL_IREM = "PET_SELL_IREM";
	public const string PET_SYNTHESIS_WINDOW_BTN_NAME = "PET_SYNTHESIS_WINDOW_BTN_NAME";
	public const string PREFAB_NAME_OK_WINDOW = "PREFAB_NAME_OK_WINDOW";
	public const string PREFAB_NAME_SECOND_JOB_CHANGE_SKILL_NODE = "PREFAB_NAME_SECOND_JOB_CHANGE_SKILL_NODE";
	public const string PREFAB_PACH_NAME_FRIEND_ATTACH_MAIL = "PREFAB_PACH_NAME_FRIEND_ATTACH_MAIL";
	public const string PREFAB_PATH = "PREFAB_PATH";
	public const string PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT = "PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT";
	public const string PREMIUM_TICKET_ITEM_NO = "PREMIUM_TICKET_ITEM_NO";
	public const string PRIO_REVIVAL_ITEM_NO = "PRIO_REVIVAL_ITEM_NO";
	public const string PRODUCT_ASSET_SCROLL_BAR_PATH = "PRODUCT_ASSET_SCROLL_BAR_PATH";
	public const string PV_INVINCIBLE_TIME = "PV_INVINCIBLE_TIME";
	public const string PV_ITEM_USED_COOL_TIME = "PV_ITEM_USED_COOL_TIME";
	public const string PV_RANKING_RULE_WAIT_TIME = "PV_RANKING_RULE_WAIT_TIME";
	public const string PlannerSettingFileURL = "PlannerSettingFileURL";
	public const string PlannerSettingFileURLForDevelop = "PlannerSettingFileURLForDevelop";
	public const string QUEST_ACCEPT_MAX = "QUEST_ACCEPT_MAX";
	public const string QUEST_OPEN_ITEM = "QUEST_OPEN_ITEM";
	public const string RECHANGE_JOB_MAX_LV = "RECHANGE_JOB_MAX_LV";
	public const string RECYCLE_GAIN_ITEM_NO = "RECYCLE_GAIN_ITEM_NO";
	public const string RECYCLE_NEED_AVATAR_COUNT = "RECYCLE_NEED_AVATAR_COUNT";
	public const string REFRESH_SKILL_CHARGE_TIME_MAX = "REFRESH_SKILL_CHARGE_TIME_MAX";
	public const string REFRESH_SKILL_REST_TIME_MAX = "REFRESH_SKILL_REST_TIME_MAX";
	public const string REINCARNATION_COST_ITEM_NO = "REINCARNATION_COST_ITEM_NO";
	public const string REINCARNATION_COUNT_MAX = "REINCARNATION_COUNT_MAX";
	public const string REINCARNATION_REDUCE_UNIT = "REINCARNATION_REDUCE_UNIT";
	public const string RENAME_BUTTON_NAME_1 = "RENAME_BUTTON_NAME_1";
	/// <summary>
	/// Ends with a slash for appending a prefab name.
	/// </summary>
	public const string RESOUCE_PREFAB_PATH = "RESOUCE_PREFAB_PATH/";
	public const string RESOURCE_PATH_EFFECT = "RESOURCE_PATH_EFFECT/";
	public const string RESOURCE_PATH_MOB = "RESOURCE_PATH_MOB/";
	public const string RESOURCE_PATH_PET = "RESOURCE_PATH_PET/";
	public const string RESOURCE_PREFAB_FRIENDMAILLISTBAR_PATH = "RESOURCE_PREFAB_FRIENDMAILLISTBAR_PATH";
	public const string REVIVAL_ITEM_NO = "REVIVAL_ITEM_NO";
	public const string REVIVAL_ITEM_PREFAB_PATH = "REVIVAL_ITEM_PREFAB_PATH";
	public const string REWARD_JUDGE_ITEM_NO = "REWARD_JUDGE_ITEM_NO";
	public const string SECOND_JOBCHANGE_LEVEL = "SECOND_JOBCHANGE_LEVEL";
	public const string SECOND_JOBCHANGE_NEED_JEXP = "SECOND_JOBCHANGE_NEED_JEXP";
	public const string SECOND_JOBCHANGE_UNLOCK_ITEM_NO = "SECOND_JOBCHANGE_UNLOCK_ITEM_NO";
	public const string SHORTCUT_EQUIP_COOL_TIME = "SHORTCUT_EQUIP_COOL_TIME";
	public const string SHORTCUT_MAX_PAGE_COURSE_ALL = "SHORTCUT_MAX_PAGE_COURSE_ALL";
	public const string SIEGE_HOLD_TIME = "SIEGE_HOLD_TIME";
	public const string SIEGE_HOLD_WEEKDAY = "SIEGE_HOLD_WEEKDAY";
	public const string SIEGE_ITEM_USED_COOL_TIME = "SIEGE_ITEM_USED_COOL_TIME";
	public const string SIEGE_NON_ENTREE_TIME = "SIEGE_NON_ENTREE_TIME";
	public const string SIEGE_REGENE_NPC_NO = "SIEGE_REGENE_NPC_NO";
	public const string SIEGE_START_INVINCIBLE_TIME = "SIEGE_START_INVINCIBLE_TIME";
	public const string STALL_ABLE_LEVEL = "STALL_ABLE_LEVEL";
	public const string STATIC_UI_ROOT_PATH = "STATIC_UI_ROOT_PATH/";
	public const string STATUS_PARAM_CAP = "STATUS_PARAM_CAP";
	public const string STB0302_PATH = "STB0302_PATH";
	public const string TABLE_MENU_Distance_KEY = "TABLE_MENU_Distance_KEY";
	public const string TECH_BATTLE_START_WAIT_TIME = "TECH_BATTLE_START_WAIT_TIME";
	public const string TEX_NAME_GACHA_LINEUP = "TEX_NAME_GACHA_LINEUP";
	public const string TEX_NAME_GACHA_PRESENT = "TEX_NAME_GACHA_PRESENT";
	public const string THIRD_JOBCHANGE_LEVEL = "THIRD_JOBCHANGE_LEVEL";
	public const string THIRD_JOB_BAR_PREF_NAME = "THIRD_JOB_BAR_PREF_NAME";
	public const string THIRD_JOB_CHANGE_CLOSE_BUTTON = "THIRD_JOB_CHANGE_CLOSE_BUTTON";
	public const string THIRD_JOB_CHANGE_HELP_BUTTON = "THIRD_JOB_CHANGE_HELP_BUTTON";
	public const string THIRD_JOB_CHANGE_MENU_BAR_NAME = "THIRD_JOB_CHANGE_MENU_BAR_NAME";
	public const string THIRD_JOB_CHANGE_OK_BUTTON = "THIRD_JOB_CHANGE_OK_BUTTON";
	public const string THIRD_JOB_CHANGE_SKILLLIST_BUTTON = "THIRD_JOB_CHANGE_SKILLLIST_BUTTON";
	public const string THIRD_JOB_RELEASE = "THIRD_JOB_RELEASE";
	public const string TIME_LIMIT_UI_RESOURCE_PATH = "TIME_LIMIT_UI_RESOURCE_PATH";
	/// <summary>
	/// A scene name like CHARACTER_CREATE_SCENE_NAME, not a key equal to the member name.
	/// </summary>
	public const string TITLE_SCENE_NAME = "TitleScene";
	public const string TOTAL_POINT_RANKING_EVENT_MY_RANKING_RANGE = "TOTAL_POINT_RANKING_EVENT_MY_RANKING_RANGE";
	public const string TOTAL_POINT_RANKING_EVENT_RANKING_TOP = "TOTAL_POINT_RANKING_EVENT_RANKING_TOP";
	public const string TOTAL_POINT_RANKING_EVENT_RECOVER_ITEM_NO = "TOTAL_POINT_RANKING_EVENT_RECOVER_ITEM_NO";
	public const string TOTAL_POINT_RANKING_EVENT_STAMINA_MAX = "TOTAL_POINT_RANKING_EVENT_STAMINA_MAX";
	public const string TO_CLOSE = "TO_CLOSE";
	public const string TRADE_ADD_NUM_COURSE_300 = "TRADE_ADD_NUM_COURSE_300";
	public const string TRADE_ADD_NUM_COURSE_500 = "TRADE_ADD_NUM_COURSE_500";
	public const string TRADE_ADD_NUM_COURSE_700 = "TRADE_ADD_NUM_COURSE_700";
	public const string TRADE_ADD_NUM_COURSE_ALL = "TRADE_ADD_NUM_COURSE_ALL";
	public const string TRADE_CONTENT_SELECT_WINDOW_ASSET = "TRADE_CONTENT_SELECT_WINDOW_ASSET";
	public const string TRADE_NUM_POSSIBLE = "TRADE_NUM_POSSIBLE";
	public const string TUTORIAL_AFTER_HOME = "TUTORIAL_AFTER_HOME";
	public const string UI_AROUSAL = "UI_AROUSAL";
	public const string UI_AROUSAL_PATH = "UI_AROUSAL_PATH";
	public const string UI_BACK_BUTTON = "UI_BACK_BUTTON";
	public const string UI_COMMON_EFFECT_FRAME_SPRITE_NAME = "UI_COMMON_EFFECT_FRAME_SPRITE_NAME";
	public const string UI_COMMON_NORMAL_FRAME_SPRITE_NAME = "UI_COMMON_NORMAL_FRAME_SPRITE_NAME";
	public const string UI_EQUIP_AVATAR_WINDOW = "UI_EQUIP_AVATAR_WINDOW";
	public const string UI_EQUIP_WINDOW = "UI_EQUIP_WINDOW";
	/// <summary>
	/// A path prefix ending in a slash, joined directly with a child name.
	/// </summary>
	public const string UI_FIELD_PATH = "UI_FIELD_PATH/";
	public const string UI_OBJ_ACTIVE_NAME = "UI_OBJ_ACTIVE_NAME";
	public const string UI_PART_PATH_CREATE_COM_SELECT = "UI_PART_PATH_CREATE_COM_SELECT";
	/// <summary>The call a weapon bar makes on its window when touched (CreateWepSelectWindow.BarClick, its SELECT_METHOD_NAME).</summary>
	public const string UI_PART_PATH_CREATE_SELECT_BAR = "BarClick";
	public const string UI_PATH_ACHIEV_ALL_GAIN_RESULT_MENU = "UI_PATH_ACHIEV_ALL_GAIN_RESULT_MENU";
	public const string UI_RECYCLE_BUTTON = "UI_RECYCLE_BUTTON";
	public const string UI_ROOT_SUB_PATH = "UI_ROOT_SUB_PATH/";
	public const string UI_STRING_COMMON_DLG_footer_frame = "UI_STRING_COMMON_DLG_footer_frame";
	public const string UI_STRING_COMMON_LIST_dialog_frame = "UI_STRING_COMMON_LIST_dialog_frame";
	public const string UI_WINDOW_PATH = "UI_WINDOW_PATH";
	public const string USER_INTERFACE_PATH = "USER_INTERFACE_PATH/";
	public const string USER_RAID_MAX_NUM = "USER_RAID_MAX_NUM";
	public const string USER_RAID_RECEPTION_FIELD_NO = "USER_RAID_RECEPTION_FIELD_NO";
	public const string USER_RAID_REWARD_NPC_NO = "USER_RAID_REWARD_NPC_NO";
	public const string USE_GVG_LEAGUE_UI = "USE_GVG_LEAGUE_UI";
	public const string USE_LEAGUE_INSPECTOR_UI = "USE_LEAGUE_INSPECTOR_UI";
	public const string USE_LEAGUE_UI = "USE_LEAGUE_UI";
	public const string USE_MOB_DEAD_TRANSPARENT_EFFECT = "USE_MOB_DEAD_TRANSPARENT_EFFECT";
	public const string USE_NEW_SORT_FILTER_CRYSTAL_CASE = "USE_NEW_SORT_FILTER_CRYSTAL_CASE";
	public const string USE_NEW_SORT_FILTER_GARAGE = "USE_NEW_SORT_FILTER_GARAGE";
	public const string USE_NEW_SORT_FILTER_MAIL_APPEND = "USE_NEW_SORT_FILTER_MAIL_APPEND";
	public const string USE_NEW_SORT_FILTER_SHOPBOX = "USE_NEW_SORT_FILTER_SHOPBOX";
	public const string USE_NEW_SORT_FILTER_STSTALL_SELL = "USE_NEW_SORT_FILTER_STSTALL_SELL";
	public const string USE_NEW_USER_RAID_NOTIFY = "USE_NEW_USER_RAID_NOTIFY";
	public const string UserAgentLayout = "UserAgentLayout";
	public const string WAREHOUSE_CLOSEBUTTON_NAME = "WAREHOUSE_CLOSEBUTTON_NAME";
	public const string WAREHOUSE_CONFIRMBUTTON_NAME = "WAREHOUSE_CONFIRMBUTTON_NAME";
	public const string WAREHOUSE_ITEM_STACK_ADD_COURSE_300 = "WAREHOUSE_ITEM_STACK_ADD_COURSE_300";
	public const string WAREHOUSE_ITEM_STACK_ADD_COURSE_500 = "WAREHOUSE_ITEM_STACK_ADD_COURSE_500";
	public const string WAREHOUSE_ITEM_STACK_ADD_COURSE_700 = "WAREHOUSE_ITEM_STACK_ADD_COURSE_700";
	public const string WAREHOUSE_ITEM_STACK_ADD_COURSE_ALL = "WAREHOUSE_ITEM_STACK_ADD_COURSE_ALL";
	public const string WAREHOUSE_OKBUTTON_NAME = "WAREHOUSE_OKBUTTON_NAME";
	public const string WAREHOUSE_SELELCT_CONTAINER_PATH = "WAREHOUSE_SELELCT_CONTAINER_PATH";
	public const string WARRICK_SYSTEM_MSG_RIGHT_KH = "WARRICK_SYSTEM_MSG_RIGHT_KH";
	public const string WEBAPI_SHOP_ITEM_DETAIL = "WEBAPI_SHOP_ITEM_DETAIL";
	public const string WEBAPI_SHOP_ITEM_PARAM = "WEBAPI_SHOP_ITEM_PARAM";
	public const string WEB_VIEW_SHOP_WINDOW_PREFAB_NAME = "WEB_VIEW_SHOP_WINDOW_PREFAB_NAME";
	public const string WINDOW_FRIENDMAIL_PATH = "WINDOW_FRIENDMAIL_PATH";
	public const string WVW_LOGIN_BUTTON_NAME = "WVW_LOGIN_BUTTON_NAME";
	public const string WVW_RESCUE_COMMAND_NO = "WVW_RESCUE_COMMAND_NO";
	public const string WVW_RETURN_LOBBY_TIME_COUNT = "WVW_RETURN_LOBBY_TIME_COUNT";
	public const string WVW_RETURN_LOBBY_WINDOW_PATH = "WVW_RETURN_LOBBY_WINDOW_PATH";
	public const string WebAPIDistributionCode = "WebAPIDistributionCode";
	public const string WebAPIPlatformCode = "WebAPIPlatformCode";
	public const string WebAPI_5_7_SERVER_URL = "WebAPI_5_7_SERVER_URL";
	public const string WebAPI_5_8_4_SERVER_URL = "WebAPI_5_8_4_SERVER_URL";
	public const string WebAPI_5_9_SERVER_URL = "WebAPI_5_9_SERVER_URL";
	public const string WebAPI_6_0_SERVER_URL = "WebAPI_6_0_SERVER_URL";
	public const string YES_NO_WINDOW_PATH = "YES_NO_WINDOW_PATH";
	public const string developAppName = "developAppName";
	public const string iPhoneAppID = "iPhoneAppID";
	/// <summary>
	/// These four strings are the suffixes GetProductIdKeyByProductId tests, so changing one
	/// changes which product ids count as subscriptions.
	/// </summary>
	public const string productIdKey_normal300 = "productIdKey_normal300";
	public const string productIdKey_normal350 = "productIdKey_normal350";
	public const string productIdKey_normal500 = "productIdKey_normal500";
	public const string productIdKey_normal700 = "productIdKey_normal700";
	/// <summary>
	/// The last key; like the others, its value is its own name.
	/// </summary>
	public const string webAPIGetCourseType = "webAPIGetCourseType";
}
