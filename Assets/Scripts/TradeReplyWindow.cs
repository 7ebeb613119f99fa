/*
 * Shows an incoming trade offer so the player can accept it, refuse it or leave. Create builds the
 * window from its prefab, and Init fills the labels, starts the InfoUpdate coroutine that loads
 * each offered item into a TradeItemBar, and sets up focus. Clicks on item bars reach SelectExec
 * by method name and open a detail window. Button clicks go from OnChildClick to OnClickTask.
 * Every way out reports a WindowResult through the callback given to Create and then destroys the
 * window: accepting reports OK, while refusing, backing out or the back key report FAIL.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// トレードリプライウィンドウ.
/// </summary>
public class TradeReplyWindow : UiPanelControl {

	// ------------------------------------------------------------
	// SerializeField
	// ------------------------------------------------------------

	[SerializeField]
	private UILabel TitleLabel = null;
	[SerializeField]
	private UILabel StartButtonLabel = null;
	[SerializeField]
	private UILabel CancelButtonLabel = null;
	[SerializeField]
	private UILabel BackButtonLabel = null;

	[SerializeField]
	private UILabel ItemTextLabel = null;
	[SerializeField]
	private UILabel SumTextLabel = null;
	[SerializeField]
	private UILabel TextLabel = null;
	[SerializeField]
	private UILabel AddressLabel = null;
	[SerializeField]
	private UILabel PlayerNoLabel = null;
	[SerializeField]
	private UILabel SumLabel = null;

	[SerializeField]
	private TradeItemBar[] selectItemBar = null;

	// ------------------------------------------------------------
	// private member
	// ------------------------------------------------------------
	readonly string SELECT_METHOD_NAME = "SelectExec";
	/// <summary>
	/// Gray tint given to bars that have no item to show.
	/// </summary>
	readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>
	/// Offer being answered: InfoUpdate reads its items, money and commission, and the refuse
	/// request sends its display_no.
	/// </summary>
	private TradeListResponse.TradeDisplayInfo tradeInfo = default;

	/// <summary>
	/// フォーカス制御.
	/// </summary>
	private UIFocusableComponent		m_FocusCom = null;

	/// <summary>
	/// 結果表示を行うデリゲート.
	/// </summary>
	private Action<GameConstants.WindowResult> result = null;



	/// <summary>
	/// 生成.
	/// </summary>
	public static TradeReplyWindow Create(Action<GameConstants.WindowResult> res , TradeListResponse.TradeDisplayInfo info , string name , int playerNo) {
		// Instantiates the prefab named TradeReplyWindow under the UI root; that prefab must carry
		// this component for Init to run.
		GameObject obj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "TradeReplyWindow");

		TradeReplyWindow script = obj.GetComponent<TradeReplyWindow>();
		script.Init(res , info , name , playerNo);

		return script;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(Action<GameConstants.WindowResult> res , TradeListResponse.TradeDisplayInfo info , string name , int playerNo) {
		result = res;
		tradeInfo = info;

		// ラベル系の初期化
		TitleLabel.text = StringTable.GetStringTable(StringTable.Window.TRADE);
		StartButtonLabel.text 		= StringTable.GetStringTable(StringTable.UI.TRADE_START);
		CancelButtonLabel.text 		= StringTable.GetStringTable(StringTable.ID.EXIT_BACK_1);
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.ID.BACK);

		ItemTextLabel.text = StringTable.GetStringTable(StringTable.Window.TRADE_ITEM);
		SumTextLabel.text = StringTable.GetStringTable(StringTable.Window.TRADE_COMMISSION);
		TextLabel.text = string.Format(StringTable.GetStringTable(StringTable.Window.TRADE_START_DETAIL),name);

		AddressLabel.text = name;
		PlayerNoLabel.text = string.Format("{0}:{1}" , StringTable.GetStringTable(StringTable.Window.NOW_DISPLAY_NO) , playerNo);

		// The coroutine runs until its first weapon lookup before SetFocus is called, so later
		// bars and the total may still be filling in after the window appears; focus is unaffected
		// because it takes every bar regardless.
		StartCoroutine(InfoUpdate());
		SetFocus();

	}

	/// <summary>
	/// デスクリプションの更新.
	/// </summary>
	private IEnumerator InfoUpdate() {
		ItemElement element;
		MinimumItemInfo[] items = tradeInfo.itemS;

		// Bars are filled by position from the offered items. A bar beyond the item count, or one
		// whose slot has a nonpositive item number or amount, is cleared and grayed; for example,
		// 5 bars and 3 items leave bars 3 and 4 empty.
		for(int i = 0;i < this.selectItemBar.Length;++i) {
			if( i >= items.Length ||
				items[i].item_no <= 0 ||
				items[i].item_amount <= 0) {
					selectItemBar[i].SetBag(null, 0);
					selectItemBar[i].SetLabel(string.Empty,string.Empty);
					selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
					continue;
			}

			element = GlobalResources.GLOBAL_RESOURCES.itemData.find(items[i].item_no);

			// An item number missing from the item data is treated like an empty slot.
			if(element == null) {
				selectItemBar[i].SetBag(null, 0);
				selectItemBar[i].SetLabel(string.Empty,string.Empty);
				selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
				continue;
			}

			InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag() {
				itemUniqueNo	= items[i].item_uid,
				itemNo			= items[i].item_no,
				itemCount		= items[i].item_amount,
				locked			= false,
			};

			// A weapon waits for its unique info before its bar is filled, so every later bar
			// waits for that lookup too; the callback copies the weapon type into the captured
			// bag's uneven_reduce.
			if(element.isWeapon) {
				yield return CommonUtil.GetWeaponUniqueInfoInAuction(
					items[i].item_uid,
					0,
					(uid, res) => { 
						bag.uneven_reduce = res.weapon_type;
					}
				);
			}

			selectItemBar[i].SetBag(bag, bag.itemCount);
			// Only filled bars get the receiver, so cleared bars never call SelectExec; Index
			// tells SelectExec which bar was clicked.
			selectItemBar[i].SetEventReceiver(gameObject ,SELECT_METHOD_NAME);
			selectItemBar[i].Index = i;
		}

		// Runs only after every bar has been handled, and shows money minus commission followed by
		// the unit string; for example, money 500 and commission 50 display as the text for 450.
		SumLabel.text = CommonUtil.GetTextOfMoneyAmount(tradeInfo.money - tradeInfo.commission_amount ,true) + StringTable.GetStringTable(StringTable.UI.ONE_MILLION);
	}

	/// <summary>
	/// アイテム情報を表示.
	/// </summary>
	private void SelectExec(int index) {
		// A bar with no Bag has nothing to show.
		InventoryListResponsePacket.Bag? bag = selectItemBar[index].Bag;

		if(bag == null) {
			return;
		}

		// The window stays hidden while the detail window is open and is shown again when that
		// window closes.
		gameObject.SetActive(false);

		TradeItemDetailWindow.Create(res => {
			gameObject.SetActive(true);
		} , bag.Value);
	}

	/// <summary>
	/// 于 UiPanelControl.
	/// </summary>
	public override void OnChildClick( GameObject component ) {
		StartCoroutine( OnClickTask( component ) );
	}

	// ------------------------------------------------------------
	// protected method
	// ------------------------------------------------------------

	/// <summary>
	/// click時のコールバック
	/// </summary>
	protected virtual IEnumerator OnClickTask( GameObject component ) {
		// Buttons are told apart by their GameObject names OK, Exit and Back; any other name does
		// nothing.
		string name = component.name;

		// Start.
		if( name == "OK") {
			// Where account trading is blocked for the current language, accepting only shows an
			// unavailable notice and then shows this window again, with no result reported.
			if(GameConstants.CheckAccountTradeBlockLang(StringTable.languageType)) {
				gameObject.SetActive(false);
				OkWindowExec.Create(o_res => {
					gameObject.SetActive(true);
				} , StringTable.GetStringTable(StringTable.ID.CONFIRM) ,
				StringTable.GetStringTable(StringTable.ID.UNAVAILABLE));
			}
			else {
				YesNoExec.Create(res =>{
					// Answering no leaves the window open with no result reported; OK is sent
					// only on yes.
					if(res) {
						result(GameConstants.WindowResult.OK);
						Destroy(gameObject);
					}
				},StringTable.GetStringTable(StringTable.Window.TRADE_WINDOW), StringTable.GetStringTable(StringTable.Window.TRADE_START_RISK));
			}
		}
		// 取引拒否.
		else if(name == "Exit")
		{
			// 取引中止のやり取りをする.
			YesNoExec.Create(res => {
				if(res) {
					// A connect dialog covers the refuse request; once the server answers, a
					// notice is shown, and FAIL is reported only after that notice is dismissed.
					CommonUtilBase.CreateConnectDialog();

					CommonApi.TradeRefuseStart(s_res => {
						CommonUtilBase.DeleteConnectDialog();
						
						OkWindowExec.Create(o_res => {
							result(GameConstants.WindowResult.FAIL);
							Destroy(gameObject);
						} , StringTable.GetStringTable(StringTable.Window.TRADE_RIGECT) ,
						StringTable.GetStringTable(StringTable.Window.TRADE_RIGECT_DETAIL));
					} , tradeInfo.display_no);
				}
			},StringTable.GetStringTable(StringTable.Window.TRADE_WINDOW), StringTable.GetStringTable(StringTable.Window.TRADE_BACK_DETAIL));
		}
		// 戻る.
		else if(name == "Back")
		{
			// Backing out reports FAIL without contacting the server, unlike Exit.
			result(GameConstants.WindowResult.FAIL);
			Destroy(gameObject);
		}
		yield break;
	}

	/// <summary>
	/// 于 UiPanelControl.
	/// </summary>
	public override void OnBackKey() {
		// The back key acts only when no overlay panel exists; otherwise this window ignores it.
		if (!OverlayUiPanelControl.isExist) {
			result(GameConstants.WindowResult.FAIL);
			Destroy(gameObject);
		}
	}

	// ------------------------------------------------------------
	// private method
	// ------------------------------------------------------------

	/// <summary>
	/// フォーカスの設定.
	/// </summary>
	private void SetFocus() {
		// Focus loops vertically through the objects from GetFocusObjList, in that order.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.LOOPING_VERTICAL_SINGLE,
			gameObject
		);
	}

	/// <summary>
	/// フォーカスの対象になるリストを取得.
	/// </summary>
	public List<GameObject> GetFocusObjList() {
		// List order is focus order: every item bar, including cleared ones, then the start,
		// cancel and back buttons, each taken as the parent object of its label.
		List<GameObject> focusObjs = new List<GameObject>();

		TradeItemBar[] bars = selectItemBar;
		for(int i = 0;i < bars.Length;++i) {
			TradeItemBar bar = bars[i];
			focusObjs.Add(bar.gameObject);
		}
		focusObjs.Add(StartButtonLabel.transform.parent.gameObject);
		focusObjs.Add(CancelButtonLabel.transform.parent.gameObject);

		focusObjs.Add(BackButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
