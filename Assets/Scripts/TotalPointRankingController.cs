/*
 * Runs one room of the total point ranking event as a singleton state machine, from joining
 * through countdown, play, result screen and return to the main field. Create either builds the
 * component or re-initializes the existing one; Init picks the starting state from the room's wait
 * time and sets the countdown. Each state method keeps the countdown, start and exit UI in step
 * with the current state. Server notifications switch the room to Playing or End, and the End
 * state runs a one-time coroutine that shows the result screen before leaving. Leaving sends field
 * commands built from the last entered main field.
 */
using System;
using System.Collections;
using UnityEngine;

//***************************************************
// 総合得点ランキング
//***************************************************
public partial class TotalPointRankingController : DungeonControllerSuperClass
{
	//	総合得点ランキングのエントランスNo（FieldEntrance.bytesと一致させる）
	private const byte TotalPointRankingEntranceNo = 99;

	private TotalPointRankingEventRoomElement roomElement { get; set; }
	private bool m_endStateStart;

	//	ルーム種別
	public override DungeonControllerSuperClass.RoomType roomType
	{
		get { return DungeonControllerSuperClass.RoomType.TotalPointRanking; }
	}

	//	メンバー表示するか
	protected override bool isMemberDisp
	{
		// Members are shown only for rooms whose maximum_join is above one, so a solo room hides
		// the member display.
		get { return myRoomDetailInfo.maximum_join > 1; }
	}

	//================================================
	// 静的
	//================================================

	// インスタンス
	public static TotalPointRankingController Inst { get; private set; }
	// 作成
	public static void Create(PvpRoomDetailInfo _detailInfo)
	{
		// An existing instance is re-initialized with the new room details instead of a second
		// controller being created.
		if (Inst)
		{
			//	インスタンスが既に存在する
			Inst.Init(_detailInfo);
			return;
		}

		var _obj = new GameObject(Initializer.GetInitName());
		// AddComponent runs Awake at once, which sets Inst and Stundby, and Init then replaces
		// that state.
		var _c = _obj.AddComponent<TotalPointRankingController>();
		_c.Init(_detailInfo);
	}
	
	//================================================
	// Unity
	//================================================
	protected override void Awake()
	{
		base.Awake();
		Inst = this;
		state = PvController.PvState.Stundby;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	//================================================
	// 共通
	//================================================

	//----------------------------------------------------------------
	// 初期化
	//----------------------------------------------------------------
	private void Init(PvpRoomDetailInfo _detailInfo)
	{
		roomElement = GlobalResources.GLOBAL_RESOURCES.totalPointRankingEventRoomData.find(_detailInfo.any_master_id);
		myRoomDetailInfo = _detailInfo;
		m_endStateStart = false;

		// A positive wait time starts in Create so players can gather; with zero the room begins
		// directly in Playing.
		if (myRoomDetailInfo.waitTime_sec > 0)
		{
			state = PvController.PvState.Create;
			waitMsg = StringTable.GetStringTable(StringTable.TableData.irai_syoukanmatihu);
		}
		else
		{
			state = PvController.PvState.Playing;
		}

		// The countdown starts now and runs for waitTime_sec, which is zero when the room starts
		// in Playing.
		SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);

		ParticipantListSet(myRoomDetailInfo);
	}

	//----------------------------------------------------------------
	// 参加者リンクリスト設定
	//----------------------------------------------------------------
	private void ParticipantListSet(PvpRoomDetailInfo _roomDetailInfo)
	{
		var _array = _roomDetailInfo.playerInfoS;
		participantList.Clear();
		for (int i = 0; i < _array.Length; ++i)
		{
			PvpRoomPalyerInfo _data = _array[i];
			participantList.Add(_data.character_no);
		}

		// A stored authority number takes precedence; zero means none was stored, so the first
		// listed participant becomes the authority.
		authorityPlayer = NetManager.inst.instRoomAuthorityPlayerNo;
		if (authorityPlayer == 0)
		{
			authorityPlayer = participantList[0];
		}
		// Clearing the shared value means a later Init with no new authority number falls back to
		// the first participant again.
		NetManager.inst.instRoomAuthorityPlayerNo = 0;
	}

	//----------------------------------------------------------------
	// ルーム情報更新
	//----------------------------------------------------------------
	protected override void RoomInfoUpdate(PvpRoomDetailInfo in_info)
	{
		base.RoomInfoUpdate(in_info);

		// While waiting, refreshed room info restarts the countdown from now with the new wait
		// time and makes sure the start button exists.
		if (state == PvController.PvState.Waiting)
		{
			SetCountTime(Time.fixedTime, myRoomDetailInfo.waitTime_sec);
			//	開始ボタン生成
			StartButtonCreate();
		}
		else if(state == PvController.PvState.Playing)
		{
			// During play the countdown origin is shifted by the wait time, e.g. at fixedTime 100
			// with a 30 s wait and 600 s duration it is set from 130 for 600 s.
			SetCountTime(myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec);
		}
	}

	//================================================
	// 各状態
	//================================================

	//	生成
	protected override void CreateStateExec()
	{
		// Create lasts until DISP_TIME seconds have passed since dispTime, then hands over to
		// Waiting and adds the exit button.
		if (Time.fixedTime > dispTime + DISP_TIME)
		{
			dispTime = 0.0f;
			state = PvController.PvState.Waiting;
			exitButton = CreateExitButton();
		}
	}

	//	待機
	protected override void WaitingStateExec()
	{
		// The exit button is rebuilt whenever it is missing, except while the local player is
		// dead.
		if (!exitButton && !PlayerController.inst.isDead)
		{
			exitButton = CreateExitButton();
		}

		CountUICreate();
		StartButtonCreate();

		int _time = GetCountTime();
		// Waiting ends when the count goes below zero, so a count of 0 is still displayed; the
		// count object is removed before moving to Stundby.
		if (_time < 0)
		{
			Destroy(countObj);
			countObj = null;
			state = PvController.PvState.Stundby;
		}
		else
		{
			// The count label may not be ready yet, in which case this step skips the text update.
			if (!countLabel)
			{
				return;
			}
			
			countLabel.text = GetCountTimeMinutesText(_time, false);
		}
	}

	//	待機
	protected override void StundbyStateExec()
	{
		// Stundby only clears a count object left behind from an earlier state.
		if (countObj)
		{
			Destroy(countObj);
			countObj = null;
		}
	}

	//	プレイ開始
	protected override void PlayingStateExec()
	{
		// The start button has no use once play has begun, so it is destroyed on entering Playing.
		if (startButton)
		{
			Destroy(startButton);
			startButton = null;
		}

		if (!exitButton && !PlayerController.inst.isDead)
		{
			exitButton = CreateExitButton();
		}

		CountUICreate();

		int _time = GetCountTime();
		countLabel.text = TechBattleManager.GetCountTimeMinutesText(_time);
	}

	//	終了
	protected override void EndStateExec()
	{
		// The flag starts the result coroutine only once, although EndStateExec runs every fixed
		// step. It is reset when Init runs for a new room.
		if (!m_endStateStart)
		{
			m_endStateStart = true;
			StartCoroutine(EndState());
		}
	}

	//	退室待機中
	protected override void ExitWaitStateExec()
	{
		CountUICreate();

		int _time = GetCountTime();
		// Unlike Waiting, the exit countdown finishes at zero; the state leaves ExitWait before
		// ExitExec issues the return commands.
		if (_time <= 0)
		{
			Destroy(countObj);
			countObj = null;
			state = PvController.PvState.Non;
			ExitExec();
			return;
		}

		if (countLabel)
		{
			countLabel.text = TechBattleManager.GetCountTimeMinutesText(_time);
		}
	}

	//================================================
	// ボタン処理
	//================================================
	
	//----------------------------------------------------------------
	// スタートボタン処理
	//----------------------------------------------------------------
	protected override IEnumerator StartButtonExec(Action<bool> resultAction)
	{
		var windowObj = GuildManager.CreateYesNoWindow(resultAction,
			StringTable.GetStringTable(StringTable.TableData.irai_syoukankakunin),
			StringTable.GetStringTable(StringTable.TableData.sougoutokuten_kaisi),
			GameConstants.UI_ROOT_PATH);

		// The loop runs once per frame until the window is gone, either after the player answers
		// or after it is destroyed because the countdown disappeared.
		while (windowObj)
		{
			//	カウントが消えたらウィンドウを閉じる
			if (!countObj)
			{
				Destroy(windowObj);
			}
			yield return null;
		}
	}

	//----------------------------------------------------------------
	// 退室ボタン処理
	//----------------------------------------------------------------
	protected override IEnumerator ExitButtonExec(Action<bool> resultAction)
	{
		var windowObj = GuildManager.CreateYesNoWindow(resultAction,
			StringTable.GetStringTable(StringTable.TableData.irai_syoukantaiousikakunin),
			StringTable.GetStringTable(StringTable.TableData.sougoutokuten_taisitu),
			GameConstants.UI_ROOT_PATH);

		while (windowObj)
		{
			//	カウントが消えたらウィンドウを閉じる
			if (!countObj)
			{
				Destroy(windowObj);
			}
			yield return null;
		}
	}

	//================================================
	// その他
	//================================================
	protected override void ExitExec()
	{
		//	前回入ったメインフィールド情報から退室を送る
		FieldEntranceElement _ele = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.LastEnteredFieldNo, TotalPointRankingEntranceNo);
		// When no entrance matches the last field and entrance 99, no next entrance is set, but
		// the return to the field is still requested.
		if (_ele != null)
		{
			//	次回メインフィールドのエントランスNoを設定
			GameCommandApi.RequestCommand("SetNextFieldEntrance", new object[] { _ele.field_no, _ele.position_x, _ele.position_y, _ele.position_z, _ele.angle });
		}
		//	メインフィールドに戻る
		GameCommandApi.RequestCommand("ReturnField", new object[] { NetManager.inst.LastEnteredFieldNo });
	}

	//----------------------------------------------------------------
	//	クライアントからイベント通知が来る
	//----------------------------------------------------------------
	public override void ResponseNotify(PvpNotifyType _type)
	{
		//	ルーム開始
		if (_type == PvpNotifyType.START)
		{
			state = PvController.PvState.Playing;

			//	開始演出を生成
			BattleStartUICreate();
			CountUICreate();

			// The play countdown restarts from the moment of the START notification for the full
			// duration, without the wait-time offset used by RoomInfoUpdate.
			SetCountTime(Time.fixedTime, myRoomDetailInfo.duration_sec);

			//	バフエフェクトを削除
			PlayerController.inst.attackCollisionManager.Dispose();
			//	マップ上にあるギミック群のバフエフェクトを削除
			GameSystem.inst.attackCollisionManager.Dispose();

			//	フィールド上の他プレイヤー群のバフエフェクトを削除
			foreach (FieldPlayerController i in OPCManager.inst)
			{
				i.attackCollisionManager.Dispose();
			}

		}
		//	ルーム終了
		else if (_type == PvpNotifyType.END || _type == PvpNotifyType.DELETE)
		{
			// END and DELETE are handled the same way: the room enters End and the player is made
			// to leave.
			state = PvController.PvState.End;
			//	強制退室
			ExitStart();
		}
	}

	//----------------------------------------------------------------
	// 退室ボタン生成
	//----------------------------------------------------------------
	private GameObject CreateExitButton()
	{
		return UIManager.inst.CreateExitButton(StringTable.GetStringTable(StringTable.TableData.irai_taikousi), this);
	}

	//----------------------------------------------------------------
	// 終了流れ
	//----------------------------------------------------------------
	private IEnumerator EndState()
	{
		//	データ生成
		UIManager.MainUIVisible = false;
		// The main UI is hidden before the result control is created so the result screen is shown
		// by itself.
		GameObject _obj = new GameObject(Module.gwl(StringTableKeyStartIndex.SD_TOTALPOINTRANKINGRESULT_CONTROL));
		TotalPointRankingResultControl result = _obj.AddComponent<TotalPointRankingResultControl>();
		TotalPointRankingResultControl.ResultType result_type = TotalPointRankingResultControl.ResultType.None;
		// The callback stores the player's choice in result_type, which the next line polls.
		result.Init(res => result_type = res, roomElement);

		// The coroutine waits each frame until the result control reports a value other than None;
		// if none is reported it keeps waiting.
		yield return new WaitWhile(() => result_type == TotalPointRankingResultControl.ResultType.None);

		//	場外へ
		if (isExit)
		{
			ExitExec();
		}
	}
}
