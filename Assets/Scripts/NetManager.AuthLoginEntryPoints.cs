/*
 * Covers NetManager's entry points for authentication, login, relogin, logout and field change,
 * plus helpers for fades, the free-gacha check, PvP field tests and an async work queue. Most
 * public methods wrap a private iterator in StartCoroutine and return the Coroutine so callers can
 * yield on it. Relogin works as a cycle: isNeedStartReloginInField detects a dropped socket in the
 * Observe state, StartReloginWithConfirmation asks the player, and ReloginStart records the time,
 * closes the socket and reruns StartLoginInternal with its relogin flag set. These steps share
 * reloginState, reloginLastTimes, isTitleLogin and channelNo.
 */
using System;
using System.Collections;
using PaidShop;
using UnityEngine;
using UGUI;

public partial class NetManager : MonoBehaviour {

	#region for request time change
	public ReturnHomePointDialog returnHomeDialog {
		get {
			return _returnHomeDialog;
		}

		protected set {
			_returnHomeDialog = value;
		}
	}
	#endregion // for request time change

	NetManager.ReloginState reloginState { get; set; }

	/// <summary>
	/// Returns the backing array itself, so ReloginStart's shift and write change the stored
	/// relogin history in place.
	/// </summary>
	float[] reloginLastTimes {
		get {
			return _reloginLastTimes;
		}
	}

	#region Constant parameter function group
	private float systemPacketExecMaxTime {
		get {
			// Scales the per-frame packet budget by fadeTime, so the budget grows with a longer
			// fade.
			return allPacketExecMaxTime * fadeTime;
		}
	}

	private float allPacketExecMaxTime {
		get {
			float gridPerSec = 1000f;
			float execPerSec;
			// A targetFrameRate of zero or below means no target is set, so 60 is assumed.
			if ( Application.targetFrameRate > 0 ) {
				execPerSec = Application.targetFrameRate;
			} else {
				execPerSec = 60f;
			}
			// The rate is capped at 60 and the result halved: at 30 fps, 1000/30 = 33.3, halved to
			// 16.7; at 120 fps it uses 60, giving 8.3.
			float oneFramePerGridNeed = ( gridPerSec / Mathf.Min( execPerSec, 60f ) );
			oneFramePerGridNeed *= 0.5f;
			return oneFramePerGridNeed;
		}
	}
	#endregion // Constant parameter function group

	#region private function group

	Coroutine CheckPvReserve()
	{
		return StartCoroutine( InitField() );
	}

	Coroutine SiegeFortRoomCheck( Action<bool> dest ) {
		return StartCoroutine( GuildRoomCanEntryCheck( dest ) );
	}

	/// <summary>
	/// 無料ガチャ回数取得
	/// </summary>
	void CheckFreeGachaRemaining() {
		// Returns early once the check has been done or when it is disabled; the flag is not set
		// here.
		if ( GameSystem.inst.freeGachaChecked == true ) return;

		if ( IsFreeGachaCheckEnable() == false ) return;

		// The result arrives asynchronously in OnGachaListReceived.
		StartCoroutine( PaidShop.PaidShopUtil.GetGachaList( OnGachaListReceived , StringTable.Get( STRING_CATEGORY.CURRENCY_FREE ) , string.Empty , 1 , this ) );
	}

	void OnGachaListReceived( PaidShop.GachaInfo[] infos , bool isSuccess ) {
		if ( isSuccess == false )
			return;

		// Only the first entry is used; an empty or null list stores 0, while a failed request
		// leaves freeGachaNo unchanged.
		if ( infos != null && infos.Length > 0 ) {
			if ( infos[ 0 ].free_remaining > 0 ) {
				MenuIconExec.AddIcon( MenuIconDatas.IconKind.FreeGacha );
			}
			GameSystem.inst.freeGachaNo = infos[ 0 ].gacha_id;
		} else {
			// ない場合も記憶させておく
			GameSystem.inst.freeGachaNo = 0;
		}
	}

	/// <summary>
	/// フェードアウトして画面を隠す
	/// </summary>
	bool FadeOutTask() {
		// The main FadeView always fades; the UGUI fade runs too only when the field does not use
		// FadeView, and only if it is not already fading, so an active fade is not restarted.
		FadeView.inst.SetSprite( fadeBgSprite );
		FadeView.inst.StartFadeOut( fadeTime );

		if ( isFieldUseFadeView() == false ) {
			var fadeView = UGUI.FadeView.instance;

			if ( fadeView.isFading == false ) {
				fadeView.SetColor( Color.black , false );
				fadeView.FadeOut( fadeTime );
			}
		}
		return true;
	}

	/// <summary>
	/// フェードアウト中か
	/// </summary>
	bool IsOnFadeOut() {
		// Same split as FadeOutTask: the UGUI fade state is checked only when the field does not
		// use FadeView.
		if ( FadeView.inst.IsFadeout ) {
			return true;
		}

		if ( isFieldUseFadeView() ) {
			return false;
		}
		return UGUI.FadeView.instance.isFading;
	}

	void HideUGUI() {
		if ( isFieldUseFadeView() == false ) {
			MainUIContainer.visible = true;
			UGUI.FadeView.instance.Hide();
		}
	}
	#endregion // private function group

	#region StartAuth_gf.mbf
	/// <summary>
	/// 認証開始
	/// </summary>
	public Coroutine StartAuth() {
		return StartAuth( null , null , false );
	}

	/// <summary>
	/// 認証開始
	/// </summary>
	public Coroutine StartAuth( Action<int , bool> dest ) {
		return StartAuth( dest , null , false );
	}

	/// <summary>
	/// 認証開始
	/// </summary>
	/// <param name="candidacyHost">接続したいHost</param>
	public Coroutine StartAuth( Action<int , bool> dest , HostAndPort candidacyHost ) {
		return StartAuth( dest , new HostAndPort[] { candidacyHost } , false );
	}

	/// <summary>
	/// 認証開始
	/// </summary>
	public Coroutine StartAuth( Action<int , bool> dest , HostAndPort[] candidacyHosts , bool isNoDialog) {
		
		// With no hosts given, the current server's mapping supplies them; the single-host
		// overload wraps its host in a one-element array.
		if (candidacyHosts == null) {
			candidacyHosts = GetConnectedHostMapping(ServerInfo.currentServerInfo.serverMappingInfoList, true);
		}
		
		if( isNoDialog ) {
			return StartCoroutine( StartAuthInternalNoDialog( dest , candidacyHosts ) );
		} else {
			return StartCoroutine( StartAuthInternal( dest , candidacyHosts ) );
		}
	}

	/// <summary>
	/// 認証終了
	/// </summary>
	public void EndAuth() {
		CloseSocket();
	}

	#endregion // StartAuth_gf.mbf

	#region StartLogin_mbf

	public Coroutine StartLogin( PlayerInfo? info , bool isLogin , int channel , int mapNo ) {
		return StartCoroutine( StartLoginInternal( info , isLogin , channel , mapNo , false ) );
	}

	System.Collections.IEnumerator StartLoginInternal( PlayerInfo? info , bool isLogin , int requestChannel , int mapNo , bool isAvaUpdate , int character_room_no = 0 ) {
		// Passes a relogin flag of false; ReloginStart calls the longer overload directly with
		// true.
		return StartLoginInternal( info , isLogin , requestChannel , mapNo , isAvaUpdate , false , character_room_no );
	}

	#endregion // StartLogin_mbf	

	#region ReloginStart_mbf
	float GetInvincibleTime() {
		// Cached in a nullable field, so the constant table is read at most until a value is
		// found; if it yields none, 5 is used.
		if ( invincibleTime == null )
		{
			invincibleTime = GlobalResources.GLOBAL_RESOURCES.constData.GetValueTry<float>(GameConstants.CHANGE_FIELD_INVINCIBLE_TIME, 0);
			if ( invincibleTime == null )
				invincibleTime = 5f;
		}
		
		return invincibleTime.Value;
	}

	/// <summary>
	/// ログイン処理中か
	/// </summary>
	public bool isLoginWorking {
		private set {
			b_login_task_working = value;
		}
		get {
			return b_login_task_working;
		}
	}

	/// <summary>
	/// ログインのタイムアウト待ち時間
	/// </summary>
	/// <param name="tryCount">試行回数</param>
	/// <returns>待ち時間、秒数</returns>
	float CalcLoginTimeOutWait( int tryCount ) {
		// Grows 5 per try and is capped at 60: try 1 gives 5, try 3 gives 15, try 12 and later
		// give 60.
		return Mathf.Min( tryCount * 5f , 60f );
	}


	/// <summary>
	/// リログインするかどうか
	/// </summary>
	/// <value><c>true</c> if is need start relogin in field; otherwise, <c>false</c>.</value>
	bool isNeedStartReloginInField {
		get {
			if ( isLogin == false ) return false;

			if ( IsReloginSuppressed() ) return false;

			if ( reloginState != ReloginState.Observe )
				return false;
			
			// A null socket counts as no relogin needed; only an existing socket that has
			// disconnected triggers one.
			return socketWapper != null
				&& socketWapper.IsConnected == false;
		}
	}

	public Coroutine ReloginStart() {
		return ReloginStart( true );
	}

	Coroutine ReloginStart( bool in_isLogin ) {
		return ReloginStart( in_isLogin , false );
	}

	public Coroutine ReloginStart( bool in_isLogin , bool isAvaUpdate ) {
		// Shifts the history one slot left and appends the current time, so index 0 holds the
		// oldest recorded start: [a,b,c] becomes [b,c,now].
		Array.Copy( reloginLastTimes , 1 , reloginLastTimes , 0 , reloginLastTimes.Length - 1 );
		reloginLastTimes[ reloginLastTimes.Length - 1 ] = Time.time;

		if ( GameSystem.inst.dungenController != null ) {
			// Reads the dungeon's authority player before CloseSocket tears down the connection.
			instRoomAuthorityPlayerNo = GameSystem.inst.dungenController.AuthorityPlayer;
		} else {
			instRoomAuthorityPlayerNo = 0;
		}

		CloseSocket();

		isTitleLogin = false;

		// Reconnects to the current channelNo with map 0 and the relogin flag set.
		return StartCoroutine( StartLoginInternal( null , in_isLogin , channelNo , 0 , isAvaUpdate , true , 0 ) );
	}

	/// <summary>
	/// 再ログイン確認開始
	/// </summary>
	void StartReloginWithConfirmation() {
		SceneManager.invalidGamePlay = false;

		PlayerController.inst.autoGuideController.StopNode();

		VoiceChatManager.Kill();

		// Leaving Observe stops isNeedStartReloginInField from firing again while the confirmation
		// box is open.
		reloginState = ReloginState.WaitInput;
		ShowLoadingWindow();

		if ( UIManager.inst.mainUi.webStreamWindow != null ) {
			UIManager.inst.mainUi.webStreamWindow.visible = false;
		}

		DestroyLoadingWindowNow();

		Action yesAction = () =>
		{
			FieldElement currentField;

			reloginState = NetManager.ReloginState.Relogining;

			// 前回のリログインから30秒以内ならログアウト
			if ( reloginLastTimes[ 0 ] > 0f && Time.time - reloginLastTimes[ 0 ] < 30f ) {
				LogoutStart();
				return;
			}

			currentField = GlobalResources.GLOBAL_RESOURCES.fieldData.GET( channelFieldNo );

			//PVP系なら
			if ( currentField != null && currentField.field_rule == FieldVsRule.PvP ) {
				ReloginStart( false );
				return;
			}
			ReloginStart( true , true );
		};

		// Only a confirm action is given; the relogin runs only when the player accepts.
		CommonApiBase.MessageBoxStart( yesAction , StringTable.SystemUI8 );
	}

	#endregion // ReloginStart_mbf

	#region LogoutStart_mbf

	/// <summary>
	/// ログアウト
	/// </summary>
	public Coroutine LogoutStart() {
		// Voice chat and auto-guide stop before the return-to-title routine starts.
		VoiceChatManager.Kill();

		PlayerController.inst.autoGuideController.StopNode();

		return StartCoroutine( ReturnToTitleTask() );
	}
	#endregion // LogoutStart_mbf

	#region ShowReturnHomeOrRevivalDialog

	Coroutine ShowReturnHomeOrRevivalDialog( Action<ReturnType?> dest , InventoryListResponsePacket.Bag[] revivalItems , InventoryListResponsePacket.Bag? defaultSelectBag ) {
		return StartCoroutine( OpenReturnHomeDialogTask( dest , revivalItems , defaultSelectBag ) );
	}
	#endregion // ShowReturnHomeOrRevivalDialog

	#region LoadHomeFieldNo

	/// <summary>
	/// マイルームに入ってない状態、入った状態でマイルームのフィールド取得
	/// </summary>
	Coroutine LoadHomeFieldNo( System.Action result ) {
		return StartCoroutine( MainMenuStart( result ) );
	}

	#endregion // LoadHomeFieldNo


	#region CheckPvPField
	/// <summary>
	///  フィールドがPvP有効フィールドかどうか
	/// </summary>
	bool CheckPvPField(int fieldNo) {
		return CheckPvPField( GlobalResources.GLOBAL_RESOURCES.fieldData.GET(fieldNo) );
	}

	bool CheckPvPField(FieldElement fieldElement) {
		// Order matters: a null field is never PvP; any active special-battle controller makes any
		// field PvP; then VS_FIELD is PvP, Peace is not, and any other non-town field is PvP.
		if (fieldElement == null) {
			return false;
		}
		if (DefenseController.instance != null) {
			return true;
		}
		if (TowerAttackController.m_inst != null) {
			return true;
		}
		if (TechBattleRoomController.instance != null) {
			return true;
		}
		if (GameSystem.inst.battleRoyaleEventController != null) {
			return true;
		}
		if (GameSystem.inst.asfGuildBattleEventController != null) {
			return true;
		}
		if (NicoEventMenuManager.m_instance != null) {
			return true;
		}
		if (fieldElement.field_type == FieldType.VS_FIELD) {
			return true;
		}
		if( fieldElement.field_rule == FieldVsRule.Peace ) {
			return false;
		}
		return fieldElement.field_type != FieldType.TOWN;
	}
	#endregion // CheckPvPField

	#region StartReturnHomePointDialog	

	/// <summary>
	/// ブリンク使用ダイアログ起動
	/// </summary>
	Coroutine StartReturnHomePointDialog() {
		return StartCoroutine( ShowReturnHomeOrRevivalDialogAsync() );
	}

	#endregion // StartReturnHomePointDialog	


	#region Async process
	/// <summary>
	/// Start order process
	/// </summary>
	void CheckStartAsyncProcess() {
		if ( asyncProcessOrderQueue.Count > 0 ) {
			// The flag is set before the coroutine starts, so repeat calls do not start a second
			// queue consumer; ClearAsycnOrderProcess resets it so a later call can start again.
			if ( isDuringAsyncProcessing == false ) {
				isDuringAsyncProcessing = true;

				StartCoroutine( ReserveAsyncProcessQueue() );
			}
		}
	}

	/// <summary>
	/// Clear async order process
	/// </summary>
	void ClearAsycnOrderProcess() {
		asyncProcessOrderQueue.Clear();
		isDuringAsyncProcessing = false;
	}
	#endregion // Async process

	#region ChangeField_mbf
	/// <summary>
	/// フィールド移動開始
	/// </summary>
	public void StartChangeField( MobfieldChangeResponsePacket response ) {
		// When a return-home dialog is waiting, the change only shows that dialog and drops the
		// reference; otherwise the player relogs into the response's map and room with isLogin
		// false.
		if( returnHomeDialog != null ) {
			returnHomeDialog.gameObject.SetActive( true );
			returnHomeDialog = null;
		} else {
			this.CloseSocket();

			this.isTitleLogin = false;

			StartCoroutine( this.StartLoginInternal( null , false , channelNo , response.mapNo , false , response.charactor_room_no ) );
		}
	}
	#endregion // ChangeField_mbf
}
