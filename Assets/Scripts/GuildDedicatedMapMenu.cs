/*
 * Shows a scrollable list of transport destinations filtered by a shop number, together with the
 * player's DP, and lets the player pick a destination, confirm it and request the transport.
 * Create instantiates the prefab and stores the shop number, and Awake builds the lists, the DP
 * controller, the labels and focus handling. The Start coroutine then runs UpdateData, which waits
 * for item and DP data, filters the transport table, rebuilds the bars and refreshes the labels.
 * Every frame, TimeUpdate refreshes the DP text and, while DP is still recovering, re-polls DP
 * every SYNC_TIME seconds. A bar click goes through SelectMapTask to a confirmation dialog and
 * ChangeMapTask, or to the repair or warning flows; the static m_instance is set by Create and
 * cleared by CloseTask.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Panel for choosing a destination; it inherits click, back-key and Awake handling from
/// UiPanelControl.
/// </summary>
public class GuildDedicatedMapMenu : UiPanelControl
{
	//---------------------------------------------
	//private const
	//---------------------------------------------
	private const float SYNC_TIME = 15.0f;



	//---------------------------------------------
	//SerializeField(インスペクタ上で設定するメンバ変数)
	//---------------------------------------------
	[SerializeField]
	private UILabel		 	m_LeftTitleLabel;				//基地情報タイトルラベル
	[SerializeField]
	private UILabel			m_RightTitleLabel;				//攻略ダンジョン選択タイトルラベル
	[SerializeField]
	private UILabel			m_CloseButtonLabel;				//閉じるボタンのラベル
	[SerializeField]
	private UILabel			m_DPLabel;						//現在のDP数
	[SerializeField]
	private UILabel			m_DPRepairTimeLabel;			//最大DPまでのDP回復に要する時間
	[SerializeField]
	private UILabel			m_DPRepairButtonLabel;			//DP全回復ボタンのラベル
	[SerializeField]
	private UILabel			m_MessageLabel;					//DPの説明文章のラベル
	[SerializeField]
	private UISprite		m_DPRepairButtonSprite;			//ダッシュボタンのスプライト
	[SerializeField]
	private GameObject		m_DPRepairButtonObj;			//ダッシュボタンの当たり判定オブジェクト
	[SerializeField]
	private UIDraggablePanel m_DraggablePanel;			//ScrollView
	[SerializeField]
	private UIGrid			m_BarGrid;						//ダンジョンリストのプレハブを生成するGrid
	[SerializeField]
	private GameObject		m_BarPrefab;					//ダンジョンリストのプレハブ
	[SerializeField]
	private GameObject      m_helpBookButton;				//ヘルプブックボタン

	//---------------------------------------------
	//private フィールド(外部から参照しないメンバ変数)
	//---------------------------------------------
	private List<GuildDedicatedMapMenuBar> m_BarList;				//生成したダンジョンリストのプレハブを格納するリスト
	/// <summary>
	/// Filled by GetDungeonListTask from the global transport table and read by CreateBar; it is
	/// cleared before each fill.
	/// </summary>
	private List<MainTowerTransportElement> m_TransportList;	//Conditionsが専用GDの基地移動装置のList
	/// <summary>
	/// Zero means no filtering, so every transport element is listed; any other value keeps only
	/// elements with a matching shop_no.
	/// </summary>
	private int m_ShopNo;										//何の転送装置かを判別するＮｏ
	private bool m_isBackKey;									//戻るボタンの使用、不使用
	/// <summary>
	/// Seconds left until the next DP poll; it counts down only while repair time is positive.
	/// </summary>
	private float m_SyncTimeInterval;							//サーバーと通信を行うタイミングを制御するための数値
	private DPControler m_DPCtrl;								//DPに関する処理をするクラス
	/// <summary>
	/// Holds the last panel built by Create; CloseTask sets it back to null.
	/// </summary>
	private static GuildDedicatedMapMenu m_instance;			// Singletonパターン
	private HelpBookElement m_helpBookElement;				//ヘルプブック
	private UIFocusableComponent	m_FocusCom;					//フォーカス管理

	public GuildDedicatedMapMenu()
	{
	}



	/// <summary>
	/// Runs once on creation, before Start's UpdateData, so labels show whatever DPControler holds
	/// before any server data arrives.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		//生成したダンジョンリストのプレハブを格納するリスト
		m_BarList = new List<GuildDedicatedMapMenuBar>();

		//Conditionsが専用GDの基地移動装置のList
		m_TransportList = new List<MainTowerTransportElement>();

		//何の転送装置かを判別するＮｏ(初期値は０)
		m_ShopNo = 0;

		//戻るボタンは使用できる
		m_isBackKey = true;

		//サーバーと通信を行うタイミングを制御するための数値を初期化
		m_SyncTimeInterval = 0;

		//DPに関する処理をするクラスのインスタンスを生成
		m_DPCtrl = new DPControler();

		//文字列テーブルから文字列を設定する
		UpdateLabel();

		//DP回復ボタンは押せないようにする
		SetDPRepairButtonEnabled(false);

		//ヘルプブックの設定
		SetHelpBookElement();

		//フォーカス管理の設定
		SetFocus ();
	}

	/// <summary>
	/// ヘルプブックの設定
	/// </summary>
	private void SetHelpBookElement() {

		//Contents招待からのデータ取得
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.DedicatedMap);

		//Contentsの招待から呼ばれている場合はデータの取得(編成基地でのダンジョン移動ではhelpBookElementはnullになる)
		if (contentInviteElement != null)
		{
			//ヘルプブックのデータを有効とする
			if(contentInviteElement.Value.isEnable)
			{
				//Contentsからの招待情報のデータの保存
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
				// Returning here keeps the help button visible; every other path falls through to
				// the null check below.
				return;
			}
		}
		//編成基地でのダンジョン移動の場合はヘルプブックボタンを非表示に
		if (m_helpBookElement == null) {
			// Reached when no invite entry exists or the entry is disabled, because
			// m_helpBookElement is still null from construction.
			m_helpBookButton.SetActive (false);
		}
	}


	//-----------------------------------------------
	// Use this for initialization
	//-----------------------------------------------
	IEnumerator Start () {

		//基地移動装置の情報の取得
		//GetDungeonListTaskはサーバーからデータを取ってきた時のみ動作
		yield return UpdateData();
	}


	//-----------------------------------------------
	//uiPanelのClickイベントのオーバーライド
	//-----------------------------------------------
	public override void OnChildClick(GameObject component) {

		//クリックした要素の名前の取得
		string name = component.name;

		// Clicks are routed only by the clicked object's name, so renaming the repair, close or
		// help objects in the prefab changes which branch runs.
		if (name == null)
		{
			return;
		}

		// Passing false clears the repair dialog's warning text, because the player opened it
		// directly rather than running short of DP.
		if (name == m_DPRepairButtonObj.name)
		{	//DP回復ボタン
			//DPを全回復させるための処理
			StartCoroutine (DPRepairTask (false));
		}
		else if (name == "CloseButton")
		{	//閉じるボタン
			//閉じる際の処理
			CloseTask();
		}
		else if (name == "HelpButton") {
			//ヘルプブックボタンの処理
			OnClickHelpBook ();
		}
	}//OnChildClick()

	/// <summary>
	/// ヘルプブックボタンの処理
	/// </summary>
	private void OnClickHelpBook() {

		// 処理対象がなければやめ
		if (null == m_helpBookElement) {
			// Without a linked help book the button does nothing, although it is hidden in that
			// case anyway.
			return;
		}

		// ヘルプブックの表示
		this.gameObject.SetActive(false);
		// The panel stays inactive until the help content calls back, whatever the result value.
		var helpBook = HelpContentExec.Create( (bool res) => {
						this.gameObject.SetActive(true);
						return;
							}, m_helpBookElement);
	}


	//-----------------------------------------------
	//uiPanelのBackキーのオーバーライド
	//-----------------------------------------------
	public override void OnBackKey()
	{
		//戻るボタンの使用可能
		if (m_isBackKey)
		{
			//閉じる際の処理
			CloseTask();
		}
	}//BackKey()


	//-----------------------------------------------
	//毎フレーム実行する処理
	//-----------------------------------------------
	void Update()
	{
		//DPの時間の情報の更新
		TimeUpdate ();
	}


	//-----------------------------------------------
	//Managerから呼ぶ為のメソッド　構えを作る為にdedicatedshopの名前のゲームオブジェクトを生成し
	//コンポーネントを取り付けて返す 衛星砲の看板
	//-----------------------------------------------
	public static GuildDedicatedMapMenu Create(int shopNo)
	{
		// m_ShopNo is assigned after GetComponent returns, so the filter in GetDungeonListTask
		// sees it only if UpdateData runs after this method, as it does from Start.
		GameObject menuObject =  CommonApi.CreateUi("GuildDedicatedMapMenu", "Prefab");
		m_instance = menuObject.GetComponent<GuildDedicatedMapMenu>();
		m_instance.m_ShopNo = shopNo;
		return m_instance;
	}//Create()


	//-----------------------------------------------
	//ダンジョンに移動する為の処理サーバーに問い合わせて ダンジョンに移動したときの処理や
	//移動できなかった時以前の状態に戻す処理 色々
	//-----------------------------------------------
	public void SelectMapTask(int fieldNo, string fieldName, int costDP, int transID)
	{
		//移動に必要なDPがある場合
		if (m_DPCtrl.DP >= costDP)
		{
			//看板をもう一度押せないようにする
			CommonUtil.SetChildActiveRecursively(gameObject, false);

			//メッセージウィンドウの作成
			string title = StringTable.GetStringTable(StringTable.TableData.ST_DATA_3569);
			// The dialog text combines the field name, the current DP with its remaining repair
			// time, and the DP cost; costDP is formatted into the table string.
			string dungeonInfoStr = string.Format(StringTable.GetStringTable(StringTable.TableData.ST_DATA_3570), fieldName);
			string dpStr = m_DPCtrl.GetDPString() + "(" + m_DPCtrl.GetRepairTimeString();
			string needDpStr = string.Format(StringTable.GetStringTable(StringTable.TableData.ST_DATA_3571), costDP);
			string escapeStr = StringTable.GetStringTable (StringTable.TableData.ST_DATA_1);
			GuildDedicatedMapCheckDialog.Create ((res) => {

				//看板をもう一度押せるようにする
				CommonUtil.SetChildActiveRecursively(gameObject, true);

				// Cancelling only restores the panel's children; confirming also starts the
				// transport request.
				if(res)
				{
					// The help button is hidden before the transport starts when a help book is
					// linked.
					if (m_helpBookElement != null) {
						// ヘルプブックが紐づいているので非表示
						m_helpBookButton.SetActive (false);

					}
					ChangeMapTask (fieldNo, transID);

				}
			}, title, dungeonInfoStr, dpStr, needDpStr, escapeStr);
		}
		else if (m_DPCtrl.IsHaveRepairItem)
		{
			//DPを全回復させるための処理(アイテムを消費して回復)
			StartCoroutine (DPRepairTask (true));
		}
		else
		{
			//画面を非表示
			gameObject.SetActive(false);
			//メッセージウィンドウの作成
			OkWindowExec.Create( (dst)=> {
				//画面を再表示
				gameObject.SetActive(true);
			}, StringTable.GetStringTable(StringTable.TableData.ST_DATA_3569), StringTable.GetStringTable(StringTable.TableData.ST_DATA_3573));
		}
	}


	//-----------------------------------------------
	//DPを消費して全回復させるための処理
	//-----------------------------------------------
	public IEnumerator DPRepairTask(bool isMessage)
	{
		//画面を非表示
		this.gameObject.SetActive(false);	

		//DPを全回復させるためのアイテムがあるか
		if (m_DPCtrl.IsHaveRepairItem)
		{
			//DP回復機能のプレハブを表示するための処理
			DPRepairItemMenu dlg = CommonApi.CreateUi("DP_Repair_Bridge", "DPRepairMenu").GetComponent<DPRepairItemMenu>();
			// A true isMessage comes from SelectMapTask when DP is short, so the default warning
			// stays visible in that case.
			if (!isMessage) {
				dlg.SetWarningMessage (string.Empty);
			}
			// The back action always re-shows the panel; data is fetched again only when an item
			// was actually used, which rebuilds the bars.
			dlg.SetBackAction((isUseItem) =>
			{
				//画面を再表示
				this.gameObject.SetActive(true);	

				if(isUseItem)
				{
					//アイテムを使用したらデータを更新する
					StartCoroutine(UpdateData());
				}
			});
		}
		else
		{
			//メッセージウィンドウの作成
			OkWindowExec.Create( (dst) => {
				//画面を再表示
				this.gameObject.SetActive(true);
			}, StringTable.GetStringTable (StringTable.TableData.ST_DATA_2911), StringTable.GetStringTable (StringTable.TableData.ST_DATA_2912));
		}
		// The body finishes in one step when started; yield break only makes the method usable
		// with StartCoroutine.
		yield break;
	}//DPRepairTask()


	//-----------------------------------------------
	//サーバーからデータを取得する
	//-----------------------------------------------
	//Conditionsが専用GDの基地移動装置の取得
	private IEnumerator UpdateData()
	{
		//ロード中の表示
		CommonUtil.CreateConnectDialog();

		//サーバーから取ってきた情報の格納
		yield return m_DPCtrl.UpdateItem();
		// Items and DP are both awaited before the list and labels are built, so IsDPMax and the
		// DP strings reflect fresh data.
		yield return m_DPCtrl.UpdateDP();

		//基地移動装置の情報を格納
		GetDungeonListTask();

		//リストの生成の処理
		CreateBar();

		//文字列テーブルから文字列を設定する
		UpdateLabel();

		//ロード中の表示を削除
		CommonUtil.DeleteConnectDialog();
	}


	//-----------------------------------------------
	//文字列テーブルから文字列を設定する
	//-----------------------------------------------
	private void UpdateLabel()
	{
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_3563);
		m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_3564);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_0);
		m_DPLabel.text = m_DPCtrl.GetDPString();
		m_DPRepairTimeLabel.text = m_DPCtrl.GetRepairTimeString();

		// The repair button is usable only while DP is below its maximum.
		SetDPRepairButtonEnabled(!m_DPCtrl.IsDPMax);


		m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_3565);
		m_DPRepairButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_DATA_3567);
	}


	//-----------------------------------------------
	//DPの回復ボタンが押せる状態か押せない状態かを切り替えるメソッド
	//-----------------------------------------------
	private void SetDPRepairButtonEnabled(bool enable)
	{
		// Greying the sprite and label is visual only; disabling the collider on the label's
		// parent is what actually blocks touches.
		if (!enable)
		{
			//灰色で表示
			m_DPRepairButtonSprite.color = Color.gray;
			m_DPRepairButtonLabel.color = Color.gray;

			//コライダーを非表示(タッチ反応を無くす)
			m_DPRepairButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
		}
		else
		{
			//灰色を戻す
			m_DPRepairButtonSprite.color = Color.white;
			m_DPRepairButtonLabel.color = Color.white;

			//コライダーを表示(タッチ反応を再権限)
			m_DPRepairButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;			
		}
	}


	//-----------------------------------------------
	//リストを作る前に行う処理
	//-----------------------------------------------
	private void GetDungeonListTask()
	{
		//リストをクリア
		m_TransportList.Clear();

		//Conditionの基地移動装置リストを取ってくる
		MainTowerTransportElement[] transportElementArray = GlobalResources.GLOBAL_RESOURCES.mainTowerTransportData.elements;

		//入力されたNOの基地転送装置であるかを繰り返し処理で調べて
		//リストにデータを格納する
		for (int i = 0; i < transportElementArray.Length; i++)
		{
			// For example, with m_ShopNo of 3, elements with shop_no 1 or 2 are skipped, while a
			// value of 0 keeps them all.
			MainTowerTransportElement e = transportElementArray[i];

			if (m_ShopNo == 0 || e.shop_no == m_ShopNo)
			{
				m_TransportList.Add(e);
			}
		}
	}


	//-----------------------------------------------
	//DPデータを表示する処理
	//-----------------------------------------------
	public void TimeUpdate()
	{		
		// The repair time is read once into nowTime so that it cannot reach zero between the label
		// update and the countdown check.
		System.TimeSpan nowTime;

		//DPの情報の更新
		m_DPLabel.text = m_DPCtrl.GetDPString();

		//この時間を最初に取っておかないとのべつのタイミングで０になる可能性がある。それを回避するため
		nowTime = m_DPCtrl.RepairTime;

		//テキスト項目に現在の残り時間を格納
		m_DPRepairTimeLabel.text = m_DPCtrl.GetRepairTimeString();

		// The countdown pauses while DP is full, so polling stops until recovery resumes.
		if (!(0 >= nowTime.TotalMilliseconds))
		{
			//DP加算処理のための時間計測
			m_SyncTimeInterval -= Time.deltaTime;
		}

		//現在のDP数が最大数を超えているか
		if (m_DPCtrl.RepairTime.TotalMilliseconds <= 0)
		{
			return;
		}

		// The interval starts at 0, so the first frame with positive repair time polls at once,
		// then every 15 seconds; the UpdateDP coroutine is started but not awaited.
		if (m_SyncTimeInterval <= 0)
		{
			//１５秒行ったら時間の再設定を行う
			m_SyncTimeInterval = SYNC_TIME;

			//時間を取ってくる
			StartCoroutine (m_DPCtrl.UpdateDP());

		}
	}//TimeUpdate()


	//-----------------------------------------------
	//Barを作る
	//-----------------------------------------------
	private void CreateBar()
	{
		// Bars from an earlier call are destroyed and m_BarList is cleared first, so each call to
		// UpdateData (for example after using a repair item) leaves a single set of bars in the
		// grid and in the focus list.
		foreach (var oldBar in m_BarList)
		{
			if (oldBar != null)
			{
				GameObject.DestroyImmediate(oldBar.gameObject);
			}
		}
		m_BarList.Clear();

		foreach (var tranceportData in m_TransportList)
		{
			//バーの生成
			GameObject barObj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);

			// A failed instantiation is skipped, so the bar count can be lower than the number of
			// transport elements.
			if (barObj == null)
			{
				continue;
			}

			// Adding drag contents lets a drag that starts on a bar scroll the shared draggable
			// panel.
			UIDragPanelContents dragPanel = barObj.AddComponent<UIDragPanelContents>();
			dragPanel.draggablePanel = m_DraggablePanel;

			GuildDedicatedMapMenuBar bar = barObj.GetComponent<GuildDedicatedMapMenuBar>();

			// An object without the bar component stays in the grid but is not added to m_BarList,
			// so it gets no click action or focus.
			if (bar != null)
			{
				bar.FieldNo = tranceportData.mapId;
				bar.CostDP = tranceportData.cost_dp;
				bar.TransID = tranceportData.transportId;

				m_BarList.Add(bar);

				//リストに追加する
				bar.SetClickAction((GameObject selectBarObject) =>
				{
					//クリックしたダンジョンの情報を取得
					GuildDedicatedMapMenuBar bar1 = selectBarObject.GetComponent<GuildDedicatedMapMenuBar>();

					//選択ダンジョンのＩＤとダンジョン名移動に必要なＤＰを設定
					SelectMapTask(bar1.FieldNo, bar1.DungeonName, bar1.CostDP, bar1.TransID);
				});

				// The name is set after the click action, which works because the handler reads it
				// from the clicked object's component at click time.
				bar.DungeonName = tranceportData.name;
			}
		}
		
		//ポジションを再計算
		m_BarGrid.Reposition();
			
		//フォーカス管理の再設定
		m_FocusCom.SetParts (GetFocusObjList (), false);


	}//CreateBar()


	//-----------------------------------------------
	//画面を閉じる際の処理
	//-----------------------------------------------
	private void CloseTask()
	{
		//Singleton終了処理
		m_instance = null;

		//画面を削除
		GameObject.DestroyImmediate(this.gameObject);
	}//CloseTask()


	//-----------------------------------------------
	//指定した基地に転送する処理
	//-----------------------------------------------
	private void ChangeMapTask(int fieldNo, int transID)
	{
		// Only a result other than NG shows the success window; on NG the panel stays open with
		// its children already re-enabled by the dialog callback.
		CommonApi.MainTowerTransportStart ((arg1) =>
			{
				//NG以外の場合
				if (ServerApiResult.NG != arg1)
				{
					OkWindowExec.Create( (resultData) => {
							// Dismissing the success window destroys the panel and clears the
							// singleton.
							CloseTask();
						}, StringTable.GetStringTable(StringTable.TableData.ST_DATA_2187), StringTable.GetStringTable(StringTable.TableData.ST_DATA_2183));
				}
			}, transID, this);
	}


	//-------------------------------
	//フォーカス関連
	//-------------------------------
	//フォーカス管理の設定
	private void SetFocus()
	{
		// In Awake no bars exist yet, so the first focus list holds only the repair and close
		// buttons until CreateBar resets it.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LIST_VERTICAL, this.gameObject);
		m_FocusCom.onCancelKeyAction = () => {	// キャンセル(Bボタン)作動時
			// Cancel moves focus to the close button rather than closing, so a second confirm is
			// needed to leave.
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}
	//フォーカスさせたいオブジェクトのリストを返す
	private List<GameObject> GetFocusObjList()
	{
		// Focus order is the repair button, then the close button, then the bars in creation
		// order, matching LIST_VERTICAL navigation.
		List<GameObject> retlist = new List<GameObject>();
		//DP受け取りボタンを先頭に追加
		retlist.Add (m_DPRepairButtonObj);
		//閉じるボタンを追加
		retlist.Add(m_CloseButtonLabel.transform.parent.gameObject);
		//ダンジョンリストの見出し
		foreach(GuildDedicatedMapMenuBar bar in m_BarList) {
			retlist.Add(bar.gameObject);
		}
		return retlist;
	}
}
