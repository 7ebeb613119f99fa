/*
 * Runs a challenge-dungeon room on the client. The static Create coroutine shows the map name
 * plate and creates the reward manager. For floors other than 999 it also puts a controller on a
 * new GameObject, whose Init reads the room details and dungeon table, picks the starting state,
 * and on the start floor fills the participant list, shows the wait message and a one-time help
 * window. The per-state Exec overrides build or remove the exit button, countdown and member-count
 * UI and move Create to Waiting to Stundby, while server START and FINISH notifications move it to
 * Playing and End. m_inst holds the single live controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//======================================================================
/// <summary>
/// チャレンジ・ダンジョン コントローラー クラス
/// </summary>
//======================================================================
public class CDgnController : DungeonControllerSuperClass {
	//=============================================
	// [private]
	//=============================================
	private ChallengeDungeonElement				m_ChalleDunEle;		// チャレンジ・ダンジョン テーブルデータ・エレメント
	/// <summary>
	/// Help window shown once on the first entry to a start floor; while it is non-null,
	/// FixedUpdate skips all base per-frame work.
	/// </summary>
	UGUI.PagedMessageWindow m_MessageWindow;
	//
	public static CDgnController 				m_inst;
	/// <summary>
	/// Set outside this class; when true, ParticipantListSet consumes it once and skips moving the
	/// local player to the end, so the first player in the server's list stays leader.
	/// </summary>
	public static Boolean							m_IsAuthorFirstEnter		= false;
	/// <summary>
	/// Set only when the room arrives already finished with a positive finished_time, as
	/// duration_sec minus finished_time; EndStateExec shows a count only while it is above 0.
	/// </summary>
	private Int32								m_finished_time;					// 残り秒数
	/// <summary>
	/// Key into the NPC text table for the description shown in the one-time help window.
	/// </summary>
	private readonly Int32						DESC_TEXT_NPC_NO			= 9999;
	//====================================
	//* コンストラクタ
	//====================================
	public CDgnController() : base() {
	}
	//====================================
	//* プロパティ
	//====================================
	public override RoomType roomType {
		get {
			return RoomType.Challenge;
		}
	}
	protected override Boolean isMemberDisp {
		get {
			// Member UI is used only for rooms that allow more than one participant.
			return(myRoomDetailInfo.maximum_join > 1);
		}
	}
	public int DungeonId {
		get {
			// Falls back to the room's master id when no dungeon row is held yet.
			if (m_ChalleDunEle == null) return (myRoomDetailInfo.any_master_id);
			return (m_ChalleDunEle.dungeon_id);
		}
	}
	public ChallengeDungeonElement challenge_dungeon_element {
		get {
			return(m_ChalleDunEle);
		}
	}
	public ChallengeDungeonFloorElement NowFloorElement {
		get {
			// Looked up on each access from the room's current dungeon and floor ids, so it
			// follows changes to myRoomDetailInfo.
			return(GlobalResources.GLOBAL_RESOURCES.challeDungeonFloorData.Find(myRoomDetailInfo.any_master_id, myRoomDetailInfo.floor_id));
		}
	}
	public PvController.PvState State {
		get {
			return(state);
		}
	}
	//====================================
	//* 生成
	//====================================
	public static IEnumerator Create(PvpRoomDetailInfo in_roomDetailInfo) {
		// Only one controller may exist; a call while m_inst is set does nothing, not even the
		// reward manager.
		if (CDgnController.m_inst != null) yield break;
		//
		FixedCameraSettingsData fixedCamera	= GlobalResources.GLOBAL_RESOURCES.fixedCameraSettingsData;
		// Floor id 999 gets only the generic dungeon name plate and, if a wait is pending, a
		// forced-start request; no controller is created on this path.
		if (in_roomDetailInfo.floor_id == 999) {
			if (!fixedCamera.IsFixedCameraMap(in_roomDetailInfo.map_no)) {
				SceneManager.ReserveMapNamePlateShow(StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_CHALLE_DUNGEON), 1.7f);
			}
			if (in_roomDetailInfo.waitTime_sec > 0) {
				CommonApi.PvpForceStart(OnForceStart);
			}
		} else {
			if (!fixedCamera.IsFixedCameraMap(in_roomDetailInfo.map_no)) {
				// Other floors show a plate formatted with the field's name and the floor id, then
				// get their own controller object.
				SceneManager.ReserveMapNamePlateShow(string.Format(StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_CHALLE_DUNGEON_FLOOR), SceneManager.currentField.field_jname, in_roomDetailInfo.floor_id), 1.7f);
			}
			//
			var go						= new GameObject(Module.gwp<string>(749187161u));
			var dgn						= go.AddComponent<CDgnController>();
			//
			dgn.Init(in_roomDetailInfo);
		}
		//
		ChallengeDungeonRewardManager.Create(in_roomDetailInfo.any_master_id);
		//
		yield break;
	}
	//====================================
	//* 初期化
	//====================================
	private void Init(PvpRoomDetailInfo in_roomDetailInfo) {
		// Registered first so Create's guard sees this instance from here on.
		CDgnController.m_inst		= this;
		//
		myRoomDetailInfo			= in_roomDetailInfo;
		//
		// ダンジョン情報取得
		m_ChalleDunEle				= GlobalResources.GLOBAL_RESOURCES.challeDungeonData.Find(in_roomDetailInfo.any_master_id);
		//
		// ポータル情報取得
		List<PortalController> lp	= SceneManager.portalManager.Portal;
		foreach (PortalController p in lp) {
			if (p != null) {
				p.ToFloorId			= p.ToFloorId;
			}
		}
		// チャレンジ・ダンジョンの最初の階かどうか
		if (m_ChalleDunEle.start_floor_no == myRoomDetailInfo.floor_id) {
			// On the start floor a positive wait opens in Create, which later turns to Waiting;
			// with no wait it goes straight to Playing and shows the battle-start UI.
			if (in_roomDetailInfo.waitTime_sec > 0) {
				state			= PvController.PvState.Create;
			} else {
				state			= PvController.PvState.Playing;
				BattleStartUICreate();
			}
			// 待機時間
			SetCountTime( Time.fixedTime, in_roomDetailInfo.waitTime_sec );
			// 参加者リストのセット
			ParticipantListSet(myRoomDetailInfo);
			//
			if (waitMsg == string.Empty) {
				// Loaded once into the shared field; it is a format string whose first placeholder
				// receives the remaining wait as minutes text.
				waitMsg			= StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_DUNGEON_WAIT_MESSAGE);
			}
			GainItemWindow.ShowGainItemWindow(string.Format(waitMsg, DungeonControllerSuperClass.GetCountTimeMinutesText(GetCountTime(), false)), true);
			NpcTextElement elem		= GlobalResources.GLOBAL_RESOURCES.npcTextData.find(DESC_TEXT_NPC_NO);
			if (elem != null && !string.IsNullOrEmpty(elem.text)) {
				// A PlayerPrefs flag set to 1 before the window is created makes the help window
				// appear only once per device.
				if (PlayerPrefs.GetInt(Module.gwo<string>(3118943206u)) == 0) {
					PlayerPrefs.SetInt(Module.gwo<string>(3118943206u), 1);
					m_MessageWindow			= UGUI.PagedMessageWindow.Create( null, 0.0f );
					m_MessageWindow.SetMessageInfo(elem.text, null);
				}
			}
		} else {
			// Later floors wait in Stundby with a forced-start request, or enter Playing at once
			// when no wait is left; the start-floor branch requests no forced start.
			state		= PvController.PvState.Stundby;
			if (myRoomDetailInfo.waitTime_sec <= 0) {
				state		= PvController.PvState.Playing;
			} else {
				CommonApi.PvpForceStart(OnForceStart);
			}
		}
		//
		if (myRoomDetailInfo.finished) {
			// An already finished room overrides whichever state was chosen above.
			state		= PvController.PvState.End;
			// For example, duration_sec 600 and finished_time 420 give m_finished_time 180.
			if (myRoomDetailInfo.finished_time > 0) {
				// チャレンジ・ダンジョンのリーダー終了時間
				m_finished_time		= myRoomDetailInfo.duration_sec - myRoomDetailInfo.finished_time;
			}
		}
	}
	//====================================
	//* 毎フレーム実行
	//====================================
	protected override void Start() {
	}
	//====================================
	//* 参加者リストのセット
	//====================================
	private void ParticipantListSet(PvpRoomDetailInfo in_roomDetailInfo) {
		// Participants are appended to the base list in the server's order.
		foreach (PvpRoomPalyerInfo rpi in in_roomDetailInfo.playerInfoS) {
			participantList.Add(rpi.character_no);
		}
		//
		int	player_no		= PlayerController.inst.fieldPlayer.playerNo;
		// A leader number left in NetManager wins over local ordering and is cleared so it is used
		// only once.
		authorityPlayer		= NetManager.inst.instRoomAuthorityPlayerNo;
		if (authorityPlayer != 0) {
			NetManager.inst.instRoomAuthorityPlayerNo	= 0;
			return;
		}
		// 自分がリーダーか？
		if (m_IsAuthorFirstEnter) {
			m_IsAuthorFirstEnter = false;
		} else {
			// Moving the local player to the end makes the first other participant the leader;
			// e.g. server list [5, 8] with local player 5 becomes [8, 5], so 8 leads, while a list
			// of only the local player keeps it as leader.
			participantList.Remove(player_no);
			participantList.Add(player_no);
		}
		// The list can be empty only when m_IsAuthorFirstEnter skipped the Add and the server sent
		// no players; then the local player leads.
		if (participantList.Count > 0) {
			authorityPlayer		 = participantList[0];
		} else {
			authorityPlayer		 = player_no;
		}
	}
	//====================================
	//* 部屋情報更新
	//====================================
	protected override void RoomInfoUpdate(PvpRoomDetailInfo in_info) {
		// After base handling the countdown is reset: in Waiting to the wait time with its UI
		// rebuilt, in Playing to duration_sec starting waitTime_sec after now.
		base.RoomInfoUpdate(in_info);
		//
		if (state == PvController.PvState.Waiting) {
			// 待機時間
			SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
			// スタートボタンを作る
			StartButtonCreate();
			// 参加人数表示を作る
			MemberCountUICreate();
			// 参加人数表示更新
			UpdateMemberCountUI();
		} else if (state == PvController.PvState.Playing) {
			// 残り時間
			SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);
		}
	}
	//====================================
	//* 毎フレーム実行処理
	//====================================
	protected override void FixedUpdate() {
		// Per-frame base work, state updates included, pauses while the help window reference is
		// set.
		if (m_MessageWindow != null)	return;
		base.FixedUpdate();
	}
	//====================================
	//* 作成状態の実行
	//====================================
	protected override void CreateStateExec() {
		// Create lasts DISP_TIME seconds after dispTime before switching to Waiting and adding the
		// exit button.
		if ( Time.fixedTime > dispTime + DISP_TIME ) {
			dispTime	= 0.0f;
			state		= PvController.PvState.Waiting;
			// 退出ボタンを作ります
			exitButton = UIManager.inst.CreateExitButton(this);
		}
	}
	//====================================
	//* 待機状態の実行
	//====================================
	protected override void WaitingStateExec() {
		// Damage stays annulled during the wait; PlayingStateExec turns it back off.
		if (!NetManager.inst.isDamageAnnul) {
			NetManager.inst.isDamageAnnul = true;
		}
		// 退出ボタン
		if (exitButton == null) {
			// The exit button is recreated whenever it is missing, but not for a dead player.
			if (PlayerController.inst.isDead == false) {
				exitButton	= UIManager.inst.CreateExitButton(this);
			}
		}
		// 残り時間表示を作る
		if (countObj == null) {
			// Countdown and start button are built together, only when no count object exists.
			CountUICreate();
			// スタートボタンを作る
			StartButtonCreate();
		}
		// 人数表示を作る
		MemberCountUICreate();
		//カウントダウンタイム状態
		Int32	countTime = GetCountTime();
		//
		if (countTime <= 0) {
			// When the wait runs out the countdown is destroyed and the state moves to Stundby
			// until the server's START notification.
			DestroyImmediate(countObj);
			state = PvController.PvState.Stundby;
			return;
		}
		if (countLabel != null) {
			countLabel.text	= DungeonControllerSuperClass.GetCountTimeMinutesText(countTime, false);
		}
	}
	//====================================
	//* 待機状態終了状態の実行
	//====================================
	protected override void StundbyStateExec() {
		// Removes any countdown left from Waiting so the old wait is not shown.
		if (countObj != null) {
			DestroyImmediate(countObj);
		}
	}
	//====================================
	//* 開始・中断ボタン処理
	//====================================
	protected override void PlayingStateExec() {
		// The member count button belongs only to the waiting phase.
		if (memberCountButton) {
			Destroy(memberCountButton);
			memberCountButton = null;
		}
		if (NetManager.inst.isDamageAnnul) {
			NetManager.inst.isDamageAnnul = false;
		}
		// 退出ボタンを作ります
		if (exitButton == null && PlayerController.inst.isDead == false) {
			exitButton = UIManager.inst.CreateExitButton(this);
		}
		// カウント作成
		if (countObj == null) {
			CountUICreate();
		}
		// カウント更新
		Int32 countTime = GetCountTime();
		if (countLabel != null) {
			countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(countTime, false);
		}
	}
	//====================================
	//* 終了状態実行
	//====================================
	protected override void EndStateExec() {
		// 退出ボタンを作ります
		if (exitButton == null && PlayerController.inst.isDead == false) {
			exitButton = UIManager.inst.CreateExitButton(this);
		}
		// The leader's recorded finish time is shown only when one was set; otherwise End shows no
		// count.
		if (m_finished_time > 0) {
			// カウント作成
			if (countObj == null) {
				CountUICreate();
			}
			// カウント表示更新
			if (countLabel != null) {
				countLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText(m_finished_time, false);
			}
		}
	}
	//====================================
	//* 開始時ボタンAPI実行
	//====================================
	protected override IEnumerator StartButtonExec(Action<Boolean> res) {
		// The window's answer is forwarded to res; if the countdown disappears while it is open,
		// as when the wait ends or START arrives, the window is destroyed without calling res.
		GameObject		go	= GuildManager.CreateYesNoWindow((bool accepted) => { res(accepted); }, StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_COMMON_00009), StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_DUNGEON_START_WARNING), GameConstants.UI_ROOT_PATH);
		// The bool cast uses Unity's destroyed-object check, so the loop ends once the window is
		// closed.
		while ((bool)go) {
			// カウント表示が消えたらウィンドウを閉じる
			if (!(bool)countObj) {
				DestroyImmediate(go);
				yield break;
			}
			yield return(null);
		}
	}
	// コールバック
	private static void OnForceStart(ServerApiResult dst) {
	}
	//====================================
	//* 終了時ボタンAPI実行
	//====================================
	protected override IEnumerator ExitButtonExec(Action<Boolean> res) {
		GameObject		go	= GuildManager.CreateYesNoWindow((bool accepted) => { res(accepted); }, StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_LEAVE_00003), StringTable.GetStringTable(StringTable.TableData.TABLE_DATA_W_GUILD_LEAVE_00087), GameConstants.UI_ROOT_PATH);
		while ((bool)go) {
			// カウント表示が消え、終了状態でなければウィンドウを閉じる
			if (!(bool)countObj && state != PvController.PvState.End) {
				DestroyImmediate(go);
				yield break;
			}
			yield return(null);
		}
	}
	//====================================
	//* 退出処理(１人結果のダンジョンへ)
	//====================================
	protected override void ExitExec() {
		// Looks up the dungeon entrance of the last entered field; with a row the command gets its
		// field, position and angle, otherwise only the field number.
		FieldEntranceElement		element		= GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, GameConstants.GetDungeonEntranceNo());
		if (element == null) {
			GameCommandApi.RequestCommand(Module.gwp<string>(10688381u), new object[] { NetManager.inst.LastEnteredFieldNo });
		} else {
			GameCommandApi.RequestCommand(Module.gwl<string>(105668084u), new object[] { element.field_no, element.position_x, element.position_y, element.position_z, element.angle });
		}
	}
	//====================================
	//* サーバー通知
	//====================================
	public override void ResponseNotify( PvpNotifyType in_type ) {
		switch(in_type) {
		case PvpNotifyType.START:
			// START ends the wait countdown; the start floor shows the start UI without setting
			// Playing here, other floors enter Playing and build the count UI, and both restart
			// the count at now for duration_sec.
			if (countObj)	DestroyImmediate(countObj);
			if (m_ChalleDunEle.start_floor_no == myRoomDetailInfo.floor_id) {
				BattleStartUICreate();	// スタートUI作り
			} else {
				state = PvController.PvState.Playing;
				CountUICreate();
			}
			// 制限時間
			SetCountTime( Time.fixedTime, myRoomDetailInfo.duration_sec );
			break;
		case PvpNotifyType.FINISH:
			// m_finished_time is not set here, so the End count appears only for rooms that
			// arrived finished.
			state = PvController.PvState.End;
			break;
		}
	}
}
