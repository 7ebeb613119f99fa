/*
 * Builds and switches between the PvP room windows (search, create, detail, password entry and
 * count result), and holds the player and team data they read. Awake loads every UI string into
 * m_TextDict and publishes the instance through the static inst. Start then runs in a fixed order:
 * it fetches party and guild member counts, decides which team types can be chosen, builds all
 * five windows, and opens either the search window or the detail window for a room the player
 * already has. Only one window is shown at a time; m_NowWindow tracks it so each Open method can
 * hide it before showing another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvRoomWindowManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in Close, so code that runs after Close must check it for null.
	/// </summary>
	public static PvRoomWindowManager inst;

	/// <summary>
	/// The window currently shown. It is first set at the end of CreateWindow, and every Open
	/// method dereferences it, so none of them may be called before Start has reached that point.
	/// </summary>
	GameObject m_NowWindow;

	/// <summary>
	/// Each window is instantiated once in CreateWindow, kept inactive until opened, and destroyed
	/// in Close.
	/// </summary>
	PvRoomSearchWindow m_SearchWindow;
	PvRoomDetailWindow m_DetailWindow;
	PvRoomCreateWindow m_CreateWindow;
	PvRoomPassInputWindow m_PassInputWindow;
	PvRoomCountResultWindow m_CountResultWindow;

	PvpRoomInfo m_RoomInfo;

	/// <summary>
	/// Filled from the character stats reply at the end of Start, so it reads 0 until that reply
	/// arrives.
	/// </summary>
	int m_MyPlayerLevel;
	public int PlayerLevel
	{
		get { return m_MyPlayerLevel; }
	}

	int m_MyPlayerJob;
	public string JobName
	{
		// Returns an empty string until Start has looked up the job from the stats reply, or when
		// no job matches the job number.
		get { return m_jobInfo != null ? m_jobInfo.name : string.Empty; }
	}

	JobElement m_jobInfo;

	/// <summary>
	/// Assigned only inside the member loop of GetGuildInfo, so it is set only when the guild reply
	/// lists at least one member.
	/// </summary>
	GuildInfo m_guildInfo;

	public string GuildName
	{
		get { return m_guildInfo.name; }
	}

	public bool GuildEnable
	{
		get { return m_guildInfo.enable; }
	}

	int m_party_member_cnt;
	public int PartyMemberCnt
	{
		get { return m_party_member_cnt; }
	}

	int m_guild_member_cnt;
	public int GuildMemberCnt
	{
		get { return m_guild_member_cnt; }
	}

	/// <summary>
	/// True only when the player has at least one party member and a rule for the current shop
	/// allows the party team type. For example, 2 party members with no teamType 1 rule gives
	/// false.
	/// </summary>
	public bool isChooseableParty
	{
		get { return 0 < PartyMemberCnt && _isChooseableParty; }
	}

	/// <summary>
	/// Same test as isChooseableParty, using the guild member count and rules with teamType 2.
	/// </summary>
	public bool isChooseableGuild
	{
		get { return 0 < GuildMemberCnt && _isChooseableGuild; }
	}

	/// <summary>
	/// These flags are set only by CheckChooseableTeamType and are never reset to false.
	/// </summary>
	bool _isChooseableParty;
	bool _isChooseableGuild;

	int m_shopNo;
	/// <summary>
	/// Read by CheckChooseableTeamType during Start. It must be set before Start runs, or the rule
	/// lookup uses 0.
	/// </summary>
	public int NPCShopNo
	{
		get { return m_shopNo; }
		set { m_shopNo = value; }
	}

	bool m_enableLeagueMode;
	public bool isEnableLeagueMode
	{
		get
		{
			return m_enableLeagueMode;
		}
	}
	/// <summary>
	/// Also read during Start. When true, rules with shopNo 0 are ignored in the team type check.
	/// </summary>
	bool m_isEventPvP = false;
	public bool IsEventPvP
	{
		get { return m_isEventPvP; }
		set { m_isEventPvP = value; }
	}

	/// <summary>
	/// Keyed by the int value of TEXT_KEY and filled once in Awake by LoadText.
	/// </summary>
	public CompactDictionary<int, string> m_TextDict;

	/// <summary>
	/// The values run from 0 to 103 with no gaps. LoadText depends on this, because it walks the
	/// indices 0 to count-1 and maps each one to a string.
	/// </summary>
	public enum TEXT_KEY
	{
		SCH_LEFT_TITLE = 0,
		SCH_LEFT_COUNT_TITLE = 1,
		SCH_RIGHT_TITLE = 2,
		SCH_ROOM_CREATE = 3,
		SCH_QUICK_IN = 4,
		SCH_UPDATE = 5,
		SCH_ALL = 6,
		SCH_GUILD = 7,
		SCH_TEAM_DEATH = 8,
		SCH_LEADER = 9,
		SCH_TEAM_DESTROY = 10,
		SCH_GUILD_DEATH = 11,
		SCH_WAIT = 12,
		SCH_PLAYING = 13,
		SCH_COUNT_RESULT = 14,
		SCH_COUNT_MODE_LABEL = 15,
		SCH_COUNT_MODE_OFF = 16,
		SCH_COUNT_MODE_ON = 17,
		SCH_LEAGUE_MODE_ON = 18,
		SCH_CNTWIN_TITLE = 19,
		SCH_CNTWIN_MSG = 20,
		SCH_CNTWIN_CHECK = 21,
		BAR_NON_RULE = 22,
		SCHD_NON_RULE_TITLE = 23,
		SCHD_NON_RULE_MSG = 24,
		SCHD_IN = 25,
		SCHD_QUICK_TITLE = 26,
		SCHD_QUICK_MSG = 27,
		CRE_LEFT_TITLE = 28,
		CRE_RIGHT_TITLE = 29,
		CRE_CREATE = 30,
		CRE_JOIN_NUM = 31,
		CRE_HUNDRED = 32,
		CRE_PASS = 33,
		CRE_START_TIME = 34,
		CRE_MEMBER_JOIN_NUM = 35,
		CRE_KILL = 36,
		CRE_MINUTES = 37,
		CRE_PERSON = 38,
		CRE_TARGET_KILL = 39,
		CRE_LIMIT_TIME = 40,
		CRE_MINUTE_LATER = 41,
		CRE_MAP_SELECT = 42,
		CRE_TEAM_TYPE_SELECT = 43,
		CRE_TEAM_TYPE_FREE = 44,
		CRE_TEAM_TYPE_PARTY = 45,
		CRE_TEAM_TYPE_GUILD = 46,
		PASSIN_TAP = 47,
		PASS_TITLE = 48,
		PASS_MSG = 49,
		CRED_COMP_TITLE = 50,
		CRED_ROOM_COMP_MSG = 51,
		CRED_CREATE = 52,
		CRED_GUILD_FAIL_MSG = 53,
		CRED_FAIL_MSG = 54,
		DET_RIGHT_TITLE = 55,
		DET_PERSON_NUM = 56,
		DET_START_TIME = 57,
		DET_PLAYING = 58,
		DET_REDIST_DEL = 59,
		DET_REDIST = 60,
		DET_IN = 61,
		DET_RULE_SETTING = 62,
		DET_RULE_DESC = 63,
		DET_LIMIT_TIME = 64,
		DET_TARGET_KILL = 65,
		DET_MINUTES = 66,
		DET_KILL = 67,
		DET_FIELD_NAME = 68,
		DET_TEAM_TYPE = 69,
		DET_TEAM_TYPE_DESC_FREE = 70,
		DET_TEAM_TYPE_DESC_PARTY = 71,
		DET_TEAM_TYPE_DESC_GUILD = 72,
		DETD_FILED_IN_TITILE = 73,
		DETD_FAIL_IN = 74,
		DETD_REDIST_TITLE = 75,
		DETD_FAIL_REDIST_MSG = 76,
		DETD_REDIST_DEL_TITLE = 77,
		DETD_REDIST_DEL_MSG = 78,
		DETD_CONECT_FAIL_MSG = 79,
		DETD_YN_REDIST_DEL = 80,
		DETD_REDIST_DEL_BUTTON = 81,
		DETD_YN_IN = 82,
		DETD_ROOM_DEL_TITLE = 83,
		DETD_ROOM_DEL_MSG = 84,
		DETD_PASS_FAIL_MSG = 85,
		DETD_REDIST_FAIL_TITLE = 86,
		DETD_ALREADY_GAMESET_MSG = 87,
		DETD_GUILD_OVER_MSG = 88,
		CNT_RESULT_JOB = 89,
		CNT_RESULT_GUILD = 90,
		CNT_RESULT_RESULT_TITLE = 91,
		CNT_RESULT_TOTAL_PLAY_TITLE = 92,
		CNT_RESULT_DAY_PLAY_TITLE = 93,
		CNT_RESULT_WIN_RATE_TITLE = 94,
		CNT_RESULT_KD_TITLE = 95,
		CNT_RESULT_COUNT = 96,
		CNT_RESULT_FAIL = 97,
		CLOSE = 98,
		BACK = 99,
		OK = 100,
		YES = 101,
		NO = 102,
		CANCEL = 103,
	}

	/// <summary>
	/// Fills m_TextDict by walking every index below the number of TEXT_KEY names and looking up
	/// the StringTable entry for that index. A new TEXT_KEY member needs a matching case here;
	/// otherwise the default branch runs and the key is never added to the dictionary.
	/// </summary>
	void LoadText()
	{
		// A new dictionary is created on every call, so calling this again replaces all strings
		// rather than merging them.
		m_TextDict = new CompactDictionary<int, string>();

		int index = 0;

		// The name count is read again on each pass. With 104 names the loop visits indices 0
		// through 103.
		while (index <Enum.GetNames(typeof(TEXT_KEY)).Length)
		{
			switch (index)
			{
			case (int)TEXT_KEY.SCH_LEFT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TITLE_LEFT);
				break;
			case (int)TEXT_KEY.SCH_LEFT_COUNT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_ROOM_TITLE_LEFT);
				break;
			case (int)TEXT_KEY.SCH_RIGHT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TITLE_RIGHT);
				break;
			case (int)TEXT_KEY.SCH_ROOM_CREATE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_CREATE);
				break;
			case (int)TEXT_KEY.SCH_QUICK_IN:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_QUICK_IN);
				break;
			case (int)TEXT_KEY.SCH_UPDATE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_UPDATE);
				break;
			case (int)TEXT_KEY.SCH_ALL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_ALL);
				break;
			case (int)TEXT_KEY.SCH_GUILD:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_GUILD);
				break;
			case (int)TEXT_KEY.SCH_TEAM_DEATH:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_DEATH);
				break;
			case (int)TEXT_KEY.SCH_LEADER:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_LEADER);
				break;
			case (int)TEXT_KEY.SCH_TEAM_DESTROY:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_DESTROY);
				break;
			case (int)TEXT_KEY.SCH_GUILD_DEATH:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_GUILD_DEATH);
				break;
			case (int)TEXT_KEY.SCH_WAIT:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_WAIT);
				break;
			case (int)TEXT_KEY.SCH_PLAYING:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PLAYING);
				break;
			case (int)TEXT_KEY.SCH_COUNT_RESULT:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT);
				break;
			case (int)TEXT_KEY.SCH_COUNT_MODE_LABEL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_MODE);
				break;
			case (int)TEXT_KEY.SCH_COUNT_MODE_OFF:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_MODE_OFF);
				break;
			case (int)TEXT_KEY.SCH_COUNT_MODE_ON:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_MODE_ON);
				break;
			case (int)TEXT_KEY.SCH_LEAGUE_MODE_ON:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_LEAGUE_MODE_ON);
				break;
			case (int)TEXT_KEY.SCH_CNTWIN_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_TITLE);
				break;
			case (int)TEXT_KEY.SCH_CNTWIN_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_MODE_DESC);
				break;
			case (int)TEXT_KEY.SCH_CNTWIN_CHECK:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_MODE_MSG);
				break;
			case (int)TEXT_KEY.BAR_NON_RULE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_BAR_NON_RULE);
				break;
			case (int)TEXT_KEY.SCHD_NON_RULE_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_TITLE);
				break;
			case (int)TEXT_KEY.SCHD_NON_RULE_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_MSG);
				break;
			case (int)TEXT_KEY.SCHD_IN:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_IN);
				break;
			case (int)TEXT_KEY.SCHD_QUICK_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_QUICK_TITLE);
				break;
			case (int)TEXT_KEY.SCHD_QUICK_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_QUICK_MSG);
				break;
			case (int)TEXT_KEY.CRE_LEFT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_CREATE_LEFT);
				break;
			case (int)TEXT_KEY.CRE_RIGHT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_CREATE_RIGHT);
				break;
			case (int)TEXT_KEY.CRE_CREATE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_CREATE_EXEC);
				break;
			case (int)TEXT_KEY.CRE_JOIN_NUM:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_NUM_JOIN_USERS);
				break;
			case (int)TEXT_KEY.CRE_HUNDRED:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_BAIRITSU);
				break;
			case (int)TEXT_KEY.CRE_PASS:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_NEED_PASS);
				break;
			case (int)TEXT_KEY.CRE_START_TIME:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_BATTLE_START);
				break;
			case (int)TEXT_KEY.CRE_MEMBER_JOIN_NUM:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_JOIN_PERSON);
				break;
			case (int)TEXT_KEY.CRE_KILL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_KILL);
				break;
			case (int)TEXT_KEY.CRE_MINUTES:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_MINUTS);
				break;
			case (int)TEXT_KEY.CRE_PERSON:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PERSON);
				break;
			case (int)TEXT_KEY.CRE_TARGET_KILL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TARGET_KILL);
				break;
			case (int)TEXT_KEY.CRE_LIMIT_TIME:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_LIMIT_TIME);
				break;
			case (int)TEXT_KEY.CRE_MINUTE_LATER:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_AFTER_MINUTE);
				break;
			case (int)TEXT_KEY.CRE_MAP_SELECT:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_MAP_SELECT);
				break;
			case (int)TEXT_KEY.CRE_TEAM_TYPE_SELECT:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE);
				break;
			case (int)TEXT_KEY.CRE_TEAM_TYPE_FREE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_FREE);
				break;
			case (int)TEXT_KEY.CRE_TEAM_TYPE_PARTY:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_PARTY);
				break;
			case (int)TEXT_KEY.CRE_TEAM_TYPE_GUILD:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_GUILD);
				break;
			case (int)TEXT_KEY.PASSIN_TAP:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_INPUT_PASS_FOCUS);
				break;
			case (int)TEXT_KEY.PASS_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_INPUT_PASS);
				break;
			case (int)TEXT_KEY.PASS_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_SET_PASS);
				break;
			case (int)TEXT_KEY.CRED_COMP_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_CREATE_COMPLETE);
				break;
			case (int)TEXT_KEY.CRED_ROOM_COMP_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_CREATE_MSG);
				break;
			case (int)TEXT_KEY.CRED_CREATE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_CREATE_ROOM_BUTTON);
				break;
			case (int)TEXT_KEY.CRED_GUILD_FAIL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_CREATE_FAILED);
				break;
			case (int)TEXT_KEY.CRED_FAIL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_CREATE_FAILED);
				break;
			case (int)TEXT_KEY.DET_RIGHT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_RIGHT_TITLE);
				break;
			case (int)TEXT_KEY.DET_PERSON_NUM:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_NUM);
				break;
			case (int)TEXT_KEY.DET_START_TIME:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_TIME);
				break;
			case (int)TEXT_KEY.DET_PLAYING:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_BATTLE);
				break;
			case (int)TEXT_KEY.DET_REDIST_DEL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REDIST_DELETE);
				break;
			case (int)TEXT_KEY.DET_REDIST:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREGIST);
				break;
			case (int)TEXT_KEY.DET_IN:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_IN);
				break;
			case (int)TEXT_KEY.DET_RULE_SETTING:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_RULE);
				break;
			case (int)TEXT_KEY.DET_RULE_DESC:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_RULE_MSG);
				break;
			case (int)TEXT_KEY.DET_LIMIT_TIME:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_LIMIT_TIME);
				break;
			case (int)TEXT_KEY.DET_TARGET_KILL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_TARGET_KILL);
				break;
			case (int)TEXT_KEY.DET_MINUTES:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_MINUTS);
				break;
			case (int)TEXT_KEY.DET_KILL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_KILL);
				break;
			case (int)TEXT_KEY.DET_FIELD_NAME:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_FIELD_NAME);
				break;
			case (int)TEXT_KEY.DET_TEAM_TYPE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DETAIL_TEAM_TYPE);
				break;
			case (int)TEXT_KEY.DET_TEAM_TYPE_DESC_FREE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_DESC_FREE);
				break;
			case (int)TEXT_KEY.DET_TEAM_TYPE_DESC_PARTY:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_DESC_PARTY);
				break;
			case (int)TEXT_KEY.DET_TEAM_TYPE_DESC_GUILD:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_TEAM_TYPE_DESC_GUILD);
				break;
			case (int)TEXT_KEY.DETD_FILED_IN_TITILE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_FIELD_TITLE);
				break;
			case (int)TEXT_KEY.DETD_FAIL_IN:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_IN_NG);
				break;
			case (int)TEXT_KEY.DETD_REDIST_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_TITLE);
				break;
			case (int)TEXT_KEY.DETD_FAIL_REDIST_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_DESC);
				break;
			case (int)TEXT_KEY.DETD_REDIST_DEL_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_DEL_TITLE);
				break;
			case (int)TEXT_KEY.DETD_REDIST_DEL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_DEL_DESC);
				break;
			case (int)TEXT_KEY.DETD_CONECT_FAIL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.CONNECT_FAILED_MSG);
				break;
			case (int)TEXT_KEY.DETD_YN_REDIST_DEL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_DEL_CHECK);
				break;
			case (int)TEXT_KEY.DETD_REDIST_DEL_BUTTON:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_DEL);
				break;
			case (int)TEXT_KEY.DETD_YN_IN:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_IN_CHECK);
				break;
			case (int)TEXT_KEY.DETD_ROOM_DEL_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_DELETE);
				break;
			case (int)TEXT_KEY.DETD_ROOM_DEL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_ALL_DELETE);
				break;
			case (int)TEXT_KEY.DETD_PASS_FAIL_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_PASS_FAILED);
				break;
			case (int)TEXT_KEY.DETD_REDIST_FAIL_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REREG_FAILED);
				break;
			case (int)TEXT_KEY.DETD_ALREADY_GAMESET_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_ALREADY_FINISH);
				break;
			case (int)TEXT_KEY.DETD_GUILD_OVER_MSG:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_GUILD_MAX);
				break;
			case (int)TEXT_KEY.CNT_RESULT_JOB:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_JOB);
				break;
			case (int)TEXT_KEY.CNT_RESULT_GUILD:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_GUILD);
				break;
			case (int)TEXT_KEY.CNT_RESULT_RESULT_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_RESULT_TITLE);
				break;
			case (int)TEXT_KEY.CNT_RESULT_TOTAL_PLAY_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_TOTAL_PLAY_TITLE);
				break;
			case (int)TEXT_KEY.CNT_RESULT_DAY_PLAY_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_DAY_PLAY_TITLE);
				break;
			case (int)TEXT_KEY.CNT_RESULT_WIN_RATE_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_WIN_RATE_TITLE);
				break;
			case (int)TEXT_KEY.CNT_RESULT_KD_TITLE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_KD_TITLE);
				break;
			case (int)TEXT_KEY.CNT_RESULT_COUNT:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_COUNT);
				break;
			case (int)TEXT_KEY.CNT_RESULT_FAIL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.PVP_COUNT_RESULT_FAIL);
				break;
			case (int)TEXT_KEY.CLOSE:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.CLOSE);
				break;
			case (int)TEXT_KEY.BACK:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.BACK);
				break;
			case (int)TEXT_KEY.OK:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.OK);
				break;
			case (int)TEXT_KEY.YES:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.YES);
				break;
			case (int)TEXT_KEY.NO:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.NO);
				break;
			case (int)TEXT_KEY.CANCEL:
				m_TextDict[index] = StringTable.GetStringTable(StringTable.TableData.CANCEL);
				break;
			// Reached only by indices that have no case above. With the current contiguous enum,
			// no index lands here.
			default:
				break;
			}

			++index;
		}
	}

	void Awake()
	{
		// The text is loaded before inst is published, so any window that reaches the manager
		// through inst already finds m_TextDict filled.
		LoadText();

		inst = this;
		// Read once. Later changes to league mode are not seen by isEnableLeagueMode.
		m_enableLeagueMode = LeagueUtil.IsEnableLeagueMode();
	}

	/// <summary>
	/// Runs as a coroutine, and each yield waits for its request to finish before the next step
	/// starts. The connect dialog stays up from the first request until the stats reply has been
	/// handled.
	/// </summary>
	IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();

		// Party and guild counts are fetched before the windows exist, so the isChooseable
		// properties already hold their final values when the windows first initialise.
		yield return GetPartyMemberCnt();

		yield return GetGuildInfo();

		// Uses only NPCShopNo, IsEventPvP and the rule data; the member counts are combined with
		// its flags later, inside the isChooseable getters.
		CheckChooseableTeamType();

		// Waits for all windows to be built and for the initial room lookup to finish. The window
		// chosen there starts its Init coroutine without waiting for it.
		yield return StartCoroutine(CreateWindow());

		// Level and job are filled only after the windows have been created and opened. Anything
		// that reads PlayerLevel or JobName before this reply sees 0 or an empty string.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket chrStat) =>
		{
			m_MyPlayerLevel = chrStat.inBaseLv;
			m_MyPlayerJob = chrStat.inJobNo;
			m_jobInfo = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(m_MyPlayerJob);
		}, new ChrStatRequestPacket());

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Scans the rules listed for the current shop number and turns on the party flag for teamType
	/// 1 and the guild flag for teamType 2. Other team types change nothing. One matching rule is
	/// enough to enable a type.
	/// </summary>
	void CheckChooseableTeamType()
	{
		foreach (PvRuleElement element in GlobalResources.GLOBAL_RESOURCES.pvRuleData.findShopNoList(NPCShopNo))
		{
			// During event PvP, rules with shopNo 0 are skipped, so only rules tied to a non-zero
			// shop number can enable a team type.
			if (IsEventPvP == true &&
				element.shopNo == 0)
				continue;

			if (element.teamType == 1)
				_isChooseableParty = true;

			if (element.teamType == 2)
				_isChooseableGuild = true;
		}
	}

	/// <summary>
	/// Instantiates every window under the UI root, pushes each one to local z -1 while keeping its
	/// x and y, and hides it. It then asks the server for a room id and picks the first window to
	/// show.
	/// </summary>
	IEnumerator CreateWindow()
	{
		Transform trans;

		//検索ウインドウ作成
		m_SearchWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<string>(1370579333u)).GetComponent<PvRoomSearchWindow>();
		trans = m_SearchWindow.transform;
		// Only z is changed; x and y keep the values the prefab was created with.
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -1);

		m_SearchWindow.gameObject.SetActive(false);

		//作成ウィンドウ作成
		m_CreateWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/pvp/MakeBattleRoom_V4").GetComponent<PvRoomCreateWindow>();
		trans = m_CreateWindow.transform;
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -1);

		m_CreateWindow.gameObject.SetActive(false);

		//詳細ウインドウ作成
		m_DetailWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/pvp/DetailBattleRoom_V3").GetComponent<PvRoomDetailWindow>();
		trans = m_DetailWindow.transform;
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -1);

		m_DetailWindow.gameObject.SetActive(false);

		//pass入力ウィンドウ作成
		m_PassInputWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/pvp/EntryConfirmation").GetComponent<PvRoomPassInputWindow>();
		trans = m_PassInputWindow.transform;
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -1);

		m_PassInputWindow.gameObject.SetActive(false);

		//トーナメント結果ウィンドウ
		m_CountResultWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/pvp/BattleResult").GetComponent<PvRoomCountResultWindow>();
		trans = m_CountResultWindow.transform;
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -1);

		m_CountResultWindow.gameObject.SetActive(false);

		// Stays 0 when the room list request reports no id, or when its callback never runs. Both
		// cases lead to the search window below.
		long uid = 0;

		// Only the returned id is kept; the room array passed to the callback is ignored here.
		yield return CommonApi.PvpListRoomStart((long id, PvpRoomInfo[] rooms) =>
		{
			uid = id;
		}, 0, PvRuleElement.TeamType.All, false);

		// The request is made a second time, with the last argument set to true, only when the
		// first request gave no id.
		if (uid == 0)
		{
			yield return CommonApi.PvpListRoomStart((long id, PvpRoomInfo[] rooms) =>
			{
				uid = id;
			}, 0, PvRuleElement.TeamType.All, true);
		}

		// With no id from either request, the search window opens with its bars created before
		// Init starts.
		if (uid == 0)
		{
			m_SearchWindow.gameObject.SetActive(true);

			m_SearchWindow.CreateBar();

			StartCoroutine(m_SearchWindow.Init());

			m_NowWindow = m_SearchWindow.gameObject;
		}
		else
		{
			// A non-zero id opens the detail window in Remove mode for that room instead of the
			// search window.
			m_DetailWindow.gameObject.SetActive(true);

			StartCoroutine(m_DetailWindow.Init(PvRoomDetailWindow.Mode.Remove, uid));

			m_NowWindow = m_DetailWindow.gameObject;
		}
	}

	/// <summary>
	/// Hides the current window, shows the detail window, and starts its Init coroutine with the
	/// given mode and id. The nullable id is passed through as is.
	/// </summary>
	public void OpenDetailWindow(PvRoomDetailWindow.Mode mode, long? uID)
	{
		m_NowWindow.SetActive(false);

		m_DetailWindow.gameObject.SetActive(true);

		StartCoroutine(m_DetailWindow.Init(mode, uID));

		m_NowWindow = m_DetailWindow.gameObject;
	}

	/// <summary>
	/// Hides the current window and restarts the search window's Init each time it is opened, so
	/// the search window is initialised again on every return to it.
	/// </summary>
	public void OpenSearchWindow()
	{
		m_NowWindow.SetActive(false);

		m_SearchWindow.gameObject.SetActive(true);

		StartCoroutine(m_SearchWindow.Init());

		m_NowWindow = m_SearchWindow.gameObject;
	}

	/// <summary>
	/// Unlike the other Open methods, this calls Init directly rather than as a coroutine, so the
	/// create window is set up before this method returns.
	/// </summary>
	public void OpenCreateWindow(bool _countMode)
	{
		m_NowWindow.SetActive(false);

		m_CreateWindow.gameObject.SetActive(true);
		m_CreateWindow.Init(_countMode);

		m_NowWindow = m_CreateWindow.gameObject;
	}

	/// <summary>
	/// Hides the current window and starts the count result window's Init coroutine without waiting
	/// for it.
	/// </summary>
	public void OpenCountResultWindow()
	{
		m_NowWindow.SetActive(false);

		m_CountResultWindow.gameObject.SetActive(true);

		StartCoroutine(m_CountResultWindow.Init());

		m_NowWindow = m_CountResultWindow.gameObject;
	}

	/// <summary>
	/// Same flow as OpenSearchWindow, but passes the count mode to Init.
	/// </summary>
	public void OpenSearchWindow_SetCountMode( PvRoomSearchWindow.COUNT_MODE mode)
	{
		m_NowWindow.SetActive(false);

		m_SearchWindow.gameObject.SetActive(true);

		StartCoroutine( m_SearchWindow.Init( mode));

		m_NowWindow = m_SearchWindow.gameObject;
	}

	/// <summary>
	/// Unity defers Destroy until the end of the frame, so the windows and this object still exist
	/// for the rest of the current frame. inst, however, is cleared at once.
	/// </summary>
	public void Close()
	{
		Destroy(m_SearchWindow.gameObject);
		Destroy(m_CreateWindow.gameObject);
		Destroy(m_DetailWindow.gameObject);
		Destroy(m_CountResultWindow.gameObject);
		Destroy(m_PassInputWindow.gameObject);
		Destroy(gameObject);

		inst = null;
	}

	/// <summary>
	/// Instantiates the start timer prefab from Resources, then relies on PvStartTimer.inst having
	/// been assigned by the time Instantiate returns before passing it the time and room id.
	/// </summary>
	public void TimeManagerCreate(int time, long id)
	{
		Instantiate(Resources.Load("Live2D/Prefab/PvpStartTimer"));
		PvStartTimer.inst.Init(time, id);
	}

	/// <summary>
	/// Resets the count to 0 before the request, so a stale count is not kept. If the callback
	/// never runs, the count stays 0 and isChooseableParty is false.
	/// </summary>
	public IEnumerator GetPartyMemberCnt()
	{
		m_party_member_cnt = 0;
		yield return CommonApi.GetPartyMemberListStart((PartyMemberInfo[] in_memberInfoS, PartyMemberInfo in_leaderInfo) =>
		{
			// Adds one per entry, so the result equals the array length; for example, 3 member
			// entries give a count of 3. The leader info is not used.
			for (var loop = 0; loop < in_memberInfoS.Length; loop++)
			{
				++m_party_member_cnt;
			}
		}, true);
	}

	public IEnumerator GetGuildInfo()
	{
		// Reset to 0 for the same reason as the party count. A reply with no members leaves both
		// the count at 0 and m_guildInfo unassigned.
		m_guild_member_cnt = 0;
		yield return
			CommonApi.GetGuildInfoStart((GuildInfo in_info, GuildMemberInfo[] memberInfo) =>
			{

				// The guild info is stored again on every pass with the same value, while the
				// count ends up equal to memberInfo.Length.
				for (var loop = 0; loop < memberInfo.Length; loop++)
				{
					m_guildInfo = in_info;
					++m_guild_member_cnt;
				}
			}, 0, true, true, false);
	}
}
