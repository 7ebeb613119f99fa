/*
 * Holds the client's network session state: the socket wrapper, login flags, connection-loss
 * checks, ping pacing, the loading window and the lists used for character info requests. Login
 * status comes from two things together: whether a socket wrapper exists and whether the isLogined
 * flag is set. Closing the socket clears both the buffered responses and the wrapper. There are
 * two connection-loss checks, one for play in the field and one for the login phase.
 * StartConnectionLost stops every coroutine on this behaviour and starts a coroutine that waits
 * until isLoginWorking is true again before it shows the relogin message. Pings are limited to one
 * every sendPingInterval seconds, and the loading window's progress bar shows progress_current
 * divided by progress_max.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class NetManager : MonoBehaviour {
    public static NetManager inst;

    private float? lastAuthTryTime;
    public NetManager.MapSpecialState mapSpcState;

    //--------------------------------------------------------------------


    #region 無敵時間

    private float? invincibleTime;

    #endregion


    #region OtherPlayerController

    private float lastOpcRemoveTime = 0;
    private const float OpcRemoveTimeInterbal = 60;

    #endregion


    #region PlayerController

    private GameObject playerGameObject;
    private PlayerController playerCtrl;

    #endregion


    #region 垢BAN判定用

	public int banLv = 0;			// 垢BAN処罰度数(0で処罰なし)
	public bool isBanAccountMove = false;
	public int banLostHour = 0;		// 垢BAN残り時間
	public int banTradeLostHour = 0;
	public DateTime banStartTime;	// 垢BANされた時間
	public int dispBanLv = 0;
	public bool isInspection = false;
	#endregion

	#region 必要パケット受信状況

	public GameObject loadingWindow;
	private LoadingWindow loadingComponent;

	//--------------------------------------------------------------------

	public int progress_max = 0; // プログレスの最大数
	public int progress_current = 0; // プログレスの現在数

	#endregion

	private const int maxReceivePacketBufferSize = 100;
	private const int packetQueueWarningThreshold = 30;
	private const float fadeTime = 0.7f;
	private const float sendPingInterval = 10f;
	private const float charaAvatarResponseWaitTime = 90f;
	public const float MOVE_SEND_INTERVAL_TIME = 0.5f;
	public const float IDOLING_SEND_INTERVAL_TIME = 10f;
	private const float authTimeOutWaitTime = 10f;
	private const float packetExchangeWaitToDialog = 15f;
	private const float packetExchangeAddWaitTime = 15f;
	private const float authTryTimeIgnoreDuration = 60f;
	private const float LoginTaskBaseTimeOutTime = 5;
	private const float LoginTaskMaxTimeOutTime = 60;
	private const int LoginTaskMaxRetryCount = 3;
	private const float chrInfoReqWaitTime = 10f; // キャラクション情報要求応答タイムアウト時間
	private const float chrInfoReqRetryWaitTime = 10f; // キャラクション情報要求リトライ間隔時間
	private const int instanceDangeonNo = 30000; // インスタンスダンジョン番号
	private const float showDefaultDamageScale = 1f;
	private const float showEffectiveDamageScale = 1.2f;
	private const float showIneffectiveDamageScale = 0.8f;
	private const float displayPriorityThreshold = 20f;
	/// <summary>
	/// The squared form of the threshold is worked out at compile time (20 * 20 = 400), so it can
	/// be compared with squared distances without taking a square root.
	/// </summary>
	private const float sqrDisplayPriorityThreshold = displayPriorityThreshold * displayPriorityThreshold;
	private const float firstDisplayPriority = -1f;
	private const float displayPriorityOverThreshold = 100f;
	/// <summary>
	/// The same squared form for the larger threshold: 100 * 100 = 10000.
	/// </summary>
	private const float sqrDisplayPriorityOverThreshold = displayPriorityOverThreshold * displayPriorityOverThreshold;
	private const float fieldPlayerExchangeWaitTime = 2f; // フィールドプレイヤー交換待機時間
	private const float showSelfDamageOffsetScale = 0.5f;
	private const float showExpOffsetScale = 0.75f;
	private const string showExpTextColor = "[FFA040]";
	private const int helpBookUnlockLevel = 5; // ヘルプ書解禁レベル
	private const string showJexpTextColor = "[40D0FF]";
	private int cameraCullingMask;
	private bool b_login_task_working;
	private	ReturnHomePointDialog		_returnHomeDialog;					// ホームに帰ろう確認ダイアログ

	#region 演出待機関連
	private bool isDuringAsyncProcessing = false;
	#endregion

	#region 雑魚モブ上限

	/// <summary>
	/// Instance value that can be changed through opcDispMaxCount; it starts at the same 25 as the
	/// fixed mobDispMaxCount.
	/// </summary>
	public int _opcDispMaxCount = 25;			// デフォルト設定は
	private const int mobDispMaxCount = 25;

	#endregion

	#region フィールドキャラクターアバター情報

	[SerializeField]
	private List<NetManager.CharaInfoRequest> _charaInfoRequestList = new List<NetManager.CharaInfoRequest>();		// キャラクション情報送信リスト
	[SerializeField]
	private List<NetManager.ChrInfoRetryWait> _opcInfoReqRetryWaitList = new List<NetManager.ChrInfoRetryWait>();	// Opcキャラクション情報要求リトライ待機リスト
	[SerializeField]
	private List<NetManager.ChrInfoRetryWait> _mobInfoReqRetryWaitList = new List<NetManager.ChrInfoRetryWait>();	// Mobキャラクション情報要求リトライ待機リスト

	#endregion


	#region Pingパケット

	[SerializeField]
	private PingRequestPacket _pingRequestPacket = new PingRequestPacket();

	#endregion


	#region システムメッセージ表示用

	private const string systemMessageName = "SYSTEM";
	private readonly Color showDefaultDamageColor = Color.white;

	#endregion

	#region ログインレポーター関連

	const string loginStateReporterKey = "LonginStatusReporter_State";

	#endregion

	#region 再接続処理関連

	/// <summary>
	/// One slot for each of three timestamps; the array length is fixed when the object is created.
	/// </summary>
	private float[] _reloginLastTimes = new float[3];

	#endregion


	#region エリア共通

	public const int tutorialMapNo = 40000;

	#endregion


	#region 同時に処理できないパケットの保持に使用するキュー

	/// <summary>
	/// Holds coroutines that must not run at the same time, so they can be taken out and run one
	/// after another.
	/// </summary>
	private Queue<IEnumerator> asyncProcessOrderQueue = new Queue<IEnumerator>();

	#endregion



	#region パケット管理クラス

	//処理されていないパケットが格納されるバッファ
	//次のUpdateで処理される
	List<ReceivePacketInfo> _responsePacketBufferNext = new List<ReceivePacketInfo>();

	// 処理されているパケットが格納されるバッファ
	List<ReceivePacketInfo> _responsePacketBufferCurrent = new List<ReceivePacketInfo>();

	//システムパケットの情報を記録
	private Dictionary<PacketType, SystemPacketMeta> _systemPacketMetaDictionary = new Dictionary<PacketType, SystemPacketMeta>();

	#endregion



	// Stopwatchのインスタンスを作成
	private Stopwatch packetExecRunTimer = new Stopwatch();		// 経過時間測定用



    // 参照用
    private FieldPlayerManager fieldPlayerManager {
        // Each getter reads SceneManager on every access, so it always returns whatever manager
        // SceneManager holds at that moment and keeps no copy.
        get { return SceneManager.fieldPlayerManager; }
    }
    private MobManager mobManager {
        get { return SceneManager.mobManager; }
    }
    private OPCManager opcManager {
        get { return SceneManager.opcManager; }
    }
    private PortalManager portalManager {
        get { return SceneManager.portalManager; }
    }

	//==========================================================================================================

	//テスト用にダメージ計算を無効にできるようにする
	public bool debug_isNoDamageMode {
		get { return (false);}
		set {}
	}

	//==========================================================================================================

	public AccountInfo accinfo { get; set; }


	private HostAndPort hostAndPort { get; set; }
	public int last_connect_port { get; set; }

	public int channelNo { get; set; }
	public int channelFieldNo { get; set; }



	public bool isTitleLogin { get; set; }


	ChannelLoginState channelLoginState { get; set; }

	// SocketWrapper使ってるけど、結局一回も変化しない
	private SocketWrapper socketWapper { get; set; }

	public TcpSocketWrapper tcpSocketWapper {
		get {
			// The as cast gives null both when there is no socket and when the wrapper is not a
			// TcpSocketWrapper.
			var tcp = socketWapper as TcpSocketWrapper;
			return tcp;
		}
	}

	void CloseSocket() {

		// Buffered responses are cleared even when there is no socket to close, so stale packets
		// are dropped on every call.
		ClearResponsePacket();
		if (socketWapper == null) {
			return;
		}
		socketWapper.Close();
		// Setting the wrapper to null makes isAuthLogin and isLogin return false from here on.
		socketWapper = null;
	}



	//ログイン認証中かを保持
	public bool isAuthLogin {
		// This is true whenever a socket wrapper exists, including after login has finished, so it
		// does not tell authentication apart from a completed login.
		get { return (socketWapper != null); }
	}

	//ログインが終わったかを保持
	private bool isLogined { get; set; }

	//ログイン済みか
	public bool isLogin {
		// Both conditions must hold: a socket wrapper is present and isLogined has been set.
		get {
			//ソケットがnullの時は常にログアウト中
			if (socketWapper == null) {
				return (false);
			}
			if (!isLogined) {
				return (false);
			}
			return (true);
		}
	}

	//ログイン中かを保持
	private bool isLoginProgress { get; set; }

	//フィールドダンジョン移動のパケットにアクセスするための変数
	private MobfieldChangeResponsePacket fieldChangePacket { get; set; }

	//PvP通知のパケットにアクセスするための変数
	private PvpNotifyResponsePacket pvpNotifyResponsePacket { get; set; }

    // ログイン時のみ使います Lobby→Title→Loginと遷移するので、Lobby.Authenticateのbeforeがいる
    public bool titleFirstPassFlag {
        get { return _titleFirstPassFlag; }
        set { _titleFirstPassFlag = value; }
    }
    private bool _titleFirstPassFlag = true;

	public static int originServerGroupNo { get; set; }

	private float connectionLostTime {
		get { return _connectionLostTime; }
		set { _connectionLostTime = value; }
	}
	private float _connectionLostTime = -1f;

    /// <summary>
    /// Checks run in priority order, and each earlier check can suppress a later one: logged out,
    /// relogin in progress, or any relogin state other than Observe all return false before the
    /// network is looked at.
    /// </summary>
    private bool isLostConnectionInField {
        get {
            if (!isLogin) {
                return false;
            }

            // 再接続処理中は切断チェックし無い
            if (isDuringRelogin) {
                return false;
            }

            // Any relogin state other than Observe suppresses detection, so a loss is not raised
            // twice while a relogin is under way.
            if (reloginState != ReloginState.Observe) {
                return false;
            }

            // 出入口にオフライン状態で居続けると再接続処理を行わないため、オフライン しかも　再接続処理する
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable) {
                // Returns true even when the socket wrapper is null or still reports Connected, so
                // a device that is offline is treated as a lost connection.
                return true;
            }

            if (this.socketWapper == null) {
                return false;
            }

            return !this.socketWapper.Connected;
        }
    }

    /// <summary>
    /// Waits out short drops while login work is running. The first failed check only records the
    /// current time of day in seconds and returns false. Later checks return true once more than 5
    /// seconds have passed. For example, a stamp of 3600.0 checked at 3606.0 gives a diff of 6, so
    /// the result is true. This getter changes connectionLostTime as a side effect.
    /// </summary>
    private bool isLostConnectionInLoginWorking {
        get {
            if (!isLoginWorking) {
                return false;
            }

            if (this.socketWapper == null || this.socketWapper.Connected) {
                return false;
            }

            if (connectionLostTime < 0) {
                connectionLostTime = (float)DateTime.Now.TimeOfDay.TotalSeconds;
                return false;
            }

            var now = DateTime.Now;
            var ts = now.TimeOfDay;
            var diff = (float)ts.TotalSeconds - connectionLostTime;
            // A negative difference happens when the clock passes midnight, because the time of
            // day wraps to 0. The stamp is reset and the wait starts over.
            if (diff < 0) {
                connectionLostTime = -1;
				return false;
            }

            return (5f < diff);
        }
    }

    /// <summary>
    /// TCP接続を失った時の処理を始める
    /// </summary>
    private void StartConnectionLost() {
		// The loss stamp is reset so the next detection starts a fresh 5-second wait. Setting
		// isLoginWorking to false makes the coroutine below wait for it to become true again.
		connectionLostTime = -1;
		isLoginWorking = false;
        // This stops every coroutine running on this NetManager, not only the network ones, before
        // the loss-handling coroutine starts.
        StopAllCoroutines();
        StartCoroutine(this.StartConnectionLostInternal());
    }

    /// <summary>
    /// TCP接続を失った時の処理を始める
    /// </summary>
    private IEnumerator StartConnectionLostInternal() {
        // Checks once per frame until isLoginWorking becomes true again, and only then opens the
        // loading layer and shows the relogin failure message.
        while(!isLoginWorking) {
            yield return null;
        }

        var loadingLayer = LoadingLayer.Open();
        ProcMessageHandler(StringTable.StringTableGetValue("General.ReLoginFailMessage"), (x) => {
            // Whatever argument the dialog passes back is ignored; closing the dialog always
            // starts the scene relogin.
            SceneReloginProssec();
        });
    }

    //==========================================================================================================
    //Lobby.csで参照

    //フィールド移動中かを保持
    public bool duringFieldChange { get; set; }
    // 出現ポイントの判定用
    public int? startMobSeatNo { get; private set; }
    public long lastChatHistoryNo { get; set; }

    public bool isDamageAnnul { get; set; }

    public int instRoomAuthorityPlayerNo {get; set;}

    public bool isBalloonOpen { get; set; }
	/// <summary>
	/// Makes sure the tutorial video icon and the description icon are shown. It does nothing on
	/// iPhone, for languages other than Japanese, or when the player's level is at or above a level
	/// read from const data. The tutorial video icon is added only if it is missing and its const
	/// entry exists. The description icon is added only once: isBalloonOpen is set to true before
	/// it is added and blocks any later call from adding it again.
	/// </summary>
	private void SettingTutorialMovieIcon()
	{

		if ( RuntimePlatform.IPhonePlayer == Application.platform )
		{
			return;
		}

		if ( LanguageType.Japanese != StringTable.languageType )
		{
			return;
		}


		ConstElement tutorialMovieCELv	= GlobalResources.GLOBAL_RESOURCES.constData.Find( Module.gwo<string>(2325048975u)  );
		// playerCtrl must be set when the const entry exists. value[0] must be a numeric string,
		// because int.Parse throws otherwise. For example, a value of "10" with the player at
		// level 12 returns early.
		if( tutorialMovieCELv != null && playerCtrl.playerStatus.level >= int.Parse(tutorialMovieCELv.value[0]) )
		{
			return;
		}

		//	アイコン非表示？
		if( false == MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.TutorialVideo) )
		{
			ConstElement tutorialMovieCE	= GlobalResources.GLOBAL_RESOURCES.constData.Find( Module.gwp<string>(2201872320u)  );
			if( tutorialMovieCE != null )
			{
				//	アイコン作成
				MenuIconExec.AddIcon( MenuIconDatas.IconKind.TutorialVideo );
			}
		}

		// The checks below only decide about the description icon; the tutorial video icon has
		// already been handled above.
		if( isBalloonOpen )
		{
			return;
		}

		if( MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.Description) )
		{
			return;
		}

		ConstElement descriptionCELv	= GlobalResources.GLOBAL_RESOURCES.constData.Find( Module.gwn<string>(72812673u)  );
		if( descriptionCELv == null )
		{
			return;
		}

		//	ボール開始
		isBalloonOpen	= true;

		MenuIconExec.AddIcon( MenuIconDatas.IconKind.Description	);
	}

	//==========================================================================================================
	//プレイヤーデータをマネージャからも参照できるように
	public FieldPlayer mainPlayer {
		// This dereferences playerCtrl directly, so reading it before playerCtrl is assigned
		// throws a NullReferenceException.
		get { return this.playerCtrl.fieldPlayer; }
	}


    //==========================================================================================================
	//ホームフィールド番号
    public int homeFieldNo { get; set; }

    //==========================================================================================================
	//最後に入ったフィールドダンジョン番号を随時保存
	//FromTAPのカウントにも利用
    public int LastEnteredFieldNo { get; set; }

	//==========================================================================================================
	//フィールドイベント中かを保持
    public bool isEventing { get; set; }

	public bool isAcShopReading { get; set; }

	//マイページを読み込み中かを保持
	public bool isMypageReading { get; set; }

	//フェイスブックのボーナスをもらったかを保持（IDごと）
	public bool isFacebookGain { get; set; }



	//グーグルレビューのボーナスをもらったかを保持（IDごと）
	public bool isGoogleReviewGain { get; set; }
    public bool isGuildRoomOpen { get; set; }

	private SeatNo m_seatNo { get; set; }
	/// <summary>
	/// 新着メール確認待フラグ
	/// </summary>
	private bool mailWaitCheck { get; set; }
	/// <summary>
	/// Write-only wrapper: other classes can set the new-mail-check flag but cannot read it.
	/// </summary>
	public bool MailWaitCheck {
		set { mailWaitCheck = value; }
	}

	public bool isDumpSubbag { get; set; }

    //大潮モブ落ち時の規制値
    public int opcDispMaxCount {
        get { return _opcDispMaxCount; }
        set { _opcDispMaxCount = value; }
    }

	//初回起動日時
	public DateTime? firstBootDateTime { get; set; }

	/// <summary>
	/// 利用規約同意時間
	/// </summary>
	public string		termAgreeTime { get; set; }

	/// <summary>
	/// 利用規約同意済みチェック
	/// </summary>
	public bool	isTermAgreeTime {
		// A termAgreeTime that is null or empty counts as not agreed; any other text counts as
		// agreed.
		get { return !string.IsNullOrEmpty(termAgreeTime); }
	}


	Coroutine AvatarUpdate(FieldPlayerController fieldPlayerCtrl) {
		// Returns the Coroutine handle, so a caller can yield on it.
		return StartCoroutine(AvatarUpdateInternal(fieldPlayerCtrl));
	}


	IEnumerator AvatarUpdateInternal(FieldPlayerController fieldPlayerCtrl) {

        // Sends an avatar request with the weapon flag set to false and ends at once, so the
        // coroutine finishes in the same frame it starts.
        AvatarRequestPacket packet = new AvatarRequestPacket();
        packet.setAvatarWeaponFlag(false);
        SendPacket(packet);
		yield break;
	}


#region 無敵時間
	/// <summary>
	/// 指定秒数だけ無敵時間
	/// </summary>
	/// <param name="time">Time.</param>
	public Coroutine SpecifiedSecondDamageAnnul(float time) {
		return StartCoroutine(SpecifiedSecondDamageAnnulInternal(time));
	}

	/// <summary>
	/// 指定秒数だけ無敵時間
	/// </summary>
	IEnumerator SpecifiedSecondDamageAnnulInternal(float time) {
		yield return new WaitForSeconds(time);
	}
#endregion

#region フィールドキャラクターアバター情報

    /// <summary>
    /// キャラクション情報送信リスト参照
    /// </summary>
    private List<CharaInfoRequest> charaInfoRequestList {
        get { return _charaInfoRequestList; }
    }

    /// <summary>
    /// 指定プレイヤータイプの、キャラクション情報要求数を取得します
    /// </summary>
    private int GetCharaInfoRequestCount(CharaInfoPlayerType type) {
        // Walks the whole request list on every call, so each count costs time in proportion to
        // the number of pending requests.
        var result = 0;
        charaInfoRequestList.ForEach(x => {
            if (x.playerType == type) {
                ++result;
            }
        } );
        return result;
    }

	/// <summary>
	/// Opcキャラクション情報要求数を取得
	/// </summary>
	private int opcInfoRequestCount {
		get { return this.GetCharaInfoRequestCount(CharaInfoPlayerType.Opc); }
	}

	/// <summary>
	/// Mobキャラクション情報要求数を取得
	/// </summary>
	private int mobInfoRequestCount {
		get { return this.GetCharaInfoRequestCount(CharaInfoPlayerType.Mob); }
	}

	/// <summary>
	/// Opcキャラクション情報要求リトライ用待機リスト参照
	/// </summary>
	private List<ChrInfoRetryWait> opcInfoReqRetryWaitList {
		get { return _opcInfoReqRetryWaitList; }
	}

	/// <summary>
	/// Mobキャラクション情報要求リトライ用待機リスト参照
	/// </summary>
	private List<ChrInfoRetryWait> mobInfoReqRetryWaitList {
		get { return _mobInfoReqRetryWaitList; }
	}

#endregion

	public UISprite fadeBgSprite { get; set; }

	//最後にPingを送信した時間
	private float pingSentLastTime { get; set; }
	private bool isWaitSendPingInterval {
		// Uses realtimeSinceStartup, which ignores Time.timeScale. pingSentLastTime starts at 0,
		// so no ping is sent during the first 10 seconds after startup.
		get { return Time.realtimeSinceStartup - pingSentLastTime < sendPingInterval; }
	}

	/// <summary>
	/// Pingパケットの参照
	/// </summary>
	private PingRequestPacket pingRequestPacket {
		get { return _pingRequestPacket; }
	}

	/// <summary>
	/// Pingを送信する
	/// </summary>
	private void SendPing() {
		if (isWaitSendPingInterval) {
			return;
		}
		// Any exception from sending is caught and discarded, so a failed ping never reaches the
		// caller.
		try {
			SendPacket(pingRequestPacket, true);
		}
		catch(Exception) {
		}
		finally {
			// The time is recorded in finally, so a failed send also waits the full interval
			// before the next try.
			pingSentLastTime = Time.realtimeSinceStartup;
		}
	}



	private void UpdateProgress() {

		// A maximum of zero or less means no progress is being tracked, and returning here also
		// avoids dividing by zero.
		if(progress_max <= 0) {
			return;
		}
		if (loadingWindow == null)
		{
			return;
		}
		// For example, 3 of 4 steps gives 0.75. The clamp keeps the bar between 0 and 1 if the
		// current count goes past the maximum or below zero.
		float progress = (float)progress_current / (float)progress_max;
		loadingComponent.SetProgress(Mathf.Clamp(progress, 0f, 1f));
	}

	private void InitProgressIndex()
	{
		progress_current = 0;
		progress_max = 0;
	}
	/// <summary>
	/// Creates the loading UI under the UI root and keeps its LoadingWindow component so that
	/// UpdateProgress and DestroyLoadingWindow can use it.
	/// </summary>
	public void CreateLoadingWindow(bool isMsg) {
		loadingWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(3432938790u), true);
		loadingComponent = loadingWindow.GetComponent<LoadingWindow>();

		if(isMsg == true) {
			// When no PlayerController exists yet, as can happen before login, the message falls
			// back to level 1.
			int level = 1;
			if (PlayerController.inst != null) {
			   level = PlayerController.inst.playerStatus.level;
			}
			loadingComponent.MsgLabelOn(level);
		}
	}

	public void DestroyLoadingWindow() {
		if(loadingWindow == null) {
			return;
		}
		// The bar is filled to 1 and the object is destroyed 0.2 seconds later, so the full bar
		// shows briefly before the window disappears.
		loadingComponent.SetProgress(1);
		Destroy (loadingWindow, 0.2f);
	}
	public void DestroyLoadingWindowNow() {
		if (loadingWindow != null)
		{
			// Destroys the window at once, without filling the bar first.
			Destroy(loadingWindow);
		}
	}
}
