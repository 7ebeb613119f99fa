using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>PvPルーム（対人戦・チーム戦・フリー戦）のフィールドコントローラ</summary>
public class PvController : DungeonControllerSuperClass
{
	/// <summary>
	/// Phase of a room. The declared order is the order of play; condition nodes compare states
	/// by it, and Non (0) is the "no phase" value.
	/// </summary>
	public enum PvState
	{
		Non,
		Create,
		Waiting,
		Stundby,
		Playing,
		End,
		ExitWait,
	}

	/// <summary>A team and its place at the end of a match.</summary>
	public class TeamRank
	{
		public PvpRoomTeamInfo teamInfo;

		/// <summary>1 for the best score; tied teams share a rank.</summary>
		public int rank;

		public TeamRank(PvpRoomTeamInfo in_teamInfo, int in_rank)
		{
			teamInfo = in_teamInfo;
			rank = in_rank;
		}
	}

	public static PvController m_inst;

	/// <summary>True while a PvP room is open in the field.</summary>
	public static bool isEnable
	{
		get { return m_inst != null; }
	}

	/// <summary>Point of the reception field that leaving players are returned around: its PvP entrance.</summary>
	public static Vector3 PV_RETURN_CENTER_POS
	{
		get
		{
			FieldEntranceElement entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(FieldSpecialInfo.SystemFieldPvpReception.fieldId, GameConstants.GetPvPEntranceNo());
			if (entrance == null)
			{
				return Vector3.zero;
			}
			return new Vector3(entrance.position_x, entrance.position_y, entrance.position_z);
		}
	}

	/// <summary>カウントUI用prefab</summary>
	private GameObject countPre;

	/// <summary>観戦しているか</summary>
	private bool isWatching = false;

	/// <summary>終了時のチーム順位</summary>
	private TeamRank[] teamRanks;

	/// <summary>Players look like the monster avatar of the rule (undead royale rules).</summary>
	public bool isMonsterAvatarRules { get; private set; }

	/// <summary>Players fight with the fixed avatar of their team, not their own.</summary>
	public bool isFixedAvatarRules { get; private set; }

	/// <summary>The shortcut bar is fixed by the field, so items and equipment cannot be changed.</summary>
	public bool isFixedShortcutRules { get; private set; }

	/// <summary>The room is a league battle.</summary>
	public bool isLeagueMode { get; private set; }

	/// <summary>The room is a red-against-blue event match; the result shows the two team names.</summary>
	public bool isEvent201502PvP { get; private set; }

	/// <summary>Name shown for the red team on the result: its leader's name.</summary>
	public string RedResultName { get; private set; }

	/// <summary>Name shown for the blue team on the result: its leader's name.</summary>
	public string BlueResultName { get; private set; }

	public override DungeonControllerSuperClass.RoomType roomType
	{
		get
		{
			return RoomType.PvGv;
		}
	}

	protected override bool isMemberDisp
	{
		get
		{
			return !isWatching;
		}
	}

	public bool IsWatching
	{
		get { return isWatching; }
	}

	public PvState GetPvState()
	{
		return state;
	}

	public PvpRoomDetailInfo GetMyPvpRoomDetailInfo()
	{
		return myRoomDetailInfo;
	}

	public FieldVsRule GetRoomRule()
	{
		return myRoomDetailInfo.rule;
	}

	/// <summary>The match has started: it is being played or its result is being shown.</summary>
	public bool IsGamePlaying()
	{
		return state == PvState.Playing
			|| state == PvState.End
		;
	}

	/// <summary>The match is being played (the result phase is not counted).</summary>
	public bool IsGameFighting()
	{
		return state == PvState.Playing;
	}

	/// <summary>Whether the player leads the team of the given type.</summary>
	public bool IsTeamLeader(int playerNo, GameConstants.TeamType teamType)
	{
		int index = GetTeamIndex(teamType);
		if (index < 0)
		{
			return false;
		}
		return myRoomDetailInfo.teamInfoS[index].leader_character_no == playerNo;
	}

	/// <summary>Fixed avatars apply to the players of a team, not to spectators.</summary>
	public bool IsUseFixedAvatar(GameConstants.TeamType teamType)
	{
		if (teamType == GameConstants.TeamType.NONE)
		{
			return false;
		}
		return isFixedAvatarRules || isMonsterAvatarRules;
	}

	/// <summary>
	/// Puts the rule's look on a player: the monster of the room's monster rule, or the fixed
	/// avatar. A monster that is not in the master data leaves the player's own look.
	/// </summary>
	public IEnumerator LoadFixedAvatar(FieldPlayerController targetPlayer)
	{
		if (isMonsterAvatarRules)
		{
			Monster monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(myRoomDetailInfo.rule_option);
			if (monster != null)
			{
				yield return AvatarUtil.SetMonsterAvatarTask(targetPlayer, monster);
			}
		}
	}

	/// <returns>Index of the team in the room's team list, or -1.</returns>
	public int GetTeamIndex(GameConstants.TeamType teamType)
	{
		if (myRoomDetailInfo.teamInfoS == null)
		{
			return -1;
		}
		for (int i = 0; i < myRoomDetailInfo.teamInfoS.Length; ++i)
		{
			if (myRoomDetailInfo.teamInfoS[i].team_type == teamType)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Answers true when the own guild's team in the room already has the most members a guild
	/// may bring, so no more can join.
	/// </summary>
	public static IEnumerator IsGuildMemberJoinCount(Action<bool> res, PvpRoomDetailInfo in_roomDetailInfo)
	{
		int guildNo = PlayerController.inst.fieldPlayer.guildNo;
		int count = 0;

		if (in_roomDetailInfo.teamInfoS != null && in_roomDetailInfo.playerInfoS != null)
		{
			foreach (PvpRoomTeamInfo team in in_roomDetailInfo.teamInfoS)
			{
				if (team.guild_no != guildNo || team.team_type == GameConstants.TeamType.NONE)
				{
					continue;
				}
				foreach (PvpRoomPalyerInfo player in in_roomDetailInfo.playerInfoS)
				{
					if (player.team_type == team.team_type)
					{
						++count;
					}
				}
			}
		}

		res(count >= GUILD_MAX_JOIN_MEMBER);
		yield break;
	}

	public static IEnumerator CreatePvController(PvpRoomDetailInfo in_roomDetailInfo)
	{
		if (PvController.m_inst != null)
		{
			yield break;
		}

		PvpRoomDetailInfo info = in_roomDetailInfo;

		GameObject work = new GameObject(typeof(PvController).ToString());
		PvController m_thisPv = work.AddComponent<PvController>();
		if (m_thisPv == null)
		{
			yield break;
		}

		m_thisPv.myRoomDetailInfo = info;
		m_thisPv.beforeRoomPlayerInfoS = info.playerInfoS;
		m_thisPv.RuleSetUp();

		// As in the official room, a wait of zero or less means the match has already started and
		// duration plus the (negative) wait is what is left of it.
		if (info.waitTime_sec <= 0)
		{
			if (info.duration_sec + info.waitTime_sec <= 0)
			{
				m_thisPv.state = PvState.End;
			}
			else
			{
				m_thisPv.state = PvState.Playing;
				NetManager.inst.isDamageAnnul = false;
			}
			m_thisPv.SetCountTime(Time.fixedTime, info.duration_sec + info.waitTime_sec);
		}
		else
		{
			m_thisPv.state = PvState.Create;
			m_thisPv.SetCountTime(Time.fixedTime, info.waitTime_sec);
			m_thisPv.waitMsg = StringTable.GetStringTable(StringTable.TableData.PVP_MATCHING_WAITING);
		}
	}

	/// <summary>awake情報更新</summary>
	protected override void Awake()
	{
		base.Awake();

		m_inst = this;

		countPre = (GameObject)Resources.Load(GameConstants.TIME_LIMIT_UI_RESOURCE_PATH);

		if (PlayerController.inst.fieldPlayer.teamType == GameConstants.TeamType.NONE)
		{
			isWatching = true;
			ShortCutManager.m_inst.IsPvpWatching = true;
		}

		//視界内座標の表示距離を大きく設定
		CommonApi.SetObjRecieveRadius(OPCManager.inst.MAX_PVP_DRAW_DISTANCE);
	}

	/// <summary>The rule flags and result names are read once from the room the controller opens with.</summary>
	private void RuleSetUp()
	{
		FieldVsRule rule = myRoomDetailInfo.rule;

		isMonsterAvatarRules = rule == FieldVsRule.UNDEAD_ROYALE_A
			|| rule == FieldVsRule.UNDEAD_ROYALE_B
			|| rule == FieldVsRule.UNDEAD_ROYALE_C;
		isFixedShortcutRules = SceneManager.isFixedShortcutField;
		isFixedAvatarRules = isFixedShortcutRules && !isMonsterAvatarRules;
		isLeagueMode = myRoomDetailInfo.roomMode == PvpRoomMode.PvTeam && LeagueUtil.IsEnableLeagueMode();
		isEvent201502PvP = GetTeamIndex(GameConstants.TeamType.Red) >= 0 && GetTeamIndex(GameConstants.TeamType.Blue) >= 0;

		RedResultName = GetLeaderName(GameConstants.TeamType.Red);
		BlueResultName = GetLeaderName(GameConstants.TeamType.Blue);
	}

	private string GetLeaderName(GameConstants.TeamType teamType)
	{
		int index = GetTeamIndex(teamType);
		if (index < 0 || myRoomDetailInfo.playerInfoS == null)
		{
			return string.Empty;
		}
		int leaderNo = myRoomDetailInfo.teamInfoS[index].leader_character_no;
		foreach (PvpRoomPalyerInfo player in myRoomDetailInfo.playerInfoS)
		{
			if (player.character_no == leaderNo)
			{
				return player.name;
			}
		}
		return string.Empty;
	}

	/// <summary>情報更新</summary>
	protected override void RoomInfoUpdate(PvpRoomDetailInfo in_info)
	{
		base.RoomInfoUpdate(in_info);

		if (in_info.finished && FadeView.inst.GetState() == FadeView.FadeState.Ready)
		{
			state = PvState.End;
			return;
		}

		// 準備中
		if (state == PvState.Waiting)
		{
			SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
		}
		// 対戦中: the count runs from the moment play starts.
		else if (state == PvState.Playing)
		{
			SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);
		}
	}

	protected override void CreateStateExec()
	{
		if (Time.fixedTime > dispTime + DISP_TIME)
		{
			dispTime = 0f;
			exitButton = UIManager.inst.CreateExitButton(this as UiPanelControl);

			state = PvState.Waiting;
		}
	}

	protected override void WaitingStateExec()
	{
		// Damage stays disabled for the whole waiting phase.
		if (NetManager.inst.isDamageAnnul == false)
		{
			NetManager.inst.isDamageAnnul = true;
		}

		if (countObj == null)
		{
			CountUICreate();
		}

		int minute = GetCountTime();

		if (minute < 0)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
			state = PvState.Stundby;
		}
		else if (countLabel != null)
		{
			countLabel.text = GetCountTimeMinutesText(minute, false);
		}
	}

	protected override void StundbyStateExec()
	{
		if (countObj != null)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
		}
	}

	protected override void PlayingStateExec()
	{
		if (exitButton == null && !PlayerController.inst.isDead)
		{
			exitButton = UIManager.inst.CreateExitButton(this as UiPanelControl);
		}

		if (countObj == null)
		{
			CountUICreate();
		}

		int minute = GetCountTime();

		if (minute < 0)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
		}
		else if (countLabel != null)
		{
			countLabel.text = GetCountTimeMinutesText(minute, false);
		}
	}

	/// <summary>Runs once: it shows the result and moves the state to ExitWait.</summary>
	protected override void EndStateExec()
	{
		SceneManager.invalidGamePlay = true;
		NetManager.inst.isDamageAnnul = true;
		PlayerController.inst.DoIdling();

		if (countObj != null)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
		}

		teamRanks = CreateTeamRanks(myRoomDetailInfo.teamInfoS);
		StartCoroutine(ResultExec());

		state = PvState.ExitWait;
	}

	/// <summary>Shows the result window of the rule and leaves the room once it is closed.</summary>
	private IEnumerator ResultExec()
	{
		UIManager.MainUIVisible = false;

		UiPanelControl window;
		if (myRoomDetailInfo.rule.IsGvG())
		{
			window = myRoomDetailInfo.rule.IsRankingRule() ? GvgResultDetail.CreateRankingGvG(teamRanks) : GvgResultDetail.Create(teamRanks);
		}
		else if (isLeagueMode)
		{
			if (isWatching)
			{
				window = LeagueBattleInspectResultWindow.Create(teamRanks, myRoomDetailInfo);
			}
			else
			{
				window = LeagueBattleResultDetail.Create(teamRanks, myRoomDetailInfo);
			}
		}
		else
		{
			window = PvBtlRoyalResultDetail.Create(teamRanks, myRoomDetailInfo, myRoomDetailInfo.rule.IsRankingRule());
		}

		while (window)
		{
			yield return null;
		}

		UIManager.MainUIVisible = true;
		NetManager.inst.isDamageAnnul = false;
		SceneManager.invalidGamePlay = false;

		state = PvState.Non;
		ExitExec();
	}

	/// <summary>
	/// A team's rank is one plus the number of teams with a higher score, so tied teams share a
	/// rank (scores 10, 10 and 5 give ranks 1, 1 and 3). Spectator entries (team NONE) are left out.
	/// </summary>
	private static TeamRank[] CreateTeamRanks(PvpRoomTeamInfo[] in_infos)
	{
		List<TeamRank> ranks = new List<TeamRank>();
		if (in_infos == null)
		{
			return ranks.ToArray();
		}

		foreach (PvpRoomTeamInfo info in in_infos)
		{
			if (info.team_type == GameConstants.TeamType.NONE)
			{
				continue;
			}

			int higher = 0;
			foreach (PvpRoomTeamInfo check_info in in_infos)
			{
				if (check_info.team_type != GameConstants.TeamType.NONE && check_info.score > info.score)
				{
					++higher;
				}
			}
			ranks.Add(new TeamRank(info, higher + 1));
		}

		ranks.Sort((TeamRank a, TeamRank b) => a.rank.CompareTo(b.rank));
		return ranks.ToArray();
	}

	public override void ResponseNotify(PvpNotifyType in_type)
	{
		if (in_type == PvpNotifyType.ROOM_REMOVE || in_type == PvpNotifyType.MEMBER_LEAVE)
		{
			StartCoroutine(RoomRemove(in_type));
		}
		else if (in_type == PvpNotifyType.PVP_STATE_END)
		{
			state = PvState.End;
		}
	}

	/// <summary>The room is gone: the message is shown for 3 seconds before leaving.</summary>
	private IEnumerator RoomRemove(PvpNotifyType in_type)
	{
		state = PvState.Non;

		if (countObj != null)
		{
			UnityEngine.Object.DestroyImmediate(countObj, true);
		}

		StringTable.TableData message = in_type == PvpNotifyType.ROOM_REMOVE ? StringTable.TableData.PVP_ROOM_REMOVE : StringTable.TableData.PVP_MEMBER_ENTRY;
		GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(message), false);

		yield return new WaitForSeconds(3f);

		ExitExec();
	}

	protected override void CountUICreate()
	{
		if (countObj == null)
		{
			GameObject root = GameObject.Find(GameConstants.UI_ROOT_PATH);

			countObj = ChatWindowExec.CreatePreUI(countPre, root.transform);
			countObj.name = "PvCount_obj";
			countObj.AddComponent<UIPanel>();
			countObj.transform.localPosition = UIManager.inst.GetTimerPosition();
			countLabel = countObj.transform.Find("time_lbl_").GetComponent<UILabel>();
		}
	}

	protected override IEnumerator ExitButtonExec(System.Action<bool> res)
	{
		GameObject win = GuildManager.CreateYesNoWindow(
			delegate(bool flag)
			{
				res(flag);
			},
			StringTable.GetStringTable(StringTable.TableData.WINDOW_CONFIRM_PVP_BREAK),
			StringTable.GetStringTable(StringTable.TableData.WINDOW_CONFIRM_PVP_BREAK_MESSAGE),
			GameConstants.UI_ROOT_PATH	// 全UI削除しても表示される
		);

		while (win)
		{
			yield return null;
		}
	}

	/// <summary>終了実施</summary>
	protected override void ExitExec()
	{
		CommonApi.MapchangeRandomPos(FieldSpecialInfo.SystemFieldPvpReception.fieldId, PV_RETURN_CENTER_POS);
	}

	/// <summary>destroy時処理</summary>
	private void OnDestroy()
	{
		if (m_inst == this)
		{
			m_inst = null;
		}

		PlayerController.inst.GetLifeBarPanel().pvFlag = false;
		NetManager.inst.isDamageAnnul = false;

		if (isWatching)
		{
			ShortCutManager.m_inst.IsPvpWatching = false;
		}

		//視界内座標の表示距離を元のサイズにする
		CommonApi.SetObjRecieveRadius(FieldPlayerManager.inst.GetDrawDist());
	}
}
