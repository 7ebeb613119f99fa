/*
 * Runs one defense room as a per-frame state machine, with the base class calling the Exec method
 * for the current state. Create builds the single instance, and Init looks up the defense record,
 * seeds lastBgmName, and chooses the first state and countdown. A room with a positive wait time
 * goes Create, then Waiting, then Stundby until the server's BATTLE_READY notice switches it to
 * Playing. BATTLE_END switches to End, whose coroutine fetches the final room data, plays the win
 * or lose track, waits for the reward screen and then requests the return to the field. ChangeBgm
 * reads and updates lastBgmName, so a track is loaded only when the name actually changes.
 */
using UnityEngine;
using System;
using System.Collections;
#pragma warning disable 0618 // 古いクラスはすべて古い警告を抑制

// 防衛戦状態管理クラス
public class DefenseController : DungeonControllerSuperClass {
	// public-変数宣言------------------------
	public override RoomType roomType {
		get { return RoomType.Defense; }
	}
	
	protected override bool isMemberDisp {
		get {
			// True only when maximum_join exceeds 1, so a one-player room gives false.
			return myRoomDetailInfo.maximum_join > 1;
		}
	}
	
	// static変数宣言-------------------------
	public static DefenseController instance {
		get;
		private set;
	}
	
	// private-変数宣言------------------------
	const byte DefenseEntranceNo = 19;
	
	DefenseElement roomElement { get; set; }
	bool m_endStateStart;
	string lastBgmName;
	
	/// <summary>
	/// 外部から初期BGM名を取得する(上書き用なので、該当無しはnull返却)
	/// </summary>
	public static string GetInitialBgmNameOrNull( PvpRoomDetailInfo roomDetail, DefenseElement defenseElement ) {
		if( roomDetail.roomMode == PvpRoomMode.DEFENSE ) {
			// A positive wait time gives the pre-battle track and zero or less gives the fight
			// track. A null defenseElement yields null through ?., and any other room mode also
			// gives null.
			return roomDetail.waitTime_sec > 0 ? defenseElement?.preBgmName : defenseElement?.fightBgmName;
		}
		return null;
	}
	
	// static関数宣言-------------------------
	public static void Create( PvpRoomDetailInfo _detailInfo ) {
		// Only the first call builds a controller, and calls made while an instance exists drop
		// their details. AddComponent runs Awake, which sets instance, before Init runs.
		if( !instance ) {
			var controllerObject = new GameObject( Module.gwp<string>( 3258395336u ) );
			var defenseController = controllerObject.AddComponent<DefenseController>();
			defenseController.Init( _detailInfo );
		}
	}
	
	// public-関数宣言------------------------
	
	// MonoBehaviour---------------------
	protected override void Awake() {
		base.Awake();
		instance = this;
		// This is only a default, because Init replaces it right after AddComponent returns.
		state = PvController.PvState.Stundby;
	}
	
	protected override void FixedUpdate() {
		base.FixedUpdate();
	}
	
	// private-関数宣言----------------
	void Init( PvpRoomDetailInfo _detailInfo ) {
		roomElement = GlobalResources.GLOBAL_RESOURCES.defenseData.find( _detailInfo.any_master_id );
		myRoomDetailInfo = _detailInfo;
		// Seeds the previous-track name that ChangeBgm compares against, so the track already
		// chosen for this room is not loaded again.
		lastBgmName = GetInitialBgmNameOrNull( _detailInfo, roomElement );
		// A positive wait time starts in Create with a room-created message; otherwise play starts
		// immediately.
		if( myRoomDetailInfo.waitTime_sec > 0 ) {
			state = PvController.PvState.Create;
			waitMsg = StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_ROOM_CREATE );
		} else {
			state = PvController.PvState.Playing;
		}
		SetCountTime( Time.fixedTime, myRoomDetailInfo.waitTime_sec );
		ParticipantListSet( myRoomDetailInfo );
		// For a room already Playing, this call replaces the countdown set just above. It passes a
		// start shifted by waitTime_sec and duration_sec as the length.
		RoomInfoUpdate( myRoomDetailInfo );
	}
	
	void ParticipantListSet( PvpRoomDetailInfo _roomDetailInfo ) {
		int i = 0;
		var addPlayerInfoS = _roomDetailInfo.playerInfoS;
		
		// Requires at least one entry in playerInfoS, because participantList[0] is used below
		// when no authority is pending.
		while( i < addPlayerInfoS.Length ) {
			var info = addPlayerInfoS[ i ];
			participantList.Add( info.character_no );
			++i;
		}
		
		authorityPlayer = NetManager.inst.instRoomAuthorityPlayerNo;
		
		// A nonzero pending authority number is used once and then cleared to 0. A zero value
		// falls back to the first participant.
		if( authorityPlayer != 0 ) {
			NetManager.inst.instRoomAuthorityPlayerNo = 0;
			return;
		}
		
		authorityPlayer = participantList[ 0 ];
	}
	
	protected override void RoomInfoUpdate( PvpRoomDetailInfo _info ) {
		base.RoomInfoUpdate( _info );
		
		if( state == PvController.PvState.Waiting ) {
			SetCountTime( Time.fixedTime, myRoomDetailInfo.waitTime_sec );
			StartButtonCreate();
			MemberCountUICreate();
			UpdateMemberCountUI();
		} else if( state == PvController.PvState.Playing ) {
			SetCountTime( myRoomDetailInfo.waitTime_sec + Time.fixedTime, myRoomDetailInfo.duration_sec );
		}
	}
	
	// state関数---------------------------=
	protected override void CreateStateExec() {
		// After DISP_TIME seconds from dispTime, the state moves to Waiting and the exit button
		// appears.
		if( Time.fixedTime > dispTime + DISP_TIME ) {
			dispTime = 0;
			state = PvController.PvState.Waiting;
			exitButton = CreateExitButton();
		}
	}
	
	protected override void WaitingStateExec() {
		// Rebuilds the exit button on any frame where it is missing and the local player is alive.
		if( !exitButton && !PlayerController.inst.isDead ) {
			exitButton = CreateExitButton();
		}
		
		CountUICreate();
		StartButtonCreate();
		MemberCountUICreate();
		
		var time = GetCountTime();
		
		// A negative remaining time ends the wait: the countdown object is removed and the room
		// idles in Stundby until BATTLE_READY arrives.
		if( time < 0 ) {
			GameObject.Destroy( countObj );
			countObj = null;
			
			state = PvController.PvState.Stundby;
		} else if( countLabel != null ) {
			countLabel.text = GetCountTimeMinutesText( time, false );
		}
	}
	
	protected override void StundbyStateExec() {
		if( countObj ) {
			GameObject.Destroy( countObj );
			countObj = null;
		}
	}
	
	protected override void PlayingStateExec() {
		// 開始ボタンが表示されていたら削除
		if( startButton ) {
			GameObject.Destroy( startButton );
			startButton = null;
		}
		if( memberCountButton ) {
			GameObject.Destroy( memberCountButton );
			memberCountButton = null;
		}
		// 退場ボタンが無い場合は作成
		if( !exitButton && !PlayerController.inst.isDead ) {
			exitButton = CreateExitButton();
		}
		// Builds the count UI first, because countLabel is written below without a null check.
		CountUICreate();
		var time = GetCountTime();
		// カウントを更新
		countLabel.text = TechBattleManager.GetCountTimeMinutesText( time );
	}
	
	protected override void EndStateExec() {
		// EndStateExec runs on every frame in End, and this flag makes the reward coroutine start
		// only once. The flag is never reset.
		if( !m_endStateStart ) {
			m_endStateStart = true;
			StartCoroutine( EndState() );
		}
	}
	
	protected override void ExitWaitStateExec() {
		CountUICreate();
		
		var time = GetCountTime();
		// At zero or below, the countdown is removed, the state becomes Non, and ExitExec requests
		// the move back to the field.
		if( time > 0 ) {
			if( countLabel ) {
				countLabel.text = TechBattleManager.GetCountTimeMinutesText( time );
			}
		} else {
			// 退室待機中でカウントが 0 以下になったらカウント削除
			GameObject.Destroy( countObj );
			countObj = null;
			
			// 待機状態を閉じる
			state = PvController.PvState.Non;
			
			// 自身を削除
			ExitExec();
		}
	}
	
	// exec関数 --------------------------------------------
	protected override IEnumerator StartButtonExec( Action<bool> resultAction ) {
		GameObject resultWindowObj = GuildManager.CreateYesNoWindow( resultAction, StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_OK ),
			StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_ROOM_START_MESSAGE ), GameConstants.UI_ROOT_PATH );
		
		// Polls the dialog each frame. If the countdown object disappears first, the dialog is
		// destroyed and the coroutine ends.
		while( resultWindowObj ) {
			if( !countObj ) {
				GameObject.Destroy( resultWindowObj );
				yield break;
			}
			yield return null;
		}
	}
	
	protected override IEnumerator ExitButtonExec( Action<bool> resultAction ) {
		var resultWindowObj = GuildManager.CreateYesNoWindow( resultAction, StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_CANCEL ),
			StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_ROOM_EXIT_MESSAGE ), GameConstants.UI_ROOT_PATH );
		
		while( resultWindowObj ) {
			if( !countObj ) {
				GameObject.Destroy( resultWindowObj );
				yield break;
			}
			yield return null;
		}
	}
	
	protected override void ExitExec() {
		// Looks up the entrance for the last entered field using the fixed DefenseEntranceNo.
		var fieldLinkElement = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find( NetManager.inst.LastEnteredFieldNo, DefenseEntranceNo );
		
		// エントランス情報が無い場合はフィールド移動のみ登録する
		if( fieldLinkElement == null ) {
			// Without an entrance record, only the field number is sent. With a record, its field,
			// position and angle are sent instead.
			GameCommandApi.RequestCommand( Module.gwo<string>( 416539056u ), NetManager.inst.LastEnteredFieldNo );
		} else {
			GameCommandApi.RequestCommand( Module.gwl<string>( 105668084u ), fieldLinkElement.field_no, fieldLinkElement.position_x, fieldLinkElement.position_y, fieldLinkElement.position_z, fieldLinkElement.angle );
		}
	}
	
	public override void ResponseNotify( PvpNotifyType _type ) {
		if( _type == PvpNotifyType.BATTLE_READY ) {
			// Restarts the count as a fresh duration_sec from now, then disposes the attack
			// collision managers of the local player, the game system and every OPC member.
			state = PvController.PvState.Playing;
			// バトル開始のUI出現
			BattleStartUICreate();
			
			CountUICreate();
			// 時間の設定
			SetCountTime( Time.fixedTime, myRoomDetailInfo.duration_sec );
			
			// 全プレイヤーを攻撃判定OFF
			PlayerController.inst.attackCollisionManager.Dispose();
			GameSystem.inst.attackCollisionManager.Dispose();
			
			// The using block disposes the enumerator even if a Dispose call throws.
			using( var enumerator = OPCManager.inst.GetEnumerator() ) {
				while( enumerator.MoveNext() ) {
					var member = enumerator.Current;
					member.attackCollisionManager.Dispose();
				}
			}
			
			// BGM の再生
			ChangeBgm( roomElement.fightBgmName );
		} else if( _type == PvpNotifyType.BATTLE_END ) {
			// Sets a zero-length count and switches to End, where EndStateExec starts the reward
			// flow.
			SetCountTime( Time.fixedTime, 0 );
			state = PvController.PvState.End;

			ExitStart();
		}
	}

	UnityEngine.GameObject CreateExitButton() {
		return UIManager.inst.CreateExitButton( StringTable.GetStringTable( StringTable.TableData.UI_STAATIC_ROOM_OUT_MESSAGE ), this );
	}
	
	IEnumerator EndState() {
		DefenseRewardControl.ResultType result = DefenseRewardControl.ResultType.None;
		// The reward UI object is created and the main UI hidden before the final room details are
		// requested.
		var rewardStartUI = new GameObject( Module.gwm<string>( 468034935u ) );
		var defenseRewardControll = rewardStartUI.AddComponent<DefenseRewardControl>();
		UIManager.MainUIVisible = false;
		// 正式なデータを取得
		yield return CommonApi.PvpGetRoomDetailStart( info => myRoomDetailInfo = info.Value );
		
		// The coroutine resumes only after the request finishes and the callback has replaced
		// myRoomDetailInfo. Team index 0 gets the win track and any other value gets the lose
		// track.
		if( myRoomDetailInfo.winTeamIndex == 0 ) {
			ChangeBgm( roomElement.winBgmName );
		} else {
			ChangeBgm( roomElement.loseBgmName );
		}
		
		defenseRewardControll.Init( res => result = res, roomElement );
		// Waits until the reward control's callback reports a result other than None.
		yield return new WaitWhile( () => { return result == DefenseRewardControl.ResultType.None; } );
		// エントランスに戻す
		ExitExec();
	}
	
	void ChangeBgm( string bgmName ) {
		var soundManager = SoundManager.inst;
		var prevBgmName = lastBgmName;
		lastBgmName = bgmName;
		
		// A null name on either side is replaced by the current channel field's track. For
		// example, null going to the field's own track name compares equal, so nothing is
		// reloaded. lastBgmName still keeps the unsubstituted name.
		if( bgmName == null || prevBgmName == null ) {
			var fieldNo = NetManager.inst.channelFieldNo;
			var fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.find( fieldNo );
			
			if( fieldElement != null ) {
				if( bgmName == null ) {
					bgmName = fieldElement.bgm_name;
				}
				
				if( prevBgmName == null ) {
					prevBgmName = fieldElement.bgm_name;
				}
			}
		}
		
		// An empty name fades the music out at once. A non-empty name loads the resource
		// asynchronously and plays the clip from its AudioSource once it arrives.
		if( bgmName != null && bgmName != prevBgmName ) {
			if( bgmName.Length != 0 ) {
				AssetBundleManager.LoadResourceStart( ( errorText, loadedResource ) => {
					if( loadedResource != null ) {
						var soundBgmObj = ( loadedResource as GameObject ).GetComponent<AudioSource>();
						soundManager.PlayBgm( soundBgmObj.clip, true );
					}
				}, bgmName );
			} else {
				soundManager.BgmFadeOut( 0 );
			}
		}
	}
}
