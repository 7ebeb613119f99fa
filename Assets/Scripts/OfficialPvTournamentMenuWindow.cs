/*
 * Runs a tournament menu window that shows either a live battle room or the team's status before
 * the next battle. Create instantiates the prefab, whose Awake fills fixed texts and prepares the
 * bar pool. Init then stores the team, session element and tournament data, builds one member bar
 * per allowed team slot, sets focus and starts InfoUpdate. InfoUpdate picks battle or status mode
 * from server time. In battle mode GetRoomInfo and GetTime write the shared room detail, team type
 * and countdown fields, which Update counts down each frame and re-polls every ten seconds.
 * OnClickTask maps clicked buttons to child windows, and ReportResult passes the outcome on.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

public class OfficialPvTournamentMenuWindow : UiPanelControl
{
	/// <summary>
	/// Wait counts down the room's wait seconds, Play counts down the whole match, and Not makes
	/// Update do nothing.
	/// </summary>
	private enum TimeCountMode
	{
		Wait = 0,
		Play = 1,
		Not = 2
	}

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_NextBattleTextLabel;

	[SerializeField]
	private GameObject m_NextBattleTextPanel;

	[SerializeField]
	private UILabel m_MatchingButtonLabel;

	[SerializeField]
	private UILabel m_WatchingButtonLabel;

	[SerializeField]
	private UILabel m_RuleButtonLabel;

	[SerializeField]
	private UILabel m_RankingButtonLabel;

	[SerializeField]
	private UILabel m_RankingButton02Label;

	[SerializeField]
	private UILabel m_TeamDetailButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private GameObject m_MatchingButtonObj;

	[SerializeField]
	private GameObject m_WatchingButtonObj;

	[SerializeField]
	private GameObject m_BattleModeObj;

	[SerializeField]
	private UILabel m_TeamMemberNumLabel;

	[SerializeField]
	private UILabel m_RemainingTimeLabel;

	[SerializeField]
	private UILabel m_RemainingTimeTextLabel;

	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;

	[SerializeField]
	private UIGrid m_MemberBarGrid;

	[SerializeField]
	private GameObject m_StatusModeObj;

	[SerializeField]
	private UILabel m_LeaderLabel;

	[SerializeField]
	private UILabel m_LeaderTextLabel;

	[SerializeField]
	private UILabel m_RankLabel;

	[SerializeField]
	private UILabel m_RankTextLabel;

	[SerializeField]
	private UILabel m_MemberLabel;

	[SerializeField]
	private UILabel m_MemberTextLabel;

	[SerializeField]
	private GameObject m_TeamDetailButtonObj;

	/// <summary>
	/// Restored in TeamInfoUpdate, together with the clip range below, so a refreshed member list
	/// starts unscrolled.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(445f, 30f, -1f);

	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 480f, 420f);

	/// <summary>
	/// In Play mode, matching is refused once this many seconds or fewer remain.
	/// </summary>
	private readonly float LIMIT_TIME = 120f;

	/// <summary>
	/// Starts as Not so the countdown stays idle until room detail sets a mode.
	/// </summary>
	private TimeCountMode m_TimeCountMode = TimeCountMode.Not;

	/// <summary>
	/// Pool of team_max_num bars filled by CreateBar; TeamInfoUpdate only toggles and refills them
	/// and never adds more.
	/// </summary>
	private List<PlayerInfoBar> m_BarList;

	private GameObject m_BarPrefab;

	/// <summary>
	/// Set from the room list reply and reused for detail polling, reservation and entering the
	/// map.
	/// </summary>
	private long m_RoomUID;

	private OfficialPvpTeamdata m_MyTeamData;

	/// <summary>
	/// Null when the detail lookup returned nothing; GetMyTeamType and GetTeamMenberInfos read
	/// .Value, so they must only run after it is set.
	/// </summary>
	private PvpRoomDetailInfo? m_RoomDeatilInfo;

	private OfficialPvElement m_PvInSessionEle;

	private OfficialPvRulesElement m_PvInSessionRule;

	/// <summary>
	/// Seconds left in the current mode, reduced by Time.deltaTime in Update and reset from each
	/// room detail reply.
	/// </summary>
	private float m_Time;

	/// <summary>
	/// Number of bars shown for this team, compared with team_max_num before matching is allowed.
	/// </summary>
	private int m_MyTeamMemberNum;

	private TournamentData m_TournamentData;

	private OfficialPvTournamentElement m_OPVTournamentEle;

	private GameConstants.TeamType m_MyTeamType;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Awake resets this to the current time, so the first room poll in Update comes about ten
	/// seconds after the window opens.
	/// </summary>
	private DateTime m_PrevInfoTime = DateTime.FromFileTime(0L);

	/// <summary>
	/// When null, ReportResult calls OfficialPvMenuManager.Delete instead of a callback.
	/// </summary>
	private System.Action<GameConstants.WindowResult> m_Result;

	public static OfficialPvTournamentMenuWindow Create(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele, TournamentData t_data)
	{
		var window = CommonApiBase.CreateUi("Tournament/OfficialPvTournamentMenuWindow", "Window Screens 3").GetComponent<OfficialPvTournamentMenuWindow>();
		window.Init(res, teamData, ele, t_data);
		return window;
	}

	/// <summary>
	/// Relies on Awake having already loaded the bar prefab and created m_BarList, since CreateBar
	/// uses both.
	/// </summary>
	protected virtual void Init(System.Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele, TournamentData t_data)
	{
		m_MyTeamData = teamData;
		m_PvInSessionEle = ele;
		m_TournamentData = t_data;
		m_OPVTournamentEle = GlobalResources.GLOBAL_RESOURCES.officialPvTournamentData.Find(m_PvInSessionEle.tournament_no);
		m_PvInSessionRule = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(m_PvInSessionEle.qualifying_rule_no);
		m_LeaderLabel.text = teamData.leader_name;
		m_RankLabel.text = string.Empty;
		// Only these two types show a member count and keep the team detail button; the other
		// types blank the label and destroy the button, so later code checks that object for null.
		if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
		{
			m_MemberLabel.text = teamData.member_num + "/" + m_PvInSessionRule.team_max_num;
		}
		else
		{
			m_MemberLabel.text = string.Empty;
			Destroy(m_TeamDetailButtonObj);
		}
		// Bars must exist before SetFocus, because GetFocusObjList adds every bar to the focus
		// list.
		CreateBar();
		m_Result = res;
		SetFocus();
		StartCoroutine(InfoUpdate());
	}

	protected override void Awake()
	{
		base.Awake();
		m_LeftTitleLabel.text = StringTable.GetStringTable(3319u);
		m_RightTitleLabel.text = StringTable.GetStringTable(3269u);
		m_MatchingButtonLabel.text = StringTable.GetStringTable(3347u);
		m_WatchingButtonLabel.text = StringTable.GetStringTable(3354u);
		m_RuleButtonLabel.text = StringTable.GetStringTable(3232u);
		m_RankingButtonLabel.text = StringTable.GetStringTable(3331u);
		m_RankingButton02Label.text = StringTable.GetStringTable(3374u);
		m_CloseButtonLabel.text = StringTable.GetStringTable(0u);
		m_NextBattleTextLabel.enabled = false;
		m_NextBattleTextPanel.SetActive(false);
		// This label may be missing in some layouts; GetFocusObjList skips it when it is absent.
		if (m_TeamDetailButtonLabel != null)
		{
			m_TeamDetailButtonLabel.text = StringTable.GetStringTable(3321u);
		}
		m_LeaderTextLabel.text = StringTable.GetStringTable(3276u);
		m_RankTextLabel.text = StringTable.GetStringTable(3278u);
		m_MemberTextLabel.text = StringTable.GetStringTable(3272u);
		m_BarPrefab = (GameObject)Resources.Load("Tournament/BarTpl");
		m_BarList = new List<PlayerInfoBar>();
		m_PrevInfoTime = DateTime.Now;
	}

	/// <summary>
	/// Example: with waitTime 30 and duration 600, m_Time runs from 30 below zero in Wait, then
	/// switches to Play with 630 and counts down again.
	/// </summary>
	private void Update()
	{
		if (m_TimeCountMode == TimeCountMode.Not)
		{
			return;
		}
		if (!m_RoomDeatilInfo.HasValue)
		{
			return;
		}
		// Every ten seconds GetTime refetches the room detail, which resets the mode and m_Time
		// from the server reply.
		if (DateTime.Now - m_PrevInfoTime >= TimeSpan.FromSeconds(10.0))
		{
			StartCoroutine(GetTime());
			m_PrevInfoTime = DateTime.Now;
		}
		if (m_TimeCountMode == TimeCountMode.Wait)
		{
			if (m_Time < 0f)
			{
				m_TimeCountMode = TimeCountMode.Play;
				m_Time = m_RoomDeatilInfo.Value.duration_sec + m_RoomDeatilInfo.Value.waitTime_sec;
			}
		}
		else if (m_Time < 0f && m_RemainingTimeLabel.text != "0:00")
		{
			m_RemainingTimeLabel.text = "--:--";
			return;
		}
		m_Time -= Time.deltaTime;
		if (m_TimeCountMode == TimeCountMode.Play)
		{
			m_RemainingTimeTextLabel.text = StringTable.GetStringTable(3350u);
		}
		else
		{
			m_RemainingTimeTextLabel.text = StringTable.GetStringTable(2322u);
		}
		// The cast truncates toward zero, so 59.9 seconds is shown as 59.
		m_RemainingTimeLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText((int)m_Time, false);
	}

	/// <summary>
	/// Opens a connect dialog, then refreshes server time. Within the tournament period it shows
	/// battle mode and loads the room. Otherwise it shows status mode with the next-battle text,
	/// rank and, for guild types, refreshed team info. In both cases it then checks the final flag.
	/// </summary>
	protected virtual IEnumerator InfoUpdate()
	{
		DateTime now;
		CommonUtilBase.CreateConnectDialog();
		// Local time is kept as the fallback in case the time callback never assigns now.
		now = DateTime.Now;
		object renewTimeFinish = OfficialPvMenuManager.GetNowTime(delegate(DateTime? t)
		{
			now = t.Value;
		}, true);
		yield return renewTimeFinish;
		// start and finish are in milliseconds and are divided by 1000 for a Unix seconds
		// timestamp, for example 1500000000000 becomes 1500000000.
		DateTime dateTime2 = CommonUtilBase.UnixTimeStampToDateTime(m_TournamentData.start / 1000L);
		DateTime finishTime = CommonUtilBase.UnixTimeStampToDateTime(m_TournamentData.finish / 1000L);
		// Both ends are inclusive, so the exact start or finish instant still counts as battle
		// mode.
		bool dateFlag = now >= dateTime2 && now <= finishTime;
		if (dateFlag)
		{
			m_MatchingButtonObj.SetActive(true);
			m_WatchingButtonObj.SetActive(true);
			if (m_TeamDetailButtonObj != null)
			{
				m_TeamDetailButtonObj.SetActive(false);
			}
			m_RightTitleLabel.text = StringTable.GetStringTable(3330u);
			m_BattleModeObj.SetActive(true);
			m_StatusModeObj.SetActive(false);
			m_NextBattleTextLabel.enabled = false;
			m_NextBattleTextPanel.SetActive(false);
			yield return GetRoomInfo();
		}
		else
		{
			string opponentName = string.Empty;
			int myRank = 0;
			m_MatchingButtonObj.SetActive(false);
			m_WatchingButtonObj.SetActive(false);
			if (m_TeamDetailButtonObj != null)
			{
				m_TeamDetailButtonObj.SetActive(true);
			}
			m_BattleModeObj.SetActive(false);
			m_StatusModeObj.SetActive(true);
			m_NextBattleTextPanel.SetActive(true);
			m_NextBattleTextLabel.enabled = true;
			yield return GetOpponentName(delegate(string n)
			{
				opponentName = n;
			});
			// Without an opponent name, a second format string is used that leaves the opponent
			// out.
			if (opponentName != string.Empty)
			{
				m_NextBattleTextLabel.text = string.Format(StringTable.GetStringTable(3329u), dateTime2.Year, dateTime2.Month, dateTime2.Day, dateTime2.ToString(Module.gwm<string>(1020776630u)), dateTime2.ToString(Module.gwo<string>(49042346u)), opponentName);
			}
			else
			{
				m_NextBattleTextLabel.text = string.Format(StringTable.GetStringTable(3332u), dateTime2.Year, dateTime2.Month, dateTime2.Day, dateTime2.ToString(Module.gwo<string>(3813155260u)), dateTime2.ToString(Module.gwm<string>(4197317596u)));
			}
			myRank = 0;
			yield return OfficialPvMenuManager.GetMyTeamRank(delegate(int rank)
			{
				myRank = rank;
			}, m_MyTeamData, true, m_PvInSessionEle);
			// A rank of zero or less, including when the callback never fires, shows the fallback
			// text instead of a number.
			m_RankLabel.text = ((myRank > 0) ? myRank.ToString() : Module.gwo<string>(3976066344u));
			if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.GUILD_QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.GUILD_FINAL)
			{
				// Guild types replace m_MyTeamData with fresh guild team data, and later
				// rank-button clicks use its team_no.
				yield return OfficialPvMenuManager.GetGuildTeamInfo(delegate(OfficialPvpTeamdata data)
				{
					m_MyTeamData = data;
					m_RightTitleLabel.text = m_MyTeamData.team_name;
					m_LeaderLabel.text = m_MyTeamData.leader_name;
					m_MemberLabel.text = m_MyTeamData.member_num.ToString();
				}, m_MyTeamData);
			}
		}
		// A final_flg of 0 from the affiliation table shows a one-time dialog, and closing it
		// calls OPvPFinalFirst for this tournament.
		bool isFirstFinalFlag = false;
		if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
		{
			yield return CommonApi.OPvPGetAffTable(delegate(OPvPGetAffTableData dst)
			{
				isFirstFinalFlag = dst.final_flg == 0;
			}, m_PvInSessionEle.tournament_no);
		}
		else
		{
			yield return CommonApi.OGvGGetAffTable(delegate(OGvGGetAffTableData dst)
			{
				isFirstFinalFlag = dst.final_flg == 0;
			}, m_PvInSessionEle.tournament_no);
		}
		if (isFirstFinalFlag)
		{
			string title = StringTable.GetStringTable(3325u);
			string message = string.Empty;
			if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
			{
				message = StringTable.GetStringTable(3326u);
			}
			else
			{
				message = StringTable.GetStringTable(3327u);
			}
			OkWindowExec.Create(delegate(bool o_res)
			{
				CommonApi.OPvPFinalFirst(delegate(ServerApiResult s_res)
				{
				}, m_PvInSessionEle.tournament_no);
			}, title, message);
		}
		// Closes the dialog opened at the start, after every awaited call, including the failure
		// path in GetRoomInfo.
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Looks up the room for this tournament, then its detail. It resolves which team the player is
	/// on and starts the countdown from the detail.
	/// </summary>
	private IEnumerator GetRoomInfo()
	{
		// The room array in the reply is ignored; only the UID is kept for the detail call.
		yield return CommonApi.OfficialPvpListRoomStart(delegate(long _uid, PvpRoomInfo[] _rooms)
		{
			m_RoomUID = _uid;
		}, 4, m_PvInSessionEle.tournament_no);
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? arg1)
		{
			m_RoomDeatilInfo = arg1;
		}, m_RoomUID);
		// With no detail, an OK window reports OK and closes this window, and the countdown stays
		// in Not mode.
		if (!m_RoomDeatilInfo.HasValue)
		{
			OkWindowExec.Create(delegate(bool res)
			{
				ReportResult(GameConstants.WindowResult.OK);
				Destroy(gameObject);
			}, StringTable.SystemUI38, StringTable.GetStringTable(1995u));
			yield break;
		}
		PvpRoomPalyerInfo[] playerInfos = new PvpRoomPalyerInfo[0];
		m_MyTeamType = GameConstants.TeamType.TEAM_NONE;
		// The team type is the team of the first room player whose character number appears in the
		// solo team member list or, for guild types, in the guild member list.
		if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
		{
			yield return CommonApi.OPvPGetMemberinfo(delegate(OfficialPvPteamMemberData[] dst)
			{
				m_MyTeamType = GetMyTeamType(dst);
			}, m_PvInSessionEle.tournament_no);
		}
		else
		{
			yield return CommonApi.GetGuildInfoStart(delegate(GuildInfo arg1, GuildMemberInfo[] arg2)
			{
				m_MyTeamType = GetMyTeamType(arg2);
			}, 0, true);
		}
		playerInfos = GetTeamMenberInfos();
		PvpRoomDetailInfo roomDetail = m_RoomDeatilInfo.Value;
		// Example: waitTime 0 with duration 600 goes straight to Play with 600 seconds, while
		// waitTime 20 starts Wait with 20.
		if (roomDetail.waitTime_sec > 0)
		{
			m_TimeCountMode = TimeCountMode.Wait;
			m_Time = m_RoomDeatilInfo.Value.waitTime_sec;
		}
		else
		{
			m_TimeCountMode = TimeCountMode.Play;
			m_Time = m_RoomDeatilInfo.Value.duration_sec + m_RoomDeatilInfo.Value.waitTime_sec;
		}
		TeamInfoUpdate(playerInfos);
	}

	/// <summary>
	/// Resets the scroll position, hides every bar, then fills the first playerInfos.Length bars in
	/// order. playerInfos must not be longer than m_BarList, whose size is team_max_num.
	/// </summary>
	private void TeamInfoUpdate(PvpRoomPalyerInfo[] playerInfos)
	{
		int barIndex = 0;
		m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
		if (m_DraggablePanel.panel != null)
		{
			m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		}
		m_MyTeamMemberNum = playerInfos.Length;
		m_TeamMemberNumLabel.text = m_MyTeamMemberNum + "/" + m_PvInSessionRule.team_max_num;
		while (barIndex < m_BarList.Count)
		{
			m_BarList[barIndex].gameObject.SetActive(false);
			barIndex++;
		}
		for (barIndex = 0; barIndex < playerInfos.Length; barIndex++)
		{
			m_BarList[barIndex].gameObject.SetActive(true);
			m_BarList[barIndex].SetInfo(null, string.Empty, playerInfos[barIndex].name, playerInfos[barIndex].base_lv, GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(playerInfos[barIndex].feature_no), playerInfos[barIndex].character_no, 240f);
		}
		m_MemberBarGrid.Reposition();
	}

	/// <summary>
	/// Each bar starts blank and hidden. The added UIDragPanelContents makes dragging on a bar
	/// scroll m_DraggablePanel.
	/// </summary>
	private void CreateBar()
	{
		PlayerInfoBar playerInfoBar = null;
		for (int i = 0; i < m_PvInSessionRule.team_max_num; i++)
		{
			playerInfoBar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_MemberBarGrid.transform).GetComponent<PlayerInfoBar>();
			PlayerInfoBar infoBar = playerInfoBar.gameObject.GetComponent<PlayerInfoBar>();
			infoBar.SetInfo(null, string.Empty, string.Empty, 0, string.Empty, 0, 240f);
			playerInfoBar.gameObject.SetActive(false);
			UIDragPanelContents uIDragPanelContents = playerInfoBar.gameObject.AddComponent<UIDragPanelContents>();
			uIDragPanelContents.draggablePanel = m_DraggablePanel;
			m_BarList.Add(playerInfoBar);
		}
		// Repositions once after all bars are parented, so the grid lays them out together.
		m_MemberBarGrid.Reposition();
	}

	/// <summary>
	/// Checks room players in order against every member and returns the first match's team. If
	/// nothing matches, it returns TEAM_NONE, and GetTeamMenberInfos then collects players whose
	/// team is TEAM_NONE.
	/// </summary>
	private GameConstants.TeamType GetMyTeamType(OfficialPvPteamMemberData[] members)
	{
		PvpRoomDetailInfo roomDetail = m_RoomDeatilInfo.Value;
		PvpRoomPalyerInfo[] playerInfoS = roomDetail.playerInfoS;
		for (int i = 0; i < playerInfoS.Length; i++)
		{
			PvpRoomPalyerInfo pvpRoomPalyerInfo = playerInfoS[i];
			for (int j = 0; j < members.Length; j++)
			{
				OfficialPvPteamMemberData officialPvPteamMemberData = members[j];
				if (pvpRoomPalyerInfo.character_no == officialPvPteamMemberData.char_no)
				{
					return pvpRoomPalyerInfo.team_type;
				}
			}
		}
		return GameConstants.TeamType.TEAM_NONE;
	}

	/// <summary>
	/// Same search as the overload above, matching against guild members' character numbers.
	/// </summary>
	private GameConstants.TeamType GetMyTeamType(GuildMemberInfo[] members)
	{
		PvpRoomDetailInfo roomDetail = m_RoomDeatilInfo.Value;
		PvpRoomPalyerInfo[] playerInfoS = roomDetail.playerInfoS;
		for (int i = 0; i < playerInfoS.Length; i++)
		{
			PvpRoomPalyerInfo pvpRoomPalyerInfo = playerInfoS[i];
			for (int j = 0; j < members.Length; j++)
			{
				GuildMemberInfo guildMemberInfo = members[j];
				if (pvpRoomPalyerInfo.character_no == guildMemberInfo.charactor_no)
				{
					return pvpRoomPalyerInfo.team_type;
				}
			}
		}
		return GameConstants.TeamType.TEAM_NONE;
	}

	/// <summary>
	/// Keeps room players whose team_type equals m_MyTeamType, in room order, so GetMyTeamType must
	/// have run first.
	/// </summary>
	private PvpRoomPalyerInfo[] GetTeamMenberInfos()
	{
		List<PvpRoomPalyerInfo> teamMembers = new List<PvpRoomPalyerInfo>();
		PvpRoomDetailInfo roomDetail = m_RoomDeatilInfo.Value;
		PvpRoomPalyerInfo[] playerInfoS = roomDetail.playerInfoS;
		for (int i = 0; i < playerInfoS.Length; i++)
		{
			PvpRoomPalyerInfo pvpRoomPalyerInfo = playerInfoS[i];
			if (pvpRoomPalyerInfo.team_type == m_MyTeamType)
			{
				teamMembers.Add(pvpRoomPalyerInfo);
			}
		}
		return teamMembers.ToArray();
	}

	/// <summary>
	/// Repeats the mode choice from GetRoomInfo and redraws bars with the team type resolved
	/// earlier. A null reply clears the detail, and Update then returns before scheduling another
	/// poll.
	/// </summary>
	private IEnumerator GetTime()
	{
		yield return CommonApi.PvpGetRoomDetailStart(delegate(PvpRoomDetailInfo? roomdetil)
		{
			m_RoomDeatilInfo = roomdetil;
			if (m_RoomDeatilInfo.HasValue)
			{
				PvpRoomDetailInfo roomDetail = m_RoomDeatilInfo.Value;
				if (roomDetail.waitTime_sec > 0)
				{
					m_TimeCountMode = TimeCountMode.Wait;
					m_Time = m_RoomDeatilInfo.Value.waitTime_sec;
				}
				else
				{
					m_TimeCountMode = TimeCountMode.Play;
					m_Time = roomDetail.duration_sec + m_RoomDeatilInfo.Value.waitTime_sec;
				}
				TeamInfoUpdate(GetTeamMenberInfos());
			}
		}, m_RoomUID);
	}

	/// <summary>
	/// Reserves a place in the current room. On success, closing the OK window enters the map and
	/// destroys this window. On failure only a message is shown, and the window stays open.
	/// </summary>
	private IEnumerator ParticipationExec()
	{
		CommonUtilBase.CreateConnectDialog();
		object renewTimeFinish = CommonApi.PvpReserveStart(delegate(ServerApiResult res)
		{
			// The connect dialog is removed inside the callback, before either result window is
			// created.
			CommonUtilBase.DeleteConnectDialog();
			if (res == ServerApiResult.SUCCESS)
			{
				OkWindowExec.Create(delegate(bool o_res)
				{
					CommonApi.PvpEnterMap(m_RoomUID);
					Destroy(gameObject);
				}, StringTable.GetStringTable(3347u), StringTable.GetStringTable(3352u));
			}
			else
			{
				OkWindowExec.Create(delegate(bool o_res)
				{
				}, StringTable.GetStringTable(3347u), StringTable.GetStringTable(3353u));
			}
		}, m_RoomUID);
		yield return renewTimeFinish;
	}

	/// <summary>
	/// Picks the first of team1 to team4 that is non-zero and differs from the player's team_no.
	/// For example, with team1 = own 12, team2 = 0 and team3 = 45, rivalId becomes 45.
	/// </summary>
	private IEnumerator GetOpponentName(System.Action<string> name)
	{
		int rivalId = 0;
		if (m_TournamentData.team1 != 0 && m_TournamentData.team1 != m_MyTeamData.team_no)
		{
			rivalId = m_TournamentData.team1;
		}
		else if (m_TournamentData.team2 != 0 && m_TournamentData.team2 != m_MyTeamData.team_no)
		{
			rivalId = m_TournamentData.team2;
		}
		else if (m_TournamentData.team3 != 0 && m_TournamentData.team3 != m_MyTeamData.team_no)
		{
			rivalId = m_TournamentData.team3;
		}
		else if (m_TournamentData.team4 != 0 && m_TournamentData.team4 != m_MyTeamData.team_no)
		{
			rivalId = m_TournamentData.team4;
		}
		// Also covers the case where no slot matched, which reports an empty name so the caller
		// uses the text without an opponent.
		if (rivalId <= 0)
		{
			name(string.Empty);
			yield break;
		}
		object result;
		if (m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.QUALIFYING || m_PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
		{
			result = CommonApi.OPvPGetTeamInfo(delegate(OfficialPvpTeamdata dst)
			{
				name(dst.team_name);
			}, m_PvInSessionEle.tournament_no, rivalId);
		}
		else
		{
			result = CommonApi.GetGuildInfoStart(delegate(GuildInfo info, GuildMemberInfo[] mem)
			{
				name(info.name);
			}, rivalId, false);
		}
		yield return result;
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// The clicked object's name is looked up in passMap. Names not in the map do nothing.
	/// </summary>
	protected virtual IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;
		if (componentName != null)
		{
			Dictionary<string, int> passMap = new Dictionary<string, int>
			{
				{
					Module.gwp<string>(1174429008u),
					3
				},
				{
					Module.gwo<string>(579896728u),
					4
				},
				{
					Module.gwp<string>(451778753u),
					0
				},
				{
					Module.gwo<string>(3642592807u),
					1
				},
				{
					Module.gwn<string>(1804947888u),
					2
				},
				{
					Module.gwl<string>(4288153698u),
					5
				},
				{
					Module.gwn<string>(1212199091u),
					6
				}
			};
			int myCase;
			if (passMap.TryGetValue(componentName, out myCase))
			{
				switch (myCase)
				{
				case 0:
					// Matching is allowed outside Play mode, or in Play mode with more than
					// LIMIT_TIME seconds left. With 100 seconds left in Play it is refused, and a
					// full team is refused too.
					if (m_TimeCountMode != TimeCountMode.Play || m_Time > LIMIT_TIME)
					{
						if (m_MyTeamMemberNum < m_PvInSessionRule.team_max_num)
						{
							yield return ParticipationExec();
						}
						else
						{
							OkWindowExec.Create(delegate(bool res)
							{
							}, StringTable.GetStringTable(3358u), StringTable.GetStringTable(3362u));
						}
					}
					else
					{
						OkWindowExec.Create(delegate(bool res)
						{
						}, StringTable.GetStringTable(3358u), StringTable.GetStringTable(3359u));
					}
					break;
				case 1:
					// This window is hidden, not destroyed, while the child is open. An OK result
					// closes it with OK, and any other result shows it again.
					base.gameObject.SetActive(false);
					OfficialPvWatchingMenuWindow.Create(delegate(GameConstants.WindowResult res)
					{
						if (res != GameConstants.WindowResult.OK)
						{
							gameObject.SetActive(true);
						}
						else
						{
							ReportResult(GameConstants.WindowResult.OK);
							Destroy(gameObject);
						}
					}, m_PvInSessionEle, m_PvInSessionRule, m_MyTeamData);
					break;
				case 2:
					base.gameObject.SetActive(false);
					// On return the window is shown again and InfoUpdate runs again to refresh
					// mode, labels and room data.
					OfficialPvScheduleWindow.Create(delegate(GameConstants.WindowResult res)
					{
						gameObject.SetActive(true);
						StartCoroutine(InfoUpdate());
					}, m_PvInSessionEle, OfficialPvMenuManager.GetOfficialPvState(m_PvInSessionEle, true));
					break;
				case 3:
					base.gameObject.SetActive(false);
					// The two ranking buttons open the same window and differ only in the first
					// bool argument.
					OfficialPvRankingWindow.Create(delegate(bool res)
					{
						gameObject.SetActive(true);
						StartCoroutine(InfoUpdate());
					}, m_PvInSessionEle, true, true, m_MyTeamData.team_no);
					break;
				case 4:
					base.gameObject.SetActive(false);
					OfficialPvRankingWindow.Create(delegate(bool res)
					{
						gameObject.SetActive(true);
						StartCoroutine(InfoUpdate());
					}, m_PvInSessionEle, false, true, m_MyTeamData.team_no);
					break;
				case 5:
					base.gameObject.SetActive(false);
					OfficialPvTeamInfoWindow.Create(delegate(GameConstants.WindowResult res)
					{
						if (res != GameConstants.WindowResult.OK)
						{
							gameObject.SetActive(true);
						}
						else
						{
							ReportResult(GameConstants.WindowResult.OK);
							Destroy(gameObject);
						}
					}, m_MyTeamData, m_PvInSessionEle);
					break;
				case 6:
					// Closing reports INVALID, the same as OnBackKey.
					ReportResult(GameConstants.WindowResult.INVALID);
					Destroy(base.gameObject);
					break;
				}
			}
		}
		yield return null;
	}

	public override void OnBackKey()
	{
		ReportResult(GameConstants.WindowResult.INVALID);
		Destroy(base.gameObject);
	}

	/// <summary>
	/// Forwards the result to the caller's callback. If Create was given no callback, it calls
	/// OfficialPvMenuManager.Delete instead.
	/// </summary>
	private void ReportResult(GameConstants.WindowResult r)
	{
		if (m_Result != null)
		{
			m_Result(r);
		}
		else
		{
			OfficialPvMenuManager.Delete();
		}
	}

	private void SetFocus()
	{
		// Uses SCROLL mode so focus can move down into the scrolling member bars.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SCROLL, base.gameObject);
	}

	/// <summary>
	/// Button roots are the label parents, taken in a fixed order. Bars follow in creation order,
	/// hidden ones included.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_MatchingButtonObj);
		list.Add(m_WatchingButtonObj);
		list.Add(m_RuleButtonLabel.transform.parent.gameObject);
		list.Add(m_RankingButtonLabel.transform.parent.gameObject);
		list.Add(m_RankingButton02Label.transform.parent.gameObject);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		if (m_TeamDetailButtonLabel != null)
		{
			list.Add(m_TeamDetailButtonLabel.transform.parent.gameObject);
		}
		foreach (PlayerInfoBar bar in m_BarList)
		{
			list.Add(bar.gameObject);
		}
		return list;
	}
}
