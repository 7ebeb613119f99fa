using System.Collections;
using UnityEngine;

/// <summary>
/// 迎撃防衛戦TOP
/// </summary>
public class DefenseTopControl : MonoBehaviour
{
	/// <summary>
	/// 結果タイプ
	/// </summary>
	public enum ResultType
	{
		/// <summary>
		/// 未選択
		/// </summary>
		None,
		/// <summary>
		/// ルーム新規作成
		/// </summary>
		CreateRoom,
		/// <summary>
		/// ルームに突入
		/// </summary>
		JoinRoom,
		/// <summary>
		/// ランキング
		/// </summary>
		Ranking,
		/// <summary>
		/// スタミナ回復
		/// </summary>
		Stamina,
		/// <summary>
		/// キャンセル
		/// </summary>
		Cancel
	}

	/// <summary>
	/// ウィンドウ
	/// </summary>
	protected virtual DefenseTopWindow window {
		get;
		set;
	} = default;

	/// <summary>
	/// 結果アクション
	/// </summary>
	private System.Action<ResultType, PvpRoomInfo?> resultAction
	{
		get;
		set;
	} = default;

	/// <summary>
	/// NPCエレメント
	/// </summary>
	private NPCElement npcElement
	{
		get;
		set;
	} = default;

	/// <summary>
	/// 実行中か
	/// </summary>
	private bool isExecuting
	{
		get;
		set;
	} = default;

	/// <summary>
	/// 全てのルーム情報
	/// </summary>
	private PvpRoomInfo[] allRoomList
	{
		get;
		set;
	} = default;

	/// <summary>
	/// ヘルプ本のエレメント
	/// </summary>
	private HelpBookElement helpBookElement
	{
		get;
		set;
	} = default;

	/// <summary>
	/// 起動時
	/// </summary>
	private void Awake()
	{
		// ヘルプ本エレメント
		this.SetHelpBookElement();
	}

	/// <summary>
	/// 破棄時
	/// </summary>
	private void OnDestroy()
	{
		this.DestroyWindow();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="resultAction">結果アクション</param>
	/// <param name="npcElement">現在入っているNPC</param>
	/// <param name="defenseStatus">迎撃防衛戦ステータス</param>
	/// <param name="roomList">キャッシュしてある部屋リスト</param>
	public void Init(System.Action<ResultType, PvpRoomInfo?> resultAction, NPCElement npcElement, DefenseStatusGetResponse defenseStatus, PvpRoomInfo[] roomList = null)
	{
		// Must be set before any filtering, because FilterRoomInfos calls into npcElement for
		// every room.
		this.npcElement = npcElement;

		// ウィンドウを作成
		this.CreateWindow();

		// コードでセットする(初期化時、キーを入力することも+=で登録したイベントが実行されてしまうので)
		this.resultAction = resultAction;

		// 開くヘルプ本エレメント
		this.window.SetHelpButtonActive(this.helpBookElement != null);

		// スタミナセット
		this.window.SetStamina(defenseStatus.stamina);

		// フィルタリング
		this.allRoomList = this.FilterRoomInfos(roomList);

		// 引数でもらってきていれば
		if (this.allRoomList != null)
		{
			// ルーム情報をセット
			this.window.SetRoomInfos(this.allRoomList);
		}
		else
		{
			// 通信
			this.StartCoroutine(this.UpdateRoomInfo());
		}
	}

	/// <summary>
	/// ウィンドウ作成
	/// </summary>
	protected virtual void CreateWindow()
	{
		// The window is created under the shared UI root, not under this object, so it has to be
		// destroyed explicitly.
		var windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "Prefab/UI/InitializeCommon/DefenseTopWindow", true);

		// 取得
		this.window = windowObject.GetComponent<DefenseTopWindow>();

		// 登録
		this.window.onClickTicket.AddListener(this.OnClickStaminaButton);
		this.window.onClickHelpbook.AddListener(this.OnClickHelpButton);
		this.window.onClickClose.AddListener(this.OnClickCloseButton);
		this.window.onClickUpdate.AddListener(this.OnClickUpdateButton);
		this.window.onClickCreate.AddListener(this.OnClickCreateRoomButton);
		this.window.onClickRanking.AddListener(this.OnClickRankingButton);
		this.window.onClickRoom.AddListener(this.OnClickJoinRoomBar);
	}

	/// <summary>
	/// ウィンドウ破棄
	/// </summary>
	protected virtual void DestroyWindow()
	{
		// 破棄時もあるので
		if (this.window == null)
		{
			// Called again from OnDestroy after a button has already torn the window down, so a
			// second call must do nothing.
			return;
		}

		// 登録解除
		this.window.onClickTicket.RemoveListener(this.OnClickStaminaButton);
		this.window.onClickHelpbook.RemoveListener(this.OnClickHelpButton);
		this.window.onClickClose.RemoveListener(this.OnClickCloseButton);
		this.window.onClickUpdate.RemoveListener(this.OnClickUpdateButton);
		this.window.onClickCreate.RemoveListener(this.OnClickCreateRoomButton);
		this.window.onClickRanking.RemoveListener(this.OnClickRankingButton);
		this.window.onClickRoom.RemoveListener(this.OnClickJoinRoomBar);

		// Listeners are removed first so a late click on the dying window cannot send a second
		// result.
		Destroy(this.window.gameObject);
	}

	/// <summary>
	/// 「ルーム新規作成」押下
	/// </summary>
	private void OnClickCreateRoomButton()
	{
		if (this.isExecuting)
		{
			return;
		}

		// ウィンドウ破棄
		this.DestroyWindow();

		// 結果を送信する
		this.resultAction(ResultType.CreateRoom, null);
	}

	/// <summary>
	/// 「閉じる」押下
	/// </summary>
	private void OnClickCloseButton()
	{
		// 押下できなくする
		if (this.isExecuting)
		{
			return;
		}

		// ウィンドウ破棄
		this.DestroyWindow();

		// キャンセルを押したことを送信する
		this.resultAction(ResultType.Cancel, null);
	}

	/// <summary>
	/// 「更新」押下
	/// </summary>
	private void OnClickUpdateButton()
	{
		// No busy check here; UpdateRoomInfo itself returns at once while another action is
		// running.
		this.StartCoroutine(this.UpdateRoomInfo());
	}
	/// <summary>
	/// 「スタミナ」押下
	/// </summary>
	private void OnClickStaminaButton()
	{
		if (this.isExecuting)
		{
			return;
		}

		// ウィンドウ破棄
		this.DestroyWindow();

		// 結果を送信する
		this.resultAction(ResultType.Stamina, null);
	}

	/// <summary>
	/// 「ランキング」押下
	/// </summary>
	private void OnClickRankingButton()
	{
		// 押下できなくする
		if (this.isExecuting)
		{
			return;
		}

		// ウィンドウ破棄
		this.DestroyWindow();

		// 結果を送信する
		this.resultAction(ResultType.Ranking, null);
	}

	/// <summary>
	/// 「ヘルプ」押下
	/// </summary>
	private void OnClickHelpButton()
	{
		// 押下できなくする
		if (this.isExecuting)
		{
			return;
		}

		//---------------------------
		// ヘルプがなければ何もしない
		//---------------------------
		if( helpBookElement == null )
		{
			return;
		}
		//---------------------------

		// 実行中にする
		this.isExecuting = true;

		// ウィンドウを非表示
		this.window.gameObject.SetActive(false);

		// ヘルプ本を表示
		HelpContentExec.Create((res) => {
			// 破棄済みならば何もしない
			if (this == false)
			{
				return;
			}
			
			// 実行できるようにする
			this.isExecuting = false;
			
			// ウィンドウを表示
			this.window.gameObject.SetActive(true);
		}, this.helpBookElement);
	}

	/// <summary>
	/// 「ルームに入る」押下
	/// </summary>
	/// <param name="info">ルーム情報</param>
	private void OnClickJoinRoomBar(PvpRoomInfo info)
	{
		// 押下できなくする
		if (this.isExecuting)
		{
			return;
		}

		// ウィンドウ破棄
		this.DestroyWindow();

		// 結果を送信する
		this.resultAction(ResultType.JoinRoom, info);
	}

	/// <summary>
	/// ルーム情報更新
	/// </summary>
	private IEnumerator UpdateRoomInfo()
	{
		// 実行中ならば何もしない
		if (this.isExecuting)
		{
			yield break;
		}

		// Set before the request so a second refresh, or any other button, is ignored until the
		// list has been redrawn.
		this.isExecuting = true;

		// 通信中ダイアログ表示
		CommonUtilBase.CreateConnectDialog();

		// 通信開始
		yield return CommonApi.DefenseListRoomStart((reserveRoomNo, roomList) => {
			// Filtered list is stored before the window is refreshed; if the callback never runs,
			// the previous list stays and is shown again.
			this.allRoomList = this.FilterRoomInfos(roomList);
		}, 0);

		// ルーム情報をセット
		this.window.SetRoomInfos(this.allRoomList);

		// 通信中ダイアログ削除
		CommonUtilBase.DeleteConnectDialog();

		// Cleared only after the dialog is removed; every button handler returns early while this
		// is true.
		this.isExecuting = false;
	}

	/// <summary>
	/// リストをフィルタリングしてNPCが扱うものだけにする
	/// </summary>
	/// <returns>The room infos.</returns>
	/// <param name="roomInfos">リスト</param>
	private PvpRoomInfo[] FilterRoomInfos(PvpRoomInfo[] roomInfos)
	{
		// Null means no cached list was passed, and Init then fetches one from the server instead.
		if (roomInfos == null)
		{
			return null;
		}

		// Keeps only rooms whose mission maps to a defense entry whose shop number this NPC
		// handles; rooms with an unknown mission are dropped. An empty input gives an empty array,
		// not null.
		return System.Array.FindAll(roomInfos, (info) => {
			var defenseElement = GlobalResources.GLOBAL_RESOURCES.defenseData.find(info.mission_no);
			if (defenseElement == null)
			{
				return false;
			}
			return npcElement.ContainShopNo(defenseElement.shop_no);
		});
	}

	/// <summary>
	/// ヘルプ本エレメントのセット
	/// </summary>
	public void SetHelpBookElement()
	{
		//---------------------------
		// WindowIdを取得する
		//---------------------------
		UiWindowNameEnum window_id = UiWindowNameEnum.DefenseBattleTop;
		//---------------------------
		
		//---------------------------
		// エレメントを取得する
		//---------------------------
		System.Nullable<ContentInviteElement> contentInvite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find( window_id );
		
		// Help stays null when no invite entry exists or it is disabled; Init then hides the help
		// button and the help handler does nothing.
		if( contentInvite != null )
		{
			ContentInviteElement work = (ContentInviteElement)contentInvite;
			if(work.isEnable == true)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(work.help_book_id);
			}
		}		
		//---------------------------
	}
}
