using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///DP修理アイテム使用メニュー
/// </summary>
public class DPRepairItemMenu : UiPanelControl
{
	// 同期時間
	const float SYNC_TIME = 15f;

	[SerializeField]
	private UILabel m_TitleLabel;													// タイトル

	[SerializeField]
	private UILabel m_WarningLabel;													// 警告メッセージ

	[SerializeField]
	private UILabel m_MessageLabel;													// メッセージ

	[SerializeField]
	private UILabel m_DPLabel;														// DP
	[SerializeField]
	private UILabel m_RepairTimeLabel;												// 修理時間
	[SerializeField]
	private UILabel m_BackButtonLabel;												// 戻る
	[SerializeField]
	private UILabel m_RepairButtonLabel;											// 修理

	[SerializeField]
	private UISprite m_RepairButtonBack;											// 修理背景

	[SerializeField]
	private UISprite m_IconSprite;													// アイテムアイコン
	[SerializeField]
	private UISprite m_IconFrameSprite;												// アイテム枠

	[SerializeField]
	private UILabel m_ItemCountLabel;												// アイテム数
	[SerializeField]
	private UILabel m_ItemNameLabel;												// アイテム名

	[SerializeField]
	private UILabel m_TapMessageLabel;												// タップメッセージ

	private DPControler m_DPCtrl;													// DP制御

	private bool m_IsBackKey = true;												// バックキー判定

	private int m_ItemNo;															// アイテム番号

	private string m_RepairItemName;												// 適用アイテム名

	private float m_SyncTimeInterval;												// 同期タイミング用

	private System.Action<bool> m_BackAction;										// 戻るアクション

	private UIFocusableComponent m_FocusCom;

	// パケットのアイテム情報
	private InventoryListResponsePacket.Bag m_bag;

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();

		m_DPCtrl = new DPControler ();

		SetText ();

		// An empty Bag has itemUniqueNo at its default of 0, so the panel opens with no item
		// selected and the repair button greyed out.
		SetItem (new InventoryListResponsePacket.Bag ());

		SetFocus ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	IEnumerator Start ()
	{
		// 接続中
		CommonUtilBase.CreateConnectDialog ();

		// DP is fetched before the repair item list, and the connect dialog stays up until both
		// finish.
		yield return m_DPCtrl.UpdateDP ();

		yield return m_DPCtrl.UpdateItem ();

		// 接続中削除
		CommonUtilBase.DeleteConnectDialog ();
	}

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update ()
	{
		TimeUpdate ();
	}

	/// <summary>
	/// OnChildClick is called when any child game component is clicked.
	/// </summary>
	/// <param name="component">button.</param>
	public override void OnChildClick (GameObject component)
	{
		var button_name = component.name;

		// These names must match the GameObject names of the child buttons.
		if (button_name == "BackButton") {
			ClickBackButton ();

		} else if (button_name == "OKButton") {
			ClickOKButton ();

		} else if (button_name == "Bar") {
			ClickBar ();
		}
	}

	/// <summary>
	/// OnBackKey is called when the this menu is active.
	/// </summary>
	public override void OnBackKey ()
	{
		// Back key input is taken only while m_IsBackKey is true.
		if (m_IsBackKey) {

			ClickBackButton ();
		}
	}

	/// <summary>
	/// アイテムを設定
	/// </summary>
	/// <param name="item">Item.</param>
	public void SetItem (InventoryListResponsePacket.Bag Item)
	{
		// An itemUniqueNo of 0 means nothing is selected. Any real bag fills the slot and enables
		// the repair button.
		if (Item.itemUniqueNo != default(long)) {

			var item = GlobalResources.GLOBAL_RESOURCES.itemData.find (Item.itemNo);

			m_ItemNo = Item.itemNo;

			m_bag = Item;

			AtlasResources.inst.SetItemSpriteAtlas (m_IconSprite, item.iconPath);

			m_ItemNameLabel.text = item.jpName;

			m_ItemCountLabel.text = string.Empty;

			// アイコンを表示
			m_IconSprite.enabled = true;

			// アイコン枠を表示
			m_IconFrameSprite.enabled = true;

			// アイテム表示
			m_TapMessageLabel.enabled = false;

			// 修理表示オン
			m_RepairButtonBack.color = Color.white;

			m_RepairButtonLabel.color = Color.white;

			// The button is the label's parent, so enabling its collider is what makes repair
			// clickable.
			m_RepairButtonLabel.transform.parent.GetComponent<Collider> ().enabled = true;

		} else {

			// 名前を空に
			m_ItemNameLabel.text = string.Empty;

			m_ItemCountLabel.text = string.Empty;

			// アイコンを非表示
			m_IconSprite.enabled = false;

			// アイコン枠を非表示
			m_IconFrameSprite.enabled = false;

			// タップメッセージ表示
			m_TapMessageLabel.enabled = true;

			// 修理表示オフ
			m_RepairButtonBack.color = Color.gray;

			m_RepairButtonLabel.color = Color.gray;

			// Disabling the collider stops OnChildClick from ever getting "OKButton" while no item
			// is set.
			m_RepairButtonLabel.transform.parent.GetComponent<Collider> ().enabled = false;

			// UseItem checks for 0 to know that nothing is selected.
			m_ItemNo = 0;

			m_bag = Item;

		}
	}

	/// <summary>
	/// 警告メッセージの設定
	/// </summary>
	/// <param name="wmessage">Wmessage.</param>
	public void SetWarningMessage (string wmessage)
	{
		m_WarningLabel.text = wmessage;
	}

	/// <summary>
	/// タイトルの設定
	/// </summary>
	/// <param name="title">Title.</param>
	public void SetTitle (string title)
	{
		m_TitleLabel.text = title;
	}

	/// <summary>
	/// 戻るアクションの設定
	/// </summary>
	/// <param name="backAction">Back action.</param>
	public void SetBackAction (System.Action<bool> backAction)
	{
		m_BackAction = backAction;
	}

	/// <summary>
	/// 時間更新
	/// </summary>
	void TimeUpdate ()
	{
		// DPの表示を更新
		m_DPLabel.text = m_DPCtrl.GetDPString ();

		// 一定時間毎に同期を取る
		if (m_SyncTimeInterval > 0f) {

			m_SyncTimeInterval -= Time.deltaTime;

		} else {

			// m_SyncTimeInterval starts at 0, so the first frame also resyncs DP, alongside the
			// call in Start. After that it resyncs every SYNC_TIME seconds (15 s).
			StartCoroutine (m_DPCtrl.UpdateDP ());

			m_SyncTimeInterval = SYNC_TIME;
		}

		// 修理時間が残っていれば表示を更新
		if ((m_DPCtrl.RepairTime.TotalMilliseconds > 0f)) {

			// Once the repair time reaches zero, the label is no longer written and keeps its last
			// text.
			m_RepairTimeLabel.text = m_DPCtrl.GetRepairTimeString ();
		}
	}

	/// <summary>
	/// テキストの設定
	/// </summary>
	void SetText ()
	{
		m_TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.eTitle_Repair);

		// 修理確認メッセージ
		var tmp_message = StringTable.GetStringTable (StringTable.TableData.eText_PConfirmation_Repair);

		ItemData item_list = GlobalResources.GLOBAL_RESOURCES.itemData;

		List<ConstElement> cost_list = GlobalResources.GLOBAL_RESOURCES.constData.FindList (GameConstants.DUNGEON_POINT_REPAIR_ITEM);

		StringBuilder tmp_builder = new StringBuilder ();

		int cost_count = 0;

		ItemElement tmp_itemElement = null;

		// 修理アイテム名の取得
		if (cost_list != null) {
			for (; cost_count < cost_list.Count;) {

				if (cost_list [cost_count].value [0] != null) {

					tmp_itemElement = item_list.find (int.Parse (cost_list [cost_count].value [0]));

					// The separator goes before every entry except the first, e.g. "A、B、C".
					if (cost_count != 0) {

						tmp_builder.Append ("、");
					}

					tmp_builder.Append (tmp_itemElement.jpName);
				}

				// カウント
				cost_count++;
			}
		}

		tmp_builder.Append ("で修理します。砂嵐には『レグベアー』が必要です。");

		m_MessageLabel.text = string.Format (tmp_message, tmp_builder.ToString ());

		// This takes the element from the last entry in cost_list that names an item.
		m_RepairItemName = tmp_itemElement.jpName;

		m_BackButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.eBtn_Back);

		m_RepairButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.eText_Repair);

		m_TapMessageLabel.text = StringTable.GetStringTable (StringTable.TableData.eText_Tap);
	}

	/// <summary>
	/// OKボタンを押した
	/// </summary>
	void ClickOKButton ()
	{
		// アイテム使って、メッセージ表出
		StartCoroutine (UseItem ());
	}

	/// <summary>
	/// 戻るボタンを押した
	/// </summary>
	void ClickBackButton ()
	{
		// 戻るボタンアクション実行
		m_BackAction (false);

		// The back action runs before this panel is destroyed.
		Destroy (gameObject);
	}

	/// <summary>
	/// バーを押した
	/// </summary>
	void ClickBar ()
	{
		// 自身のメニューを認識なしに
		gameObject.SetActive (false);

		// 作成
		DPRepairItemSelectMenu create_menu = CommonApiBase.CreateUi ("Prefabs/UI/DP/", "DPRepairItemSelectMenu").GetComponent<DPRepairItemSelectMenu> ();

		// アイテム情報を設定
		create_menu.Init (m_DPCtrl.RepairItemList);

		// 戻るアクションの設定
		create_menu.SetBackAction (() => {
			// Cancelling the select menu only re-shows this panel and leaves the current item
			// unchanged.
			gameObject.SetActive (true);
		});

		// 選択時アクションの設定
		create_menu.SetSelectAction ((InventoryListResponsePacket.Bag item) => {

			// 適用アイテムを変更
			SetItem (item);

			// The item is set before re-showing, so the panel reappears with the new selection.
			gameObject.SetActive (true);

		});
	}

	/// <summary>
	/// アイテムを使用
	/// </summary>
	IEnumerator UseItem ()
	{
		bool item_use = false;

		ServerApiResult result = ServerApiResult.NG;

		// アイテムが選択されてたら
		if (m_ItemNo != 0) {

			// The back key is ignored while the item is being used, so the panel cannot be
			// destroyed mid-request.
			m_IsBackKey = false;

			item_use = true;

			// ロック中のアイテムだったら確認
			if (m_bag.locked) {

				// The callback overwrites item_use, so declining the dialog skips the server call.
				YesNoExec exec = YesNoExec.Create (delegate(bool res) {
					item_use = res;
				}, StringTable.GetStringTable (StringTable.TableData.eText_PConfirmation_WindowTitle), StringTable.GetStringTable (StringTable.TableData.eText_PConfirmation_Message_Repair));

				// A Unity object compares false once destroyed, so this waits until the dialog is
				// closed.
				while (exec) {
					yield return null;
				}

				// Declining keeps the panel open, so the back key is taken again.
				m_IsBackKey = !item_use;
			}

			// If the player declines, the panel stays open and nothing is sent.
			if (item_use) {

				// 接続中
				CommonUtilBase.CreateConnectDialog ();

				// 修理アイテム使用
				yield return CommonApi.HealAdventurePoint (api_result => result = api_result, m_ItemNo, 1, true);

				// 接続中削除
				CommonUtilBase.DeleteConnectDialog ();

				string title = StringTable.GetStringTable (StringTable.TableData.eText_Haved_Title);

				string message = StringTable.GetStringTable (StringTable.TableData.eText_Haved_Message);

				// 失敗していたらエラー表示
				if (result != ServerApiResult.OK) {

					title = StringTable.GetStringTable (StringTable.TableData.eText_MessageWindow_Error);

					message = StringTable.GetStringTable (StringTable.TableData.eText_MessageWindow_Error_Message_Retry);
				}

				OkWindowExec ok_exec = OkWindowExec.Create (delegate(bool res) {
				}, title, message);

				// Wait until the player closes the result window before leaving.
				while (ok_exec) {
					yield return null;
				}

				m_IsBackKey = true;

				// 戻るボタンアクション実行
				m_BackAction (true);

				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// フォーカス処理を設定
	/// </summary>
	void SetFocus ()
	{
		// The focus order is back, repair, then the item select bar.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray (), UIFocusableComponent.OperationMode.DEFAULT, this.gameObject);

		// The cancel key only moves focus to the back button and does not close the panel.
		m_FocusCom.onCancelKeyAction = () => {

			// キャンセルキーが押されたら戻るボタンを選択
			m_FocusCom.SelectObject (m_BackButtonLabel.transform.parent.gameObject, false);
		};
	}

	/// <summary>
	/// フォーカス処理するオブジェクトリストを返す
	/// </summary>
	List<GameObject> GetFocusObjList ()
	{
		// Buttons are taken as the labels' parents. The bar must be a direct child named
		// "DPItemSelectBar".
		List<GameObject> tmp_list = new List<GameObject> ();

		// 戻るボタン
		tmp_list.Add (m_BackButtonLabel.transform.parent.gameObject);

		// 修理ボタン
		tmp_list.Add (m_RepairButtonLabel.transform.parent.gameObject);

		// アイテム選択バー
		tmp_list.Add (transform.Find ("DPItemSelectBar").gameObject);

		return tmp_list;
	}

}
