/*
 * The street stall menu window, with buttons to sell, buy, trade, close and open a help book.
 * Awake clears the busy flag, looks up the help-book entry and sets up focus navigation. Start
 * fills the labels from the manager's text dictionary, waits for a money refresh and then
 * registers the object for deletion. OnChildClick picks the action by matching the clicked
 * object's name against each button, and ignores clicks while m_isProcessing is set. Selling first
 * returns the player's expired listings that still hold stock, one dialog at a time, and then
 * opens the manager's sell screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class StStallSelectWindow : UiPanelControl
{
	//==========================================================
	// Field
	//==========================================================

	//	ボタン系
	//	出品系
	[SerializeField]
	private GameObject			m_SellButton;
	[SerializeField]
	private GameObject			m_BuyButton;
	[SerializeField]
	private GameObject			m_TradeButton;
	[SerializeField]
	private GameObject			m_CloseButton;
	[SerializeField]
	private GameObject			m_helpBookButton;

	
	//	名前表示用のラベル類
	[SerializeField]
	private UILabel				m_TitleLabel;
	[SerializeField]
	private UILabel				m_BuyLabel;
	[SerializeField]
	private UILabel				m_SellLabel;
	[SerializeField]
	private UILabel				m_TradeLabel;
	[SerializeField]
	private UILabel				m_CloseLabel;

	/// <summary>ヘルプブック設定項目</summary>
	private HelpBookElement m_helpBookElement = null;

	/// <summary>
	/// True while a sell or buy action runs, and OnChildClick ignores every click while it is set.
	/// ClickBuy sets and clears it within one synchronous call, so in practice it only blocks input
	/// across the ClickSell coroutine.
	/// </summary>
	bool m_isProcessing;

	//==========================================================
	// Method
	//==========================================================
	protected override void Awake()
	{
		base.Awake();
		m_isProcessing = false;
		SetHelpBookElement();
		SetFocus();
	}

	//--------------------------------------------------
	//	テキスト類の表示設定メソッド
	//--------------------------------------------------
	private void SetText()
	{
		StreetStallManager street = StreetStallManager.inst;

		//	タイトルの設定
		m_TitleLabel.text = street.m_TextDict[0];
		//	買うボタン内のテキストの設定
		m_BuyLabel.text   = street.m_TextDict[2];
		//	売るボタン内のテキストの設定
		m_SellLabel.text  = street.m_TextDict[1];
		//	交換に出すボタン内のテキストの設定
		m_TradeLabel.text = StringTable.GetStringTable(StringTable.TableData.T_3020);
		//	閉じるボタンの設定
		m_CloseLabel.text = street.m_TextDict[134];
		
	}
	
	 /// <summary>
	 /// ヘルプブック設定項目の取得
	 /// </summary>
	private void SetHelpBookElement()
	{
		//入手方法開放設定データ
		var contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.X9001_E167_StSel);

		// The help-book id is looked up only when the entry exists and is enabled. If that lookup
		// returns null, the button stays visible, but ClickHelpBook then does nothing. Otherwise
		// the button is hidden, since m_helpBookElement is still null when this runs from Awake.
		if (contentInviteElement != null && contentInviteElement.Value.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
		}
		else if (m_helpBookElement == null)
		{
			//無効だったらそもそも表示しない
			m_helpBookButton.SetActive(false);
		}
	}

	private	IEnumerator	Start()
	{
		// Labels are set before the wait so they show at once, and the object is registered with
		// AddDeleteUIObject only after the money update finishes.
		SetText();
		// 待機する
		yield return StreetStallManager.inst.UpdateHaveMoney();
		CommonApiBase.AddDeleteUIObject(gameObject);
	}

	/// <summary>
	/// Runs on every re-show, such as after a child window's callback reactivates this object. On
	/// the first show it runs before Start, so two money refreshes run at once.
	/// </summary>
	private void OnEnable()
	{
		//	非同期で情報更新を行っていく
		StartCoroutine( StreetStallManager.inst.UpdateHaveMoney() );
	}
	
	//--------------------------------------------------
	//	OnChildClick(クリック時の処理)
	//	component: 押したオブジェクト
	//--------------------------------------------------
	public override void OnChildClick( GameObject component )
	{
		//	押したボタンによって処理を分岐させる
		string obj_name = null;

		if (!m_isProcessing)
		{
			

			 // Buttons are matched by object name, so each button needs a distinct name; when
			 // names clash, the first branch in this order wins.
			 obj_name = component.name;
			if(obj_name == m_CloseButton.name)
            {
				ClickClose();
			}
			else if(obj_name == m_helpBookButton.name)
            {
				ClickHelpBook();
			}
			else if(obj_name == m_SellButton.name)
			{
				StartCoroutine( ClickSell() );
			}
			else if(obj_name == m_BuyButton.name)
			{
				// For languages where account trading is blocked, buying is replaced by an OK
				// dialog, and its callback re-shows this window.
				if (GameConstants.CheckAccountTradeBlockLang
					(StringTable.languageType))
				{
					gameObject.SetActive(false);
					OkWindowExec.Create(
						(bool res) => this.gameObject.SetActive(true),
						StringTable.GetStringTable
						(StringTable.TableData.T_5),
						StringTable.GetStringTable
						(StringTable.TableData.T_7));
				}

				else
				{
					ClickBuy();
				}
			}

			else if(obj_name == m_TradeButton.name)
			{
				// Trading does not touch m_isProcessing: the window is hidden until the trade
				// menu's callback re-activates it.
				gameObject.SetActive(false);
				TradeMenuWindow.Create
					((bool res) => gameObject.SetActive(true));
			}
		}
	}

	//--------------------------------------------------
	//	閉じるボタンで閉じる
	//--------------------------------------------------
	public override void OnBackKey()
	{
		ClickClose();
	}

	
	//--------------------------------------------------
	//	処理メソッド
	//--------------------------------------------------
	
	//	クリックした時の処理設定メソッド
	//--------------------------------------------------
	//	買うボタンを押した場合
	//--------------------------------------------------
	private void ClickBuy()
	{
		//	クリック時の処理
		m_isProcessing = true;
		StreetStallManager.inst.ChangeBuySearchSelect();
		m_isProcessing = false;

	}
	
	//--------------------------------------------------
	//	売るボタンを押した場合
	//--------------------------------------------------
	private IEnumerator ClickSell()
	{
		//	クリック時の処理
		m_isProcessing = true;

		List<AuctionDisplayInfo>	myItemAry = null;
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.AuctionDisplayListByOwnStart( (displayInfos) 
		=>
		{
			// The callback copies the returned array into a list, which the loop below walks by
			// index.
			myItemAry = new List<AuctionDisplayInfo>();
			for( int i = 0; i < displayInfos.Length; i++ )
			{
				myItemAry.Add(displayInfos[i]);
			}
		});		
		CommonUtilBase.DeleteConnectDialog();

		//	在庫が残ったまま期限が切れた出品を返却する
		int returnItemCount = 0;
		// A listing is returned only when it still has stock (current_item_count != 0) and no time
		// left (rest_hour <= 0). For listings {3 left, 0 h}, {0 left, 0 h} and {2 left, 5 h}, only
		// the first is returned. Each return waits for its dialog to close before the next one
		// starts.
		while( returnItemCount < myItemAry.Count )
		{
			AuctionDisplayInfo curItem = myItemAry[returnItemCount];
			if(curItem.current_item_count != 0)
			{
				AuctionDisplayInfo in_Item = myItemAry[returnItemCount];
				if(in_Item.rest_hour <= 0)
				{
					yield return ItemReturn(myItemAry[returnItemCount]);
				}
			}
			returnItemCount++;

		}

		// This runs only after every return has finished, so m_isProcessing blocks clicks through
		// the whole sequence.
		StreetStallManager.inst.ChangeSellCheckItem();
		m_isProcessing = false;

	}

	private void ClickHelpBook()
	{
		//ヘルプブックの設定項目が無効だったら何もしない
		if (m_helpBookElement == null)
		{
			return;
		}

		// The window is hidden while help is open, and the help window's close callback shows it
		// again.
		this.gameObject.SetActive(false);
		HelpContentExec.Create( (bool res) => this.gameObject.SetActive(true), m_helpBookElement);
	}

	// アイテム返却
	private	IEnumerator	ItemReturn( AuctionDisplayInfo in_Item )
	{
		// Withdraws one listing and reports the outcome. SUCCESS shows the return dialog. A result
		// that is neither SUCCESS nor ERROR retries with the flag set to true: if the retry
		// succeeds, another dialog shows an extra line of text; if it fails, an OK window shows
		// the failure. ERROR shows nothing.
		StreetStallManager	street = StreetStallManager.inst;
	
		//	アイテムデータの取得
		ItemElement t_ItemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Item.item_no);
		//	表示する名前
		string displayName = string.Empty;
		//	通信結果
		ServerApiResult result = ServerApiResult.ERROR;

		//	返却の通信
		yield return CommonApi.AuctionWithdrawalStart((apiResult, unitPrice) => result = apiResult, in_Item.display_no, false);

		if( result == ServerApiResult.SUCCESS )
		{
			//	ウィンドウの生成
			GameObject rw_return_obj = CommonApiBase.CreateUi("X9001", "UI_E167_StuffReturn");

			//	名前の設定
			displayName = t_ItemData.jpName;
			// Kind 2 items, and kind 3 items other than subkind 4, get their build count appended
			// when it is non-zero. For example, name "Sword" with build_count 12 becomes
			// "SwordNo.12".
			if( (t_ItemData.itemKind == 2 || (t_ItemData.itemKind == 3 && t_ItemData.itemsubKind != 4)) && in_Item.build_count != 0 )
			{
				displayName = displayName + "No." + in_Item.build_count;
			}

			StStallReturnItemWindow stRI_return = rw_return_obj.GetComponent<StStallReturnItemWindow>();
			stRI_return.SetText(street.m_TextDict[3], street.m_TextDict[4], displayName, in_Item.first_item_count, t_ItemData.iconPath, t_ItemData, 0);
			//	プレミアムかどうか
			stRI_return.SetPremiumTicketText(in_Item.premium_flg);

			//	閉じられるまで待機
			while( rw_return_obj.activeSelf )
			{
				// Polls once per frame until the dialog deactivates itself; only then is it
				// destroyed and the coroutine continues.
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(rw_return_obj);

			//	どうぐの場合はショートカットを更新する
			if( t_ItemData.itemKind == 1 )
			{
				// For kind 1 items, the shortcut for that item number is refreshed after the
				// return.
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(t_ItemData.itemNo);
			}
		}
		else if( result != ServerApiResult.ERROR )
		{
			//	返却の再通信
			yield return CommonApi.AuctionWithdrawalStart((apiResult, unitPrice) => result = apiResult, in_Item.display_no, true);

			// The retry's callback overwrites result, so this checks the second attempt only.
			if( result == ServerApiResult.SUCCESS )
			{
				//	名前の設定
				displayName = t_ItemData.jpName;
				if( (t_ItemData.itemKind == 2 || (t_ItemData.itemKind == 3 && t_ItemData.itemsubKind != 4)) && in_Item.build_count != 0 )
				{
					displayName = displayName + "No." + in_Item.build_count;
				}

				//	ウィンドウの生成
				GameObject rw_return_obj = CommonApiBase.CreateUi
					("X9001", "UI_E161_RW_Return");
				StStallReturnItemWindow stRI_return =
					rw_return_obj.GetComponent<StStallReturnItemWindow>();

				// This dialog uses a different prefab from the first-attempt case, and its message
				// adds a line from text key 5.
				stRI_return.SetText(
					street.m_TextDict[3],
					street.m_TextDict[4] + "\n" + street.m_TextDict[5],
					displayName,
					in_Item.first_item_count,
					t_ItemData.iconPath,
					t_ItemData, 0);
				//	プレミアムかどうか
				stRI_return.SetPremiumTicketText(in_Item.premium_flg);

				//	閉じられるまで待機
				while( rw_return_obj.activeSelf )
				{
					yield return null;
				}
				UnityEngine.Object.DestroyImmediate(rw_return_obj);
			}
			else
			{
				//	返却できなかった旨を表示する
				GameObject ok_obj = CommonApiBase.CreateUi("X9001", "UI_OKWindow");
				// The OKWindow component is added at runtime to the created object rather than
				// read from it.
				OKWindow okWindow = ok_obj.AddComponent<OKWindow>();
				okWindow.SetText(street.m_TextDict[3], street.m_TextDict[6]);

				//	閉じられるまで待機
				while( ok_obj.activeSelf )
				{
					yield return null;
				}
				// The failure message also blocks the caller until it is closed, so later returns
				// in ClickSell wait for it.
				UnityEngine.Object.DestroyImmediate(ok_obj);
			}
		}
	}

	//--------------------------------------------------
	//	閉じるボタンの処理
	private void ClickClose()
	{
		//	終了処理を行う
		StreetStallManager.inst.AllClose();
	}
	//--------------------------------------------------

	
	
	//--------------------------------------------------
	//	ボタン等のフォーカス設定の関数
	//--------------------------------------------------
	private void SetFocus()
	{
		// Only the four buttons in GetFocusObjList take part in neighbour navigation; the
		// help-book button is not among them.
		UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.NEIGHTBOR, gameObject);
	}

	private List<UnityEngine.GameObject> GetFocusObjList()
	{
		List<UnityEngine.GameObject> objList = new List<UnityEngine.GameObject>();
		objList.Add(m_SellButton);
		objList.Add(m_BuyButton);
		objList.Add(m_TradeButton);
		objList.Add(m_CloseButton);
		return objList;
	}
}
