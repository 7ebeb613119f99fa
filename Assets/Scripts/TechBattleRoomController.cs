/*
 * Manages a single technical battle room. The static Create coroutine builds one GameObject
 * holding the controller and picks its starting state from the room's master data and its wait and
 * duration times. It then fills the participant list and runs the first room update. The
 * state-specific Exec overrides drive the UI for each phase: a countdown while waiting, a timer
 * and a kill or remain counter while playing, a result window at the end, and an exit countdown.
 * ResponseNotify moves the room between states when server notifications arrive. The static
 * freeWayStartTime outlives any one controller, so free-way floors after the first keep timing
 * from the first floor's start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/*! @brief テクニカルバトル用の部屋情報 */
public class TechBattleRoomController : DungeonControllerSuperClass
{
	/*! @brief 報酬情報の詳細 */
	public class RewardInfo
	{
		public readonly int						id;				//!< 報酬アイテムのマスターID
		public readonly int						cnt;			//!< 報酬個数
		public readonly InventoryType			inventory_type;	//!< 報酬タイプ

		/// <summary>
		/// Values are fixed at construction; AddRewardItem is the only place in this class that
		/// builds these.
		/// </summary>
		public RewardInfo( int id , int cnt , InventoryType inventory_type )
		{
			this.id				= id;
			this.cnt			= cnt;
			this.inventory_type	= inventory_type;

			return;
		}
	};

	private bool														_isMemberDisp					= false;									//!< メンバーリストを表示するか
	/// <summary>
	/// Set in Awake, which runs during AddComponent, and set again in Create; Create uses it to
	/// refuse a second instance.
	/// </summary>
	private static TechBattleRoomController								s_instance = null;											//!< このオブジェクトのインスタンス
	public static bool													isAuthorFirstEnter				= false;									//!< ホストが初めて入ったか

	/// <summary>
	/// Zero means no free-way timing is active; RoomInfoUpdate tests for a value above zero to
	/// choose its timer origin.
	/// </summary>
	private static float												freeWayStartTime				= 0f;										//!< フリーウェイが始まった時刻

	/// <summary>
	/// Ensures EndState starts only once; nothing shown here resets it.
	/// </summary>
	private bool														m_endStateStart					= false;									//!< Stateはじめ時のフラグ
	//! このクラスが担当する機能
	public override RoomType						roomType				{ get { return RoomType.TechBattle; } }	//!< このコントローラの種別
	protected override bool							isMemberDisp			{ get { return _isMemberDisp; } }

	//! インスタンスの取得
	public static TechBattleRoomController instance { get { return s_instance; } }

	//! テクニカルバトルの敵数カウントを初期化する情報******************************************
	TechnicalBattleElement				m_TechBattleElement			= null;	//!< テクニカルバトルエレメント
	/// <summary>
	/// These three counters are written from outside through the setter-only properties and read
	/// only by PlayingStateExec to fill the second label.
	/// </summary>
	int									m_MobKillCount				= 0;	//!< PTで倒すべき敵の数のカウント値
	int									m_MobRemainCount			= 0;	//!< 敵の残り数
	int									m_MobMyKillCount			= 0;	//!< 自身が倒した敵の数のカウント値
	//*****************************************************************************************

	//! 中クリア時の報酬
	List<RewardInfo>					m_rewardItemList			= new List<RewardInfo>();

	//! 敵担当者数の設定値
	public int MobKillCount						{ set { m_MobKillCount = value; } }
	//! 敵残り数の設定値
	public int MobRemainCount					{ set { m_MobRemainCount = value; } }
	//! 自分が倒した敵数の設定値
	public int MobMyKillCount					{ set { m_MobMyKillCount = value; } }

	/*! @brief 中クリア報酬アイテムのリスト(外部公開用) */
	public List<RewardInfo>	RewardItemList { get { return m_rewardItemList; } }

	/*! @brief このクラスの新規生成 */
	public static IEnumerator Create( PvpRoomDetailInfo _roomDetailInfo )
	{
		// 既に生成済みなら何もしない
		if ( null != TechBattleRoomController.instance )
		{
			// A second call while an instance exists creates nothing and leaves the current room
			// untouched.
			yield break;
		}

		var roomInfo = _roomDetailInfo;
		var go = new GameObject( Module.gwo<string>(1562137916u) );
		var comp = go.AddComponent< TechBattleRoomController >();

		if ( null == comp )
		{
			yield break;
		}

		s_instance							= comp;

		// The master row is used below without a null check; type 3 is the free-way course.
		var checkData = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( roomInfo.any_master_id );

		// フリーウェイの2フロア目以降か
		bool isContinue						= ( checkData.type == 3 ) && ( roomInfo.floor_id > 1 );

		// Continuing free-way floor: with a wait time it stands by and asks the server to
		// force-start, and the later BattleStart notification sets Playing; without one it plays
		// at once, timed from the stored first-floor start rather than from now.
		if ( isContinue )
		{
			TechBattleRoomController.instance.state = PvController.PvState.Stundby;

			if( roomInfo.waitTime_sec > 0 )
			{
				System.Action< ServerApiResult > CallbackFunc = _dst =>
				{
				};

				CommonApi.PvpForceStart( CallbackFunc );
			}
			else
			{
				TechBattleRoomController.instance.state = PvController.PvState.Playing;
				TechBattleRoomController.instance.SetCountTime( TechBattleRoomController.freeWayStartTime , roomInfo.duration_sec );
			}
		}
		else
		{
			// First floor or any other course: a wait time sends the room to Create with the wait
			// message, otherwise play starts immediately.
			if( roomInfo.waitTime_sec > 0 )
			{
				TechBattleRoomController.instance.state				= PvController.PvState.Create;
				TechBattleRoomController.instance.waitMsg			= StringTable.GetStringTable( StringTable.TableData.TECH_BTL_WAIT_MSG );
			}
			else
			{
				TechBattleRoomController.instance.state				= PvController.PvState.Playing;
			}

			if ( checkData.type == 3 )
			{
				// Recording the start only for type 3 and zeroing it otherwise stops a value left
				// over from an earlier free-way room from steering RoomInfoUpdate.
				TechBattleRoomController.freeWayStartTime = Time.fixedTime;
			}
			else
			{
				TechBattleRoomController.freeWayStartTime = 0f;
			}

			TechBattleRoomController.instance.SetCountTime( Time.fixedTime , roomInfo.waitTime_sec );
		}

		// The member list is shown only for multi or guild courses.
		comp._isMemberDisp					= checkData.isMultiCourse || checkData.isGuildCourse;

		// The participant list and authority are set before RoomInfoUpdate runs its state-based
		// timer logic.
		TechBattleRoomController.instance.ParticipantListSet( roomInfo );
		TechBattleRoomController.instance.RoomInfoUpdate( roomInfo );

		yield break;
	}

	//! @brief 初期化
	protected override void Awake()
	{
		base.Awake();
		s_instance			= this;
	
		m_rewardItemList.Clear();
	}

	//============================================ private : ============================================
	//! @brief 固定更新
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
	}

	//! @brief 参加者情報の設定を行う
	private void ParticipantListSet( PvpRoomDetailInfo _roomDetailInfo )
	{
		// Entries are appended to whatever participantList already holds.
		foreach ( PvpRoomPalyerInfo player in _roomDetailInfo.playerInfoS )
		{
			participantList.Add( player.character_no );
		}

		int					playerno	= PlayerController.inst.fieldPlayer.playerNo;

		// A nonzero authority number from NetManager is used as given and reset to 0, so it
		// applies to one room entry only.
		authorityPlayer			= NetManager.inst.instRoomAuthorityPlayerNo;

		// 権限者が既に決まっている場合はそれを使う
		if ( authorityPlayer != 0 )
		{
			NetManager.inst.instRoomAuthorityPlayerNo			= 0;
			return;
		}

		// If the host-first-enter flag is set, it is consumed and the server order is kept.
		// Otherwise this player is moved to the end. Example: list [5,7,9] with self 5 becomes
		// [7,9,5] and authority is 7; alone, [5] stays [5] and authority is self. In this branch
		// the list always has at least one entry.
		if ( isAuthorFirstEnter )
		{
			isAuthorFirstEnter	= false;
		}
		else
		{
			// 自分をリストの末尾に置く
			participantList.Remove( playerno );
			participantList.Add( playerno );
		}

		authorityPlayer			= participantList[ 0 ];
	}

	/*! @brief 定期情報の更新 */
	protected override void RoomInfoUpdate( PvpRoomDetailInfo _info )
	{
		base.RoomInfoUpdate( _info );

		// Waiting restarts the wait countdown from now and rebuilds the waiting UI. Playing times
		// from freeWayStartTime when set, otherwise from now plus the wait time. Example:
		// fixedTime 50, wait 10, duration 300 gives SetCountTime(60, 300).
		switch( state )
		{
		case PvController.PvState.Waiting:
			{
				SetCountTime( Time.fixedTime , myRoomDetailInfo.waitTime_sec );

				StartButtonCreate();
				MemberCountUICreate();
				UpdateMemberCountUI();
			}
			break;
		case PvController.PvState.Playing:
			{
				if ( freeWayStartTime > 0f )
				{
					SetCountTime( freeWayStartTime , myRoomDetailInfo.duration_sec );
				}
				else
				{
					SetCountTime( Time.fixedTime + myRoomDetailInfo.waitTime_sec , myRoomDetailInfo.duration_sec );
				}
			}
			break;
		}
	}

	//! 作成
	protected override void CreateStateExec()
	{
		// Stays in Create until DISP_TIME seconds have passed since dispTime, then moves to
		// Waiting and adds the exit button.
		if ( Time.fixedTime > ( dispTime + DISP_TIME ) )
		{
			dispTime				= 0.0f;
			state					= PvController.PvState.Waiting;

			exitButton				= CreateExitButton();
		}
	}

	//! 待ち
	protected override void WaitingStateExec()
	{
		// Damage is suppressed for the whole waiting phase; PlayingStateExec clears the flag.
		NetManager.inst.isDamageAnnul = true;

		if ( ( null == exitButton ) && !PlayerController.inst.isDead )
		{
			exitButton		= CreateExitButton();
		}

		if ( null == countObj )
		{
			CountUICreate();
			StartButtonCreate();
		}

		MemberCountUICreate();

		int countTime = GetCountTime();

		// A negative count, not zero, ends the wait; the room then idles in Stundby until
		// BattleStart arrives.
		if ( countTime < 0 )
		{
			GameObject.DestroyImmediate( countObj );

			state				= PvController.PvState.Stundby;
		}
		else
		{
			if ( countLabel != null )
			{
				countLabel.text		= GetCountTimeMinutesText( countTime , false );
			}
		}
	}

	//! 待機中
	protected override void StundbyStateExec()
	{
		if ( null != countObj )
		{
			GameObject.DestroyImmediate( countObj );
		}
	}

	//! 開始
	protected override void PlayingStateExec()
	{
		// Removes the waiting-phase start and member-count UI once play begins.
		if ( null != startButton )
		{
			GameObject.Destroy( startButton );
		}

		if ( memberCountButton )
		{
			GameObject.Destroy( memberCountButton );
			memberCountButton		= null;
		}

		if ( NetManager.inst.isDamageAnnul )
		{
			NetManager.inst.isDamageAnnul = false;
		}

		if ( ( null == exitButton ) && !PlayerController.inst.isDead )
		{
			exitButton		= CreateExitButton();
		}

		if ( null == countObj )
		{
			CountUICreate();
		}

		// The master element is looked up once and cached; while it is missing, no timer or
		// counter text is updated.
		if ( null == m_TechBattleElement )
		{
			m_TechBattleElement = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( myRoomDetailInfo.any_master_id );
		}

		if ( null == m_TechBattleElement )
		{
			return;
		}

		// Types 1 and 2 show the remaining time. A multi-rush course shows own kills against the
		// party target and widens the label background to 410 by 70. Other courses show only the
		// target count.
		if ( ( m_TechBattleElement.type == 1 ) || ( m_TechBattleElement.type == 2 ) )
		{
			bool isMultiRush		= m_TechBattleElement.isMultiRush;
			int countTime			= GetCountTime();

			countLabel.text			= GetCountTimeMinutesText( countTime , false );

			if ( null == count2ndObj )
			{
				Count2ndUICreate();
			}

			if ( null == count2ndObj )
			{
				return;
			}

			if ( isMultiRush )
			{
				count2ndLabel.text	= string.Empty;
				count2ndLabel.text	+= string.Format( Module.gwl<string>(528521821u) , m_MobMyKillCount , m_MobKillCount , StringTable.GetStringTable( StringTable.TableData.TECH_BTL_MOB_UNIT ) );

				count2ndLabel.transform.localPosition = new Vector3( 32f , -48f , -1f );
				count2ndLabel.pivot	= UIWidget.Pivot.Left;

				UISlicedSprite ui		= count2ndObj.GetComponentInChildren< UISlicedSprite >();

				if ( null != ui )
				{
					ui.transform.localScale = new Vector3( 410f , 70f , 1f );
				}
			}
			else
			{
				// 桁数を揃えるための余白
				int padCount		= 4 - CommonUtilBase.GetNumberScale( m_MobKillCount );

				// Prepends 4 minus GetNumberScale(kill count) padding strings; when that
				// difference is zero or less, the loop adds nothing.
				count2ndLabel.text	= string.Empty;

				for ( int index = 0 ; index < padCount ; index++ )
				{
					count2ndLabel.text	+= Module.gwn<string>(3264139389u);
				}

				count2ndLabel.text	= count2ndLabel.text + m_MobKillCount.ToString() + StringTable.GetStringTable( StringTable.TableData.TECH_BTL_MOB_UNIT );
			}
		}
		else if ( m_TechBattleElement.type == 4 )
		{
			// Type 4 shows elapsed play time and the number of enemies remaining; every other type
			// shows elapsed time only.
			float playCountTime	= GetPlayCountTime();

			countLabel.text		= TechBattleManager.GetCountTimeText( playCountTime );

			if ( null == count2ndObj )
			{
				Count2ndUICreate();
			}

			if( null != count2ndObj )
			{
				count2ndLabel.text = StringTable.GetStringTable( StringTable.TableData.TECH_BTL_MOB_REMAIN ) + Module.gwl<string>(136195891u) + m_MobRemainCount.ToString();
			}
		}
		else
		{
			float playCountTime	= GetPlayCountTime();

			countLabel.text		= TechBattleManager.GetCountTimeText( playCountTime );
		}
	}

	//! 終了
	protected override void EndStateExec()
	{
		// Called for as long as the state is End, hence the one-shot guard.
		if ( !m_endStateStart )
		{
			m_endStateStart			= true;

			StartCoroutine( EndState() );
		}
	}

	//! テクニカルバトル退室待機
	protected override void ExitWaitStateExec()
	{
		// The first call only creates the counter; later calls count down, and at zero or below
		// the room goes to Non and leaves.
		if ( null == countObj )
		{
			CountUICreate();
			return;
		}

		int countTime = GetCountTime();

		if ( countTime <= 0 )
		{
			GameObject.DestroyImmediate( countObj );

			state					= PvController.PvState.Non;

			ExitExec();
		}
		else
		{
			if ( countLabel != null )
			{
				countLabel.text		= GetCountTimeMinutesText( countTime , false );
			}
		}
	}
	//============================================ public : ============================================
	//! @brief 応答通知( サーバから通知の返答が来た際の処理 )
	public override void ResponseNotify( PvpNotifyType _type )
	{
		// BattleStart switches to Playing, shows the start banner except on continuing free-way
		// floors, and times the duration from now. For free-way, a continuing floor retimes from
		// the stored start and a first floor records now. It then disposes the attack collision
		// managers of the local player, GameSystem and every other player.
		if( _type == PvpNotifyType.BattleStart )
		{
			var data = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find( myRoomDetailInfo.any_master_id );

			// フリーウェイの2フロア目以降か
			bool isContinue			= ( data.type == 3 ) && ( myRoomDetailInfo.floor_id > 1 );

			state					= PvController.PvState.Playing;

			if ( !isContinue )
			{
				base.BattleStartUICreate();
			}

			base.CountUICreate();
			base.SetCountTime( Time.fixedTime , myRoomDetailInfo.duration_sec );

			if ( data.type == 3 )
			{
				if ( isContinue )
				{
					base.SetCountTime( freeWayStartTime , myRoomDetailInfo.duration_sec );
				}
				else
				{
					freeWayStartTime	= Time.fixedTime;
				}
			}

			if ( PlayerController.inst.attackCollisionManager != null )
			{
				PlayerController.inst.attackCollisionManager.Dispose();
				GameSystem.inst.attackCollisionManager.Dispose();
			}

			if( OPCManager.inst != null )
			{
				foreach( var player in OPCManager.inst )
				{
					player.attackCollisionManager.Dispose();
				}
			}
		}
		else if( _type == PvpNotifyType.Dissolution )
		{
			// Moving to End makes EndStateExec start the result sequence.
			state							= PvController.PvState.End;
		}
		else if( _type == PvpNotifyType.Exit )
		{
			ExitStart();
		}
	}

	/*! @brief スタートボタンの処理 */
	protected override IEnumerator StartButtonExec( Action< bool > _res )
	{
		// Forwards the yes/no answer to _res, then waits until Unity reports the window destroyed.
		GameObject go		= null;

		go						= GuildManager.CreateYesNoWindow( isYes => { _res( isYes ); } , StringTable.GetStringTable( StringTable.TableData.CM_SAIDO_DOUGEN ) , StringTable.GetStringTable( StringTable.TableData.CM_SAIDO_DOUGEN_QUESTION ) , GameConstants.UI_ROOT_PATH );

		while( go )
		{
			yield return null;
		}

		if( countObj )
		{
			DestroyImmediate( go ); 
		}
	}
	
	//! 退出ボタン実行
	protected override IEnumerator ExitButtonExec( Action<bool> _res )
	{
		// Same flow as StartButtonExec, using the leave-room confirmation texts.
		GameObject go		= null;

		go						= GuildManager.CreateYesNoWindow( isYes => { _res( isYes ); } , StringTable.GetStringTable( StringTable.TableData.CM_TAIKAN ) , StringTable.GetStringTable( StringTable.TableData.CM_TAIKAN_QUESTION ) , GameConstants.UI_ROOT_PATH );

		while( go )
		{
			yield return null;
		}

		if( countObj )
		{
			DestroyImmediate( go ); 
		}
	}

	//! @brief 退室
	protected override void ExitExec()
	{
		// Looks up the tech-battle entrance of the last entered field; if found, asks to move
		// there with its position and angle, otherwise asks with the field number alone.
		var entranceElem					= GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(
		                                             NetManager.inst.LastEnteredFieldNo, MainMenuManager.TECH_BTL_ENTRANCE_NO);

		if( entranceElem != null )
		{
			GameCommandApi.RequestCommand( Module.gwp<string>(10688381u) ,
			                           entranceElem.field_no , entranceElem.position_x , entranceElem.position_y ,
			                           entranceElem.position_z , entranceElem.angle );
		}
		else
		{
			GameCommandApi.RequestCommand( Module.gwm<string>(2258767226u) , NetManager.inst.LastEnteredFieldNo );
		}
	}

	//! プレイヤーボタンを作って返す
	private GameObject CreateExitButton()
	{
		return UIManager.inst.CreateExitButton( StringTable.GetStringTable( StringTable.TableData.TECH_BTL_EXIT ) , this );
	}

	//! カウント時間の取得
	private float GetPlayCountTime()
	{
		// Elapsed seconds since the count started, e.g. countStartTime 20 and fixedTime 95 give
		// 75.
		return Time.fixedTime - countStartTime;
	}

	//! 終了時の表示演出を行う
	IEnumerator EndState()
	{
		// Hides the main UI, waits until the result window is gone, then leaves the room.
		UIManager.MainUIVisible			= false;

		TechBattleResultWindow window	= TechBattleResultWindow.Create( myRoomDetailInfo.any_master_id );

		while ( null != window )
		{
			yield return null;
		}

		ExitExec();
	}

	/*! @brief 報酬アイテムの追加 */
	public void AddRewardItem( int itemNo , int cnt , InventoryType inventoryType )
	{
		// Appends without merging duplicates; the list is cleared only in Awake.
		m_rewardItemList.Add( new RewardInfo( itemNo , cnt , inventoryType ) );
	}
}
