/*
 * Runs an official PvP match room as a state machine. Create builds the controller from the
 * server's room details and picks the starting state from its wait and duration seconds. The
 * overridden per-state methods then move Create to Waiting and Waiting to Stundby, Playing drives
 * the countdown and score labels, and End shows the result window and sets Non. RoomInfoUpdate
 * applies room updates by stripping NONE teams, recomputing ranks and refreshing labels, and
 * ResponseNotify can end the match, rebuild it after a room removal or leave the field. A player
 * whose team is NONE is a spectator, who sees both teams' scores instead of a rank and stays in
 * the field after the result.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>公式PvPコントローラ</summary>
public class OfficialPvController : DungeonControllerSuperClass
{
	/// <summary>カウントUI用prefab</summary>
	private UnityEngine.GameObject countPre;

	/// <summary>終了時の得点label</summary>
	private UILabel redResultCountLabel;

	/// <summary>終了時の合計得点label</summary>
	private UILabel blueResultCountLabel;

	/// <summary>自チームの位置</summary>
	private int myTeam;

	/// <summary>観戦しているか</summary>
	private bool isWatching = false;

	/// <summary>
	/// Rank of each team by score, rebuilt by RankUpdate on each room update while playing; tied
	/// teams share a rank.
	/// </summary>
	private CompactDictionary<GameConstants.TeamType, int> teamRank;

	/// <summary>
	/// Assigned in Awake; Create does nothing while it is non-null.
	/// </summary>
	public static OfficialPvController m_inst;

	public override DungeonControllerSuperClass.RoomType roomType
	{
		get
		{
			return RoomType.OfficialPv;
		}
	}

	protected override bool isMemberDisp
	{
		get
		{
			return false;
		}
	}

	public PvController.PvState GetPvState()
	{
		return state;
	}

	/// <summary>
	/// End counts as playing, so callers see the match as in progress until EndStateExec moves the
	/// state to Non.
	/// </summary>
	public bool IsGamePlaying()
	{
		return state == PvController.PvState.Playing
			|| state == PvController.PvState.End
		;
	}

	public bool IsWatching
	{
		get { return isWatching; }
	}

	public static System.Collections.IEnumerator Create(PvpRoomDetailInfo in_roomDetailInfo)
	{
		if (OfficialPvController.m_inst != null)
		{
			yield break;
		}

		PvpRoomDetailInfo info = in_roomDetailInfo;

		GameObject work = new GameObject(typeof(OfficialPvController).ToString());
		// AddComponent runs Awake at once, which assigns m_inst, so m_inst below is this same new
		// component.
		OfficialPvController m_thisPv = work.AddComponent<OfficialPvController>();
		if (m_thisPv == null)
		{
			yield break;
		}

		OfficialPvController.m_inst.myRoomDetailInfo = in_roomDetailInfo;
		OfficialPvController.m_inst.beforeRoomPlayerInfoS = in_roomDetailInfo.playerInfoS;

		// NONE teams are stripped before GetTeamIndex, so myTeam indexes the same filtered array
		// that RoomInfoUpdate later reads.
		OfficialPvController.m_inst.RoomTeamInfoSetUp(ref m_thisPv.myRoomDetailInfo);

		OfficialPvController.m_inst.myTeam = m_thisPv.GetTeamIndex(PlayerController.inst.fieldPlayer.teamType);

		// A wait at or below zero means the start has passed, and duration plus wait is the time
		// left. For example, 600 and -120 give Playing with 480 seconds, while 600 and -700 give
		// -100 and go straight to End.
		if (info.waitTime_sec <= 0)
		{
			if (info.duration_sec + info.waitTime_sec <= 0)
			{
				m_thisPv.state = PvController.PvState.End;
				m_thisPv.SetCountTime(Time.fixedTime, info.duration_sec + info.waitTime_sec);
			}
			else
			{
				m_thisPv.state = PvController.PvState.Playing;
				NetManager.inst.isDamageAnnul = false;
				m_thisPv.SetCountTime(Time.fixedTime, info.duration_sec + info.waitTime_sec);
			}
		}
		else
		{
			m_thisPv.state = PvController.PvState.Create;
			m_thisPv.SetCountTime(Time.fixedTime, info.waitTime_sec);
			m_thisPv.waitMsg = StringTable.GetStringTable(StringTable.TableData.PVP_MATCHING_WAITING);
		}
	}

	/// <summary>awake情報更新</summary>
	protected override void Awake()
	{
		base.Awake();

		m_inst = this;
		ShortCutManager.m_inst.ShortcutItemUnavailable = true;

		countPre = (GameObject)Resources.Load(GameConstants.TIME_LIMIT_UI_RESOURCE_PATH);

		if (PlayerController.inst.fieldPlayer.teamType == GameConstants.TeamType.NONE)
		{
			isWatching = true;
			ShortCutManager.m_inst.IsPvpWatching = true;
		}

		teamRank = new CompactDictionary<GameConstants.TeamType, int>();

		//視界内座標の表示距離を大きく設定
		CommonApi.SetObjRecieveRadius(OPCManager.inst.MAX_PVP_DRAW_DISTANCE);
	}

	/// <summary>情報更新</summary>
	protected override void RoomInfoUpdate(PvpRoomDetailInfo in_info)
	{
		base.RoomInfoUpdate(in_info);

		RoomTeamInfoSetUp(ref myRoomDetailInfo);

		// A finished room ends the match only while the fade is idle; otherwise the update
		// continues with the normal state handling.
		if (in_info.finished && FadeView.inst.GetState() == FadeView.FadeState.Ready)
		{
			state = PvController.PvState.End;
			return;
		}

		// 準備中
		if (this.state == PvController.PvState.Waiting)
		{
			SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
		}
		// 対戦中
		else if (this.state == PvController.PvState.Playing)
		{
			// Shifting the base by the wait keeps this countdown equal to the one Create set. For
			// example, wait -120 with duration 600 still leaves 480 seconds.
			SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);

			// Players see their own rank out of the team count plus their team's score.
			// Spectators, whose myTeam is -1, see the scores of teams 0 and 1 in the two labels
			// instead.
			if (!isWatching)
			{
				// ランク更新
				RankUpdate();

				// 得点表示
				ResultCountSet(teamRank[PlayerController.inst.fieldPlayer.teamType], myRoomDetailInfo.teamInfoS.Length, myRoomDetailInfo.teamInfoS[myTeam].score);
			}
			else
			{
				ResultCountSet(0, myRoomDetailInfo.teamInfoS[0].score);
				ResultCountSet(1, myRoomDetailInfo.teamInfoS[1].score);
			}
		}
	}

	protected override void CreateStateExec()
	{
		// The Create state is held for DISP_TIME past dispTime before the exit button appears and
		// waiting begins.
		if (Time.fixedTime > dispTime + DISP_TIME)
		{
			dispTime = 0f;
			exitButton = UIManager.inst.CreateExitButton(this as UiPanelControl);

			state = PvController.PvState.Waiting;
		}
	}
	protected override void WaitingStateExec()
	{
	    int minute;

		// Damage stays disabled for the whole waiting phase.
		if (NetManager.inst.isDamageAnnul == false)
		{
			NetManager.inst.isDamageAnnul = true;
		}

		if (isWatching)
		{
			// Spectators get a new exit button whenever it is gone and they are alive.
			if (exitButton == null && !PlayerController.inst.isDead)
			{
				exitButton = UIManager.inst.CreateExitButton(this as UiPanelControl);
			}
		}

		if (countObj == null)
		{
			CountUICreate();
		}

		minute = GetCountTime();

		// A negative count means the wait is over, so the timer UI is removed and the state moves
		// to Stundby.
		if (minute < 0)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
			state = PvController.PvState.Stundby;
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
		if (isWatching)
		{
			if (exitButton == null && !PlayerController.inst.isDead)
			{
				exitButton = UIManager.inst.CreateExitButton(this as UiPanelControl);
			}
		}

		// The timer and score labels are built together because the score labels are children of
		// countObj.
		if (countObj == null)
		{
			CountUICreate();
			ResultCountUICreate();
		}

		int minute = GetCountTime();

		// When time is up the timer is removed; the state is not changed here.
		if (minute < 0)
		{
			UnityEngine.Object.DestroyImmediate(countObj);
		}
		else
		{
			countLabel.text = GetCountTimeMinutesText(minute, false);
		}
	}
	/// <summary>
	/// Runs once per match end, because it finishes by setting the state to Non.
	/// </summary>
	protected override void EndStateExec()
	{
		// メインだけを非表示する
		UIManager.inst.AllUIDelete();
		UIManager.MainUIVisible = false;

		SceneManager.invalidGamePlay = true;
		NetManager.inst.isDamageAnnul = true;

		PlayerController.inst.DoIdling();

		OfficialPvElement opcData = GlobalResources.GLOBAL_RESOURCES.officialPvData.find(myRoomDetailInfo.any_master_id);

		if (isWatching)
		{
			// Spectators get two portals back to the reception field. They are placed by the
			// final-selection rule during FinalSelection and by the qualifying rule otherwise.
			OfficialPvMenuManager.OfficialPvState opmState = OfficialPvMenuManager.GetOfficialPvState(opcData, true);

			int ruleNo;
			if(opmState == OfficialPvMenuManager.OfficialPvState.FinalSelection)
			{
				ruleNo = opcData.finalselection_rule_no;
			}
			else
			{
				ruleNo = opcData.qualifying_rule_no;
			}

			OfficialPvRulesElement rule = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(ruleNo);

			SceneManager.portalManager.AddNewEtcPortal(rule.portal1_pop_pos, FieldSpecialInfo.SystemFieldPvpReception.fieldId, 0);
			SceneManager.portalManager.AddNewEtcPortal(rule.portal2_pop_pos, FieldSpecialInfo.SystemFieldPvpReception.fieldId, 0);
		}

		// Closing the result window restores damage, gameplay and the main UI. Players then leave
		// for reception, while spectators stay and use the portals.
		OfficialPvResultWindow.Create((GameConstants.WindowResult res) =>
		{
			NetManager.inst.isDamageAnnul = false;
			SceneManager.invalidGamePlay = false;

			UIManager.MainUIVisible = true;

			if (!isWatching)
			{
				ExitExec();
			}
		}, opcData);

		state = PvController.PvState.Non;
	}

	public override void ResponseNotify(PvpNotifyType in_type)
	{

		if (in_type == PvpNotifyType.ROOM_REMOVE)
		{
			// 部隊削除をされたという通知
			StartCoroutine(RoomRemove());
		}
		else if (in_type == PvpNotifyType.MEMBER_LEAVE)
		{
			StartCoroutine(PvCancel());
		}
		else if (in_type == PvpNotifyType.PVP_STATE_END)
		{
			state = PvController.PvState.End;
		}
	}

	private IEnumerator RoomRemove()
	{
		state = PvController.PvState.Non;

		if (countObj != null)
		{
			UnityEngine.Object.DestroyImmediate(countObj, true);
		}

		if (exitButton != null)
		{
			UnityEngine.Object.DestroyImmediate(exitButton, true);
		}

		bool isRoomReady = false;

		// isRoomReady becomes true only when a room with at least two teams is returned; the match then
		// restarts in Playing with the full duration.
		yield return CommonApi.PvpGetRoomDetailStart((PvpRoomDetailInfo? info) =>
		{
			if (!info.HasValue)
			{
				return;
			}

			PvpRoomDetailInfo detail = info.Value;
			// This two-team check runs on the raw list, before RoomTeamInfoSetUp strips NONE
			// teams.
			if (detail.teamInfoS.Length < 2)
			{
				return;
			}

			// The previous player list is kept before the detail is replaced, as Create does.
			beforeRoomPlayerInfoS = myRoomDetailInfo.playerInfoS;
			myRoomDetailInfo = info.Value;

			RoomTeamInfoSetUp(ref myRoomDetailInfo);

			SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec);
			state = PvController.PvState.Playing;

			BattleStartUICreate();
			CountUICreate();
			ResultCountUICreate();

			NetManager.inst.isDamageAnnul = false;

			isRoomReady = true;
		});

		// A missing or too-small response leaves isRoomReady false, so the player is told the room
		// was removed and is sent away after three seconds.
		if (!isRoomReady)
		{
			GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.PVP_ROOM_REMOVE), false);

			yield return (new WaitForSeconds(3f));

			ExitExec();
		}
	}

	private IEnumerator PvCancel()
	{
		// Shows the member-entry message for three seconds, then leaves through ExitExec.
		GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.PVP_MEMBER_ENTRY), false);

		yield return (new WaitForSeconds(3f));

		ExitExec();
	}

	protected override void CountUICreate()
	{
		// Clones the timer prefab under the UI root with its own UIPanel, at the position
		// UIManager gives for timers; countLabel is its time_lbl_ child.
		if (countObj == null)
		{
			GameObject root = GameObject.Find(GameConstants.UI_ROOT_PATH);
			Transform rootTr = root.transform;

			countObj = ChatWindowExec.CreatePreUI(countPre, rootTr);
			countObj.name = "OfficialPvCount_obj";
			countObj.AddComponent<UIPanel>();
			countObj.transform.localPosition = UIManager.inst.GetTimerPosition();
			countLabel = countObj.transform.Find("time_lbl_").GetComponent<UILabel>();
		}
	}

	/// <summary>終了時得点UI create</summary>
	private void ResultCountSet(int numRank, int teamMax, int numScore)
	{
		// Despite their names, the red label holds the rank and the blue label the score. For
		// example, rank 2 of 3 teams with 120 points shows "2/3" and "120pt".
		redResultCountLabel.text = numRank + "/" + teamMax;
		blueResultCountLabel.text = numScore + "pt";
	}
	private void ResultCountSet(int in_team, int numScore)
	{
		// Team 0 writes the red label and any other index writes the blue label.
		if(in_team == 0)
		{
			redResultCountLabel.text = numScore + "pt";
		}
		else
		{
			blueResultCountLabel.text = numScore + "pt";
		}
	}


	private void ResultCountUICreate()
	{
		// Both labels are copies of the timer's time_lbl_ added as children of countObj, so they
		// go away with it. They sit below the timer at y -32 and y -63 and start empty.
		if (countObj != null)
		{
			GameObject toggle_prefab = countObj.transform.Find("time_lbl_").gameObject;
			GameObject checkmarkObj = NGUITools.AddChild(countObj, toggle_prefab);
			checkmarkObj.name = "rank_lbl_";
			redResultCountLabel = checkmarkObj.GetComponent<UILabel>();

			redResultCountLabel.pivot = UIWidget.Pivot.Center;
			redResultCountLabel.transform.localScale = new Vector3(20, 25, 1);
			redResultCountLabel.transform.localPosition = new Vector3(90, -32, -1);
			redResultCountLabel.effectColor = Color.black;
			redResultCountLabel.effectStyle = UILabel.Effect.Outline;
			redResultCountLabel.text = string.Empty;

			GameObject checkmarkObj2 = NGUITools.AddChild(countObj, toggle_prefab);
			checkmarkObj2.name = "pt_lbl_";
			blueResultCountLabel = checkmarkObj2.GetComponent<UILabel>();

			blueResultCountLabel.pivot = UIWidget.Pivot.Center;
			blueResultCountLabel.transform.localScale = new Vector3(20, 25, 1);
			blueResultCountLabel.transform.localPosition = new Vector3(90, -63, -1);
			blueResultCountLabel.effectColor = Color.black;
			blueResultCountLabel.effectStyle = UILabel.Effect.Outline;
			blueResultCountLabel.text = string.Empty;
		}
	}

	private void RoomTeamInfoSetUp(ref PvpRoomDetailInfo roomInfo)
	{
		// Drops entries whose team_type is NONE and writes the new array back into the caller's
		// struct through ref.
		List<PvpRoomTeamInfo> info = new List<PvpRoomTeamInfo>(roomInfo.teamInfoS);
		info.RemoveAll(delegate(PvpRoomTeamInfo teamInfo) { return teamInfo.team_type == GameConstants.TeamType.NONE; });
		roomInfo.teamInfoS = info.ToArray();
	}

	public int GetTeamIndex(GameConstants.TeamType teamType)
	{
		// Linear search of the team array that returns -1 when no team matches. A spectator's NONE
		// team is such a case once RoomTeamInfoSetUp has run.
		int index = 0;

		while (true)
		{
			if (myRoomDetailInfo.teamInfoS[index].team_type == teamType)
			{
				return index;
			}

			++index;

			if (index >= myRoomDetailInfo.teamInfoS.Length)
			{
				break;
			}
		}

		return -1;
	}

	private void RankUpdate()
	{
		// Each team's rank is one plus the number of other teams with a strictly higher score, so
		// ties share a rank. For example, scores 30, 50 and 30 give ranks 2, 1 and 2.
		teamRank.Clear();

		PvpRoomTeamInfo[] in_infos = myRoomDetailInfo.teamInfoS;

		int count = 1;
		foreach (PvpRoomTeamInfo info in in_infos)
		{
			int index = 0;

			foreach (PvpRoomTeamInfo check_info in in_infos)
			{
				// The comparison is by team type, so a team is never counted against itself.
				if (info.team_type == check_info.team_type)
				{
					continue;
				}

				if (check_info.score > info.score)
				{
					++index;
				}
			}

			count = index + 1;
			teamRank.Add(info.team_type, count);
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

		// Unity's null check ends the loop once the window is gone. If the timer UI is destroyed
		// meanwhile, for example by RoomRemove or at the end of the countdown, the open window is
		// closed too.
		while (win)
		{
			if (countObj == null)
			{
				UnityEngine.Object.DestroyImmediate(win);
			}

			yield return null;
		}
	}

	/// <summary>開始無敵</summary>
	public void StartInvincible()
	{
		if (GetPvState() != PvController.PvState.Playing)
		{
			return;
		}

		// Five seconds unless the constant table gives a non-empty first value for
		// PV_INVINCIBLE_TIME.
		int time = 5;
		ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PV_INVINCIBLE_TIME);
		if (element != null && element.value[0] != string.Empty)
		{
			time = int.Parse(element.value[0]);
		}

		// ダメージ無効
		NetManager.inst.SpecifiedSecondDamageAnnul(time);
	}

	/// <summary>終了実施</summary>
	protected override void ExitExec()
	{
		// Sends the player to the reception field, passing PV_RETURN_CENTER_POS as the position.
		CommonApi.MapchangeRandomPos(FieldSpecialInfo.SystemFieldPvpReception.fieldId, PvController.PV_RETURN_CENTER_POS);
	}

	/// <summary>destroy時処理</summary>
	private void OnDestroy()
	{
		// Undoes what Awake and the match set: shortcut items, the life bar's pv flag, damage
		// annulment, the spectator flag and draw distance.
		ShortCutManager.m_inst.ShortcutItemUnavailable = false;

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
