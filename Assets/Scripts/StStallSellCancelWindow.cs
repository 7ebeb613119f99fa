/*
 * Shows a street-stall listing that the player is about to withdraw and sends the withdrawal to
 * the server. Init clears old state, fills the window from an AuctionDisplayInfo and starts a
 * description coroutine. That coroutine's callback sets isInitialized, and until it runs, Use,
 * Non-Use and the back key do nothing. Use hides the window and runs PushOK on StreetStallManager,
 * which withdraws every entry in the manager's SellCheckList and then reloads the sell list.
 * ItemReturn and AlreadySell each call the withdrawal API, build a result window from the
 * manager's text dictionary and wait until that window deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StStallSellCancelWindow : UiPanelControl
{
	const string BLUE_COLOR = "[4CCCFF]";																//!< 蛍光色コード
	UILabel m_AlartMessage;
	UILabel m_Message;																					//!< テキストラベル
	ItemElement m_ItemInfo;																				//!< 商品データ
	InventoryListResponsePacket.Bag m_Item;																//!< 説明に必要な情報
	string m_Description;																				//!< アイテム説明テキスト
	int m_CompareItemNo;																				//!< 装備中武器のno
	int m_Price;
	UILabel m_PriceLabelCom;
	UILabel m_PassInputLabel;
	bool m_isBackKey;																					//!< BACKされているかどうか
	DispItemBarBase m_DispBar;																			//!< アイテム共通パネル
	ItemDescription.ItemDescInfo m_ItemDescInfo;														//!< アイテムの説明
	float m_attDeltaTime;
	AuctionDisplayInfo m_AucInfo;
	ItemDescPanel m_ItemDescPanel;
	/// <summary>
	/// Only the DescSet callback sets this to true, and Clear sets it back to false; it gates both
	/// buttons and the back key, so nothing acts on a half-filled window.
	/// </summary>
	bool isInitialized = false;
	protected override void Awake()
	{
		base.Awake();
		m_AlartMessage = this.transform.Find("Alert_label").GetComponent<UILabel>();
		m_Message = transform.Find("caution_label").GetComponent<UILabel>();
		m_PriceLabelCom = transform.Find("Panel/payment_label").GetComponent<UILabel>();
		m_PassInputLabel = transform.Find("ItemSellPanel/Input_Contents_label").GetComponent<UILabel>();
		m_DispBar = transform.Find("item_bar").GetComponent<DispItemBarBase>();
		m_ItemDescPanel = gameObject.transform.Find("Item_Description_Panel").GetComponent<ItemDescPanel>();
		// m_ItemDescPanel has to be found before this call, because GetFocusObjList reads that
		// panel's focus objects.
		SetFocus();
		// The back key starts enabled; ButtonOnOff is the only other place that writes this flag.
		m_isBackKey = true;
	}

	/// <summary>
	/// テキスト表示
	/// </summary>
	void SetText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		transform.Find("no_label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_OUTPUT_YES];
		transform.Find("Non_Use_label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_OUTPUT_NO];
		transform.Find("no_PassWord/Password_label").GetComponent<UILabel>().text = inst.GetText(StreetStallManager.TEXT_KEY.SCA_PASS_NAME);
		transform.Find("Warning_label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_AUTOMATIC_RETURN];
		transform.Find("ItemSellPanel/Trading_Volume_label").GetComponent<UILabel>().text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_EXCHANGE_COUNT];

	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	void Start()
	{
		// Labels are filled from StreetStallManager's text dictionary here rather than in Awake,
		// so they are set once the window's first frame starts.
		SetText();
        CommonApiBase.AddDeleteUIObject(gameObject);
	}

	public void SetItemElement(ItemElement in_Element)
	{
		m_ItemInfo = in_Element;
	}

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    public override void OnChildClick(GameObject component)
	{
		switch (component.name)
		{
			case "Use_btn":
				if (isInitialized)
				{
					// The coroutine is owned by StreetStallManager because this window is
					// deactivated on the same line, and Unity stops coroutines whose owning
					// GameObject becomes inactive.
					StreetStallManager.inst.StartCoroutine(PushOK()); gameObject.SetActive(false);
				}
				break;
			case "Non_Use_btn": PushCancel(); break;
		}
	}

	public override void OnBackKey()
	{
		// m_isBackKey is cleared by ButtonOnOff, so the back key locks together with the button
		// colliders.
		if (m_isBackKey)
		{
			PushCancel();
		}
	}

	/// <summary>
	/// OKボタン押下時
	/// </summary>
	/// <returns></returns>
	IEnumerator PushOK()
	{
		// Walks the manager's SellCheckList, so every checked listing is withdrawn, not only the
		// one passed to Init.
		foreach (var auctionItem in StreetStallManager.inst.SellCheckList)
		{
			CommonUtil.CreateConnectDialog();
			// The bid-list response is discarded; the loop only waits for the call to finish.
			yield return CommonApi.AuctionBidListByDisplayNo((AuctionBidInfo? res) =>
			{
			}, auctionItem.display_no);
			CommonUtil.DeleteConnectDialog();

			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(auctionItem.item_no);
			// Builds TABLE_1804 plus the item's name and assigns it to the label's name property.
			// CONTINUATION items also get their bundle title and build_count with 本 appended.
			m_Message.name = StringTable.GetStringTable(StringTable.TableData.TABLE_1804) + item.jpName;
			if (item.itemKind == CommonItemKind.CONTINUATION)
			{
				m_Message.name += "   " + item.bundleTitle + "　" + auctionItem.build_count + "本";
			}
			CommonUtil.CreateConnectDialog();

			// Listings with a password are withdrawn with false as the last argument, and all
			// others with true. The result is ignored in both branches, so the loop continues even
			// when a withdrawal fails.
			if (auctionItem.has_password)
			{
				CommonUtil.DeleteConnectDialog();
				yield return CommonApi.AuctionWithdrawalStart((_result, _out) =>
				{
				}, auctionItem.display_no, false);
			}
			else
			{
				CommonUtil.DeleteConnectDialog();
				yield return CommonApi.AuctionWithdrawalStart((_result, _out) =>
				{
				}, auctionItem.display_no, true);
			}

		}

		//出品したリストを取得

		StreetStallManager.inst.ChangeSellCheckItem();
		// ChangeSellCheckItem runs first, then this waits until UpdateAuctionSellList has finished
		// refreshing the open panel.
		yield return StreetStallManager.inst.StartCoroutine(StreetStallManager.inst.UpdateAuctionSellList()); //開いているパネルを更新
	}

	/// <summary>
	/// First tries the withdrawal with false; API_OK shows the return window with
	/// current_item_count and ends. Any other result retries with true. Success on the retry shows
	/// the reduced-return window with first_item_count; failure shows an OK window with the
	/// not-returned message.
	/// </summary>
	IEnumerator ItemReturn(AuctionDisplayInfo in_Item)
	{
		StreetStallManager inst = StreetStallManager.inst;
		// Starts as API_ERROR, so a callback that never runs counts as a failure.
		ServerApiResult result = ServerApiResult.API_ERROR;
		CommonUtil.CreateConnectDialog();
		yield return CommonApi.AuctionWithdrawalStart((_result, _out) =>
		{
			result = _result;
		}, in_Item.display_no, false);
		CommonUtil.DeleteConnectDialog();

		if (result == ServerApiResult.API_OK)
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Item.item_no);
			GameObject canvas = CommonApiBase.CreateUi("Street_Stall_Sell_Return_Window", "UI/Window/Street_Stall_Sell_Return_Window.prefab");
			canvas.GetComponent<StStallReturnItemWindow>().SetText(
				inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_SELLING],		//タイトル
				inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_SOD_OUT],		//メッセージ
				m_DispBar.NameLabel.text,													//アイテム名
				in_Item.current_item_count,													//個数
				item.iconPath,																//アイコンのパス
				item,																		//Sprite
				0																			//0:返品完了　1:相場返品完了
				);
			canvas.GetComponent<StStallReturnItemWindow>().SetPremiumTicketText(in_Item.premium_flg);

			// WaitWhile checks every frame until the result window deactivates itself; only then
			// is it destroyed immediately.
			yield return new WaitWhile(() => canvas.activeSelf != false);        //画面が表示中なら待機させる
			Object.DestroyImmediate(canvas);

			// Tests m_ItemInfo, the item set by Init or SetItemElement, not the returned item;
			// kind 1 refreshes the shortcut for the returned item number.
			if (m_ItemInfo.itemKind == 1)
			{
				yield return StreetStallManager.inst.StartCoroutine(ShortCutManager.m_inst.ItemShortCutUpdate(item.itemNo));
			}

			//クエスト関連を更新
			yield return CommonUtil.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
			yield break;
		}

		// Reached only when the first attempt did not return API_OK.
		CommonUtil.CreateConnectDialog();
		yield return CommonApi.AuctionWithdrawalStart((_result, _out) =>
		{
			result = _result;
		}, in_Item.display_no, true);
		CommonUtil.DeleteConnectDialog();

		if (result == ServerApiResult.API_OK)
		{
			ItemElement returnedItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Item.item_no);
			GameObject nextCanvas = CommonApiBase.CreateUi("Street_Stall_Return_Reduceitem_Window", "UI/Window/Street_Stall_Return_Reduceitem_Window.prefab");
			nextCanvas.GetComponent<StStallReturnItemWindow>().SetText(
			inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_SELLING],		//タイトル
			inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_SOD_OUT] + StreetStallManager.BLUE_COLOR + inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_RETURN_COUNT] + StreetStallManager.COLOR_END,			//メッセージ
			m_DispBar.NameLabel.text,													//アイテム名
			in_Item.first_item_count,													//個数
			returnedItem.iconPath,														//アイコンのパス
			returnedItem,																//Sprite
			0																			//0:返品完了　1:相場返品完了
			);
			nextCanvas.GetComponent<StStallReturnItemWindow>().SetPremiumTicketText(in_Item.premium_flg);

			yield return new WaitWhile(() => nextCanvas.activeSelf != false);        //画面が表示中なら待機させる
			Object.DestroyImmediate(nextCanvas);
		}
		else
		{
			GameObject okCanvas = CommonApiBase.CreateUi("Street_Stall_Already_Delete_Window", "UI/Window/Street_Stall_Not_Delete_Window.prefab");
			// OKWindow is added to the created canvas at runtime rather than fetched with
			// GetComponent.
			OKWindow okWindow = okCanvas.AddComponent<OKWindow>();
			okWindow.SetText(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_END_RESEMBLE_COMPLETE],
				inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_NOT_RETURN]);

			yield return new WaitWhile(() => okCanvas.activeSelf != false);        //画面が表示中なら待機させる
			Object.DestroyImmediate(okCanvas);
		}
	}

	/// <summary>
	/// Withdraws with false, and only API_ERROR aborts, so other non-OK results still go on to the
	/// buyer lookup. The buyer number comes from the bid list and stays 0 when the response has no
	/// value. That number's profile supplies the character name shown in the completion window.
	/// </summary>
	IEnumerator AlreadySell(AuctionDisplayInfo in_AuctionItem)
	{
		StreetStallManager inst = StreetStallManager.inst;
		ServerApiResult result = ServerApiResult.API_ERROR;
		CommonUtil.CreateConnectDialog();
		yield return CommonApi.AuctionWithdrawalStart((_result, _out) =>
		{
			result = _result;
		}, in_AuctionItem.display_no, false);
		CommonUtil.DeleteConnectDialog();
		if (result == ServerApiResult.API_ERROR)
		{
			yield break;
		}

		//落札者を取得
		int playerNo = 0;
		CommonUtil.CreateConnectDialog();
		yield return CommonApi.AuctionBidListByDisplayNo((AuctionBidInfo? res) =>
		{
			if (res.HasValue)
			{
				playerNo = res.Value.buyer_no;
			}
		}, in_AuctionItem.display_no);
		GetCharacterProfileRespons.CharacterProfileInfo charaInfo = default(GetCharacterProfileRespons.CharacterProfileInfo);
		yield return CommonApi.GetCharacterProfileStart((profile) =>
		{
			charaInfo = profile;
		}, playerNo);
		CommonUtil.DeleteConnectDialog();

		ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_AuctionItem.item_no);
		// Writes this component's name, which is the window GameObject's name. Kind 2, and kind 3
		// except subkinds 4 and 42, append a non-zero build count: build_count 5 adds "   5本".
		name = item.jpName;
		if (item.itemKind == 2 || (item.itemKind == 3 && item.itemsubKind != 4 && item.itemsubKind != 42))
		{
			if (in_AuctionItem.build_count != 0)
			{
				name += string.Format("   {0}本", in_AuctionItem.build_count);
			}
		}

		int price = in_AuctionItem.unitprice;
		GameObject canvas = CommonApiBase.CreateUi("Street_Stall_Sell_document_Complete_window", "UI/Window/Street_Stall_Sell_document_Complete_window.prefab");
		canvas.GetComponent<StStallSellCompleteWindow>().SetText(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_CANCELLATION_COMPLETE],
																charaInfo.character_name,
																price,
																m_DispBar.NameLabel.text,
																in_AuctionItem.current_item_count,
																item.iconPath,
																item,
																0,
																in_AuctionItem.premium_buyer_flg
																);

		// Returns once the completion window has deactivated itself.
		yield return new WaitWhile(() => canvas.activeSelf != false);        //画面が表示中なら待機させる
	}
	/// <summary>
	/// Empties every label and data field and clears isInitialized, so the buttons stay inert until
	/// a later DescSet callback.
	/// </summary>
	void Clear()
	{

		isInitialized = false;

		m_Item = new InventoryListResponsePacket.Bag();

		m_Price = 0;

		m_Message.text = string.Empty;

		m_AlartMessage.text = string.Empty;

		m_PriceLabelCom.text = string.Empty;

		m_DispBar.ItemCountLabel.text = string.Empty;

		m_PassInputLabel.text = string.Empty;

		m_AlartMessage.text = string.Empty;

		m_AucInfo = new AuctionDisplayInfo();

		m_ItemDescPanel.DescText = string.Empty;

		// The bar gets the previous description info with a null element before m_ItemDescInfo is
		// replaced by a fresh instance.
		m_DispBar.SetItemDescInfo(m_ItemDescInfo, null);

		m_ItemDescInfo = new ItemDescription.ItemDescInfo();

		m_attDeltaTime = 0f;

	}

	/// <summary>
	/// Relies on the labels cached in Awake. The Bag copies item number, unique id,
	/// first_item_count and uneven_type, while the count label shows current_item_count.
	/// </summary>
	public void Init(AuctionDisplayInfo info)
	{
		Clear();

		m_AucInfo = info;


		StreetStallManager inst = StreetStallManager.inst;
		//装備中の武器
		m_CompareItemNo = StreetStallManager.inst.m_CompareItem;

		m_Item.itemNo = info.item_no;
		m_Item.itemUniqueNo = info.item_uid;
		m_Item.itemCount = info.first_item_count;
		m_Item.uneven_reduce = info.uneven_type;
		m_Price = info.unitprice;

		m_Message.text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_MESSAGE];

		m_AlartMessage.text = string.Empty;

		m_PriceLabelCom.text = CommonUtil.GetTextOfMoneyAmount(info.unitprice, true)
						+ inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SCA_DENOMINATION]; //単価
		// The password label stays empty when the listing has no password or its option text is
		// empty.
		if (!info.has_password || info.password_option == string.Empty)
		{
			m_PassInputLabel.text = string.Empty;
		}
		else
		{
			m_PassInputLabel.text = info.password_option;
		}
		m_DispBar.ItemCountLabel.text = info.current_item_count.ToString();
        //アイテム情報を取得
        ItemData item = GlobalResources.GLOBAL_RESOURCES.itemData;
        m_ItemInfo = item.find(m_Item.itemNo);

		//プレミアムアイテムが賭けられている
		if (info.premium_flg)
		{
			//プレミアムアイテムのIDを取得
			int? premiumItemNo = StreetStallManager.inst.PremiumTicketItemNo;

			// The premium alert is shown only when the manager knows the ticket's item number.
			// TABLE_1804 is used here as a format string with that item's name, prefixed by
			// COLOR_END.
			if (premiumItemNo.HasValue)
			{
				ItemElement premiumItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
				m_AlartMessage.text = StreetStallManager.COLOR_END + string.Format(StringTable.GetStringTable(StringTable.TableData.TABLE_1804), premiumItem.jpName);
			}
		}

        //アイテム説明テキスト取得
        DescSet();


	}

	/// <summary>
	/// The coroutine runs on this component, so if the window is deactivated before the callback
	/// runs, the coroutine stops and isInitialized stays false. The callback stores the
	/// description, shows its text, resets m_attDeltaTime, hands both the description and the item
	/// to the bar, and only then enables input.
	/// </summary>
	void DescSet()
	{
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
		StartCoroutine(
			ItemDescription.SetDescription(m_Item, m_CompareItemNo,
			(descInfo) =>
			{
				m_ItemDescInfo = descInfo;
				m_ItemDescPanel.DescText = descInfo.desc;
				m_attDeltaTime = 0;
				m_DispBar.SetItemDescInfo(descInfo, ele);
				isInitialized = true;
			},
			true
			)
		);
	}

	/// <summary>
	/// ボタンのOn/Off
	/// </summary>
	/// <param name="isFlag"></param>
	void ButtonOnOff(bool isFlag)
	{
		// Switches both button colliders and, below, the back key together, so no input path stays
		// open while the others are closed.
		transform.Find("ItemInfo/NewDescriptionPanel/useBtn").GetComponent<BoxCollider>().enabled = isFlag;
		transform.Find("ItemInfo/NewDescriptionPanel/nonUseBtn").GetComponent<BoxCollider>().enabled = isFlag;
		m_isBackKey = isFlag; //BackKeyもボタン無効にする
	}
	/// <summary>
	/// キャンセルボタン押下時
	/// </summary>
	void PushCancel()
	{
		// Acts only when initialized. Clear drops isInitialized, so a second cancel does nothing
		// until Init and DescSet run again.
		if (isInitialized)
		{
			Clear();
			// After the window is cleared, the manager's ChangeSellCheckItem takes over.
			StreetStallManager.inst.ChangeSellCheckItem();
		}
	}


	/// <summary>
	/// 操作可能ターゲットのみを操作可能にする
	/// </summary>
	void SetFocus()
	{
		// Limits input to the objects from GetFocusObjList in click-enabled mode, scoped to this
		// window.
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CLICK_ENABLE, this.gameObject);
	}
	List<GameObject> GetFocusObjList()
	{
		var ret = new List<GameObject>();
		// The description panel's focus objects come first, then the use and non-use buttons.
		ret.AddRange(m_ItemDescPanel.GetFocusObjList());
		ret.Add(transform.Find("ItemInfo/NewDescriptionPanel/useBtn").gameObject);
		ret.Add(transform.Find("ItemInfo/NewDescriptionPanel/nonUseBtn").gameObject);
		return ret;
	}
}
