/*
 * Runs a trade-send window where the player picks a recipient, fills item bars from their
 * inventory and enters a money sum, then submits the trade to the server. Create instantiates the
 * prefab and calls Init, which sets the label texts and wires every item bar to SelectExec; Start
 * then loads the player's money and premium ticket count. Tapping a bar may first ask for a
 * premium or normal listing, then opens a bag picker whose callbacks fill or compact the bars and
 * count the tickets used. The check button goes through a confirmation, CheckValuableItem and
 * finally TradeApplyExec, which uploads the trade and reports the outcome through the stored
 * result callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradeContentSelectWindow : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel ApplyButtonLabel;
	[SerializeField]
	private UILabel CancelButtonLabel;
	[SerializeField]
	private UILabel AddressTextLabel;
	[SerializeField]
	private UILabel ItemTextLabel;
	[SerializeField]
	private UILabel SumTextLabel;
	[SerializeField]
	private UILabel OwnManeyLabel;
	[SerializeField]
	private UILabel OwnManeyTextLabel;
	[SerializeField]
	private UILabel PremiumTextLabel;
	[SerializeField]
	private UILabel CommissionLabel;
	[SerializeField]
	private UILabel AddressInputLabel;
	[SerializeField]
	private InputCheck SumInput;
	[SerializeField]
	private UILabel m_SumTapMsgLabel;
	[SerializeField]
	private UILabel m_GLabel;
	[SerializeField]
	private TradeItemBar[] selectItemBar;

	/// <summary>
	/// Recipient character number set from the address dialog; it stays 0 until one is chosen, and
	/// the check button refuses to continue unless it is positive.
	/// </summary>
	int sendPlayerNo;

	/// <summary>
	/// Money amount parsed in SumInputSubmit and sent with the trade; a positive value counts as
	/// trade content even when no item bar is filled.
	/// </summary>
	int sumValue;

	int m_PremiumTicketCount;

	/// <summary>
	/// Running total of premium tickets committed through the bag picker's second callback;
	/// SelectExec offers the premium choice only while owned minus used is above zero.
	/// </summary>
	int m_UsePremiumTicketCount;

	ItemElement m_PremiumTicketEle;

	bool m_IgnorePremiumTrade;

	/// <summary>
	/// Bars call back by method name, so renaming SelectExec without changing this string stops bar
	/// taps from reaching it.
	/// </summary>
	readonly string SELECT_METHOD_NAME = "SelectExec";

	UIFocusableComponent m_FocusCom;

	System.Action<GameConstants.WindowResult> result;

	/// <summary>
	/// Instantiates the window prefab under the UI root and initialises it before returning, so the
	/// callback is stored before any button can fire.
	/// </summary>
	public static TradeContentSelectWindow Create(System.Action<GameConstants.WindowResult> res)
	{
		TradeContentSelectWindow window;

		window = CommonApiBase.CreateUi(
			GameConstants.UI_ROOT_PATH,
			GameConstants.TRADE_CONTENT_SELECT_WINDOW_ASSET)
			.GetComponent<TradeContentSelectWindow>();

		window.Init(res);

		return window;
	}

	void Init(System.Action<GameConstants.WindowResult> res)
	{
		result = res;

		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_0);
		ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_1);
		CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);
		AddressTextLabel.text = StringTable.GetStringTable(StringTable.TableData.VariousAddressSelectWindow_0);
		ItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ItemListWindow_0);
		SumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_2);
		PremiumTextLabel.enabled = false;
		CommissionLabel.enabled = false;
		AddressInputLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_4);
		SumInput.text = string.Empty;
		SumInput.defaultText = string.Empty;
		m_SumTapMsgLabel.text = StringTable.GetStringTable(StringTable.TableData.EXCHANGE_TYPE_SELECT_6);
		OwnManeyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_5) + "{0}";

		m_IgnorePremiumTrade = AvabelSetting.Instance.GetDataOnPlatform().IgnorePremiumTrade;

		// Each bar learns its own index, which it passes back to SelectExec; all bars start empty
		// and non-premium.
		for (int i = 0; i < selectItemBar.Length; i++)
		{
			selectItemBar[i].Index = i;
			selectItemBar[i].SetEventReceiver(gameObject, SELECT_METHOD_NAME);
			selectItemBar[i].SetBag(null, 0);
			selectItemBar[i].IsPremium = false;
		}
		m_GLabel.enabled = false;
		SetFocus();
	}

	/// <summary>
	/// Shows the connect dialog while two requests run in sequence. The money label reads the
	/// player status rather than the response packet, so it shows the status as it stands when the
	/// response callback runs.
	/// </summary>
	IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();

		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((res) =>
		{
			OwnManeyLabel.text = CommonUtil.GetTextOfMoneyAmount(PlayerController.inst.playerStatus.money, false);
		}, new ChrStatRequestPacket());

		yield return StreetStallManager.inst.LoadPremiumTicketCount();

		m_PremiumTicketCount = StreetStallManager.inst.PremiumTicketCount;
		// The ticket item is looked up only when a ticket item number exists; otherwise
		// m_PremiumTicketEle stays null and the premium label is never shown.
		if (StreetStallManager.inst.PremiumTicketItemNo != null)
		{
			m_PremiumTicketEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(StreetStallManager.inst.PremiumTicketItemNo.Value);
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Reads the tapped bar's bag before hiding the window, then collects the bags held by every
	/// other bar and passes them to the bag picker.
	/// </summary>
	void SelectExec(int index)
	{
		List<InventoryListResponsePacket.Bag> list;
		InventoryListResponsePacket.Bag? bag;
		int i;

		bool isPremium;

		var bar = this.selectItemBar[index];
		bag = bar.Bag;

		this.gameObject.SetActive(false);
		isPremium = false;

		list = new List<InventoryListResponsePacket.Bag>();
		for (i = 0; i < selectItemBar.Length; i++)
		{
			if (i == index)
				continue;

			if (selectItemBar[i].Bag != null)
			{
				list.Add(selectItemBar[i].Bag.Value);
			}
		}

		// The listing-type window appears only when premium trade is allowed and unused tickets
		// remain; Back restores this window without opening the picker, and without the prompt the
		// item is always listed as non-premium.
		if (!m_IgnorePremiumTrade && m_PremiumTicketCount - m_UsePremiumTicketCount > 0)
		{
			TradeExhibitTypeSelectWindow.Create((eve) =>
			{
				if (eve == TradeExhibitTypeSelectWindow.ClickEvent.Back)
				{
					this.gameObject.SetActive(true);
					return;
				}

				isPremium = eve == TradeExhibitTypeSelectWindow.ClickEvent.Premium;

				ItemSelectWindowCreateTask(index, bar, bag, list.ToArray(), isPremium);

			}, m_UsePremiumTicketCount);
		}
		else
		{
			ItemSelectWindowCreateTask(index, bar, bag, list.ToArray(), isPremium);
		}
	}

	void ItemSelectWindowCreateTask(int index, TradeItemBar tgtBar, InventoryListResponsePacket.Bag? s_Item, InventoryListResponsePacket.Bag[] s_Items, bool isPremium)
	{
		// First callback places or removes an item, second callback adjusts the ticket tally; this
		// window is reactivated whichever result comes back.
		AttachItemSelectBagWindow.Create((res, selectItem, count) =>
		{
			bool foundEmptyBar;
			int i, j;

			this.gameObject.SetActive(true);

			if (res == GameConstants.WindowResult.Yes)
			{
				if (selectItem != null)
				{
					// Keeps bars packed from the front: a picked item goes to the first empty bar
					// before the tapped one, if any. Example: tapping bar 2 while bar 0 is empty
					// fills bar 0, because the loop breaks with i equal to 0.
					foundEmptyBar = false;
					for (i = 0; i < index; i++)
					{
						if (selectItemBar[i].Bag == null)
						{
							foundEmptyBar = true;
							break;
						}
					}

					if (foundEmptyBar)
						selectItemBar[i].SetBag(selectItem, count);
					else
						tgtBar.SetBag(selectItem, count);
				}
				else
				{
					// A null pick clears the tapped bar by shifting later bars left one place and
					// emptying the last. Example: bars A, B, C with index 0 become B, C, empty.
					for (j = index + 1; j < selectItemBar.Length; j++)
					{
						selectItemBar[j - 1].SetBag(selectItemBar[j].Bag, selectItemBar[j].SelectItemCount);
					}

					selectItemBar[selectItemBar.Length - 1].SetBag(selectItem, count);
				}
			}

		}, (count) =>
		{
			// The count is added as given, and the label shows the ticket name and total only when
			// the total is positive and the ticket item is known.
			m_UsePremiumTicketCount += count;

			if (m_UsePremiumTicketCount > 0 && m_PremiumTicketEle != null)
			{
				PremiumTextLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_3), m_PremiumTicketEle.jpName, m_UsePremiumTicketCount);
				PremiumTextLabel.enabled = true;
			}
			else
			{
				PremiumTextLabel.enabled = false;
			}
		},
		s_Item, s_Items, isPremium);
	}

	/// <summary>
	/// Builds two parallel arrays, one entry per bar with a bag and a positive count: the item
	/// info, and the unique number of the ticket paying for it, or 0 for a normal listing.
	/// </summary>
	IEnumerator TradeApplyExec()
	{
		List<long> itemUnitNumbers;
		InventoryListResponsePacket.Bag? swingItem1;
		InventoryListResponsePacket.Bag? swingItem2;
		int nTicketCount1;
		int nTicketCount2;

		var pay_itemS = new List<MinimumItemInfo>();

		itemUnitNumbers = new List<long>();

		swingItem1 = StreetStallManager.inst.PremiumTicket_Bag;
		swingItem2 = StreetStallManager.inst.PremiumTicket_Garage;

		if (swingItem1.HasValue)
			nTicketCount1 = swingItem1.Value.itemCount;
		else
			nTicketCount1 = 0;

		if (swingItem2.HasValue)
			nTicketCount2 = swingItem2.Value.itemCount;
		else
			nTicketCount2 = 0;

		for (int i=0; i<selectItemBar.Length; i++)
		{
			if (selectItemBar[i].SelectItemCount > 0)
			{
				if (selectItemBar[i].Bag != null)
				{
					MinimumItemInfo pay_item = new MinimumItemInfo();

					pay_item.item_uid = selectItemBar[i].Bag.Value.itemUniqueNo;
					pay_item.item_no = selectItemBar[i].Bag.Value.itemNo;
					pay_item.item_amount = selectItemBar[i].SelectItemCount;

					pay_itemS.Add(pay_item);
					// Premium bars take tickets from the bag stack first, then the garage stack,
					// then fall back to 0. Example: one bag ticket, two garage tickets and three
					// premium bars give bag, garage, garage.
					if (selectItemBar[i].IsPremium == false)
					{
						itemUnitNumbers.Add(0);
					}
					else if (nTicketCount1 > 0)
					{
						itemUnitNumbers.Add(swingItem1.Value.itemUniqueNo);
						--nTicketCount1;
					}
					else if (nTicketCount2 > 0)
					{
						itemUnitNumbers.Add(swingItem2.Value.itemUniqueNo);
						--nTicketCount2;
					}
					else
					{
						itemUnitNumbers.Add(0);
					}
				}
			}
		}

		yield return CommonApi.TradeFirstUploadStart(res =>
		{

			// The window is hidden for each result; the branches below report through the result
			// callback and destroy the window once the message is dismissed.
			this.gameObject.SetActive(false);

			if (res == ServerApiResult.Error)
			{
				OkWindowExec.Create((bool ok) =>
				{
					result(GameConstants.WindowResult.Ok);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_COMMON), StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_6));
			}
			else if (res == ServerApiResult.SentItem)
			{
				OkWindowExec.Create((bool ok) =>
				{
					int i;
					CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
					// After a successful send, each item's sent amount is subtracted from quest
					// item tracking and the labels are refreshed.
					for (i = 0; i < pay_itemS.Count; ++i)
					{
						QuestInfoPanelManager.Instance.SetTargetItemInfo(pay_itemS[i].item_no, -pay_itemS[i].item_amount);
						QuestInfoPanelManager.Instance.UpdateLabelText();
					}

					result(GameConstants.WindowResult.Ok);

					Destroy(this.gameObject);

				}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_CONFIRM_WINDOW_COMMON), string.Format(StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_ACCEPTED), AddressInputLabel.text));
			}
			else if (res == ServerApiResult.ReceiverNoExist)
			{
				OkWindowExec.Create((bool ok) =>
				{
					result(GameConstants.WindowResult.Ok);
					Destroy(this.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_COMMON), StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_SENT_ERROR));
			}

		}, sendPlayerNo, false, sumValue, pay_itemS.ToArray(), itemUnitNumbers.ToArray());
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(GameObject component) {
		string name = component.name;

		if (name != null)
		{
			if (name == "checkButton")
			{
				// Checking bar 0 is enough to detect any item because the bars are kept packed
				// from the front.
				if (sendPlayerNo > 0)
				{
					if (selectItemBar[0].Bag != null || sumValue > 0)
					{
						YesNoExec.Create((res) =>
						{
							if (res)
							{
								StartCoroutine(CheckValuableItem());
							}
						}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_CONFIRM_WINDOW_COMMON), StringTable.GetStringTable(StringTable.TableData.EXCHANGE_CONFIRM_WINDOW_MESSAGE));
					}
					else
					{
						OkWindowExec.Create((bool ok) =>
						{}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_COMMON), StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_NO_CONTENT));
					}
				}
				else
				{
					OkWindowExec.Create((bool ok) =>
					{}, StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_COMMON), StringTable.GetStringTable(StringTable.TableData.EXCHANGE_ERROR_WINDOW_NO_ADDRESS));
				}
			}
			else if (name == "button_ana")
			{
				ClickCancelButton();
			}
			else if (name == "address")
			{
				// The whole window is hidden while the address picker is open and restored
				// whatever the picker returns; the recipient changes only on a positive result
				// with info.
				CommonUtilBase.SetActiveRecursively(gameObject, false);
				MailAddressSelectWindow.Create((res, info) =>
				{
					if (res)
					{
						if (info != null)
						{
							AddressInputLabel.text = info.Value.inCharaName;
							sendPlayerNo = info.Value.inCharaNo;
						}
					}

					CommonUtilBase.SetActiveRecursively(gameObject, true);
				}, sendPlayerNo, true);
			}
			else if (name == "sumButton")
			{
				m_SumTapMsgLabel.enabled = false;
			}
		}

		yield break;
	}

	/// <summary>
	/// Collects unique numbers and amounts in matching order, converts them to full item infos and
	/// runs the valuable-item finder over them. Any hit requires the player's confirmation before
	/// TradeApplyExec starts; with no hits it starts at once.
	/// </summary>
	IEnumerator CheckValuableItem()
	{
		var itemUnitNumbers = new List<long>();
		List<int> item_amounts = new List<int>();
		var tgtBars = selectItemBar;

		for(int i = 0; i < tgtBars.Length; i++)
		{
			var bar = tgtBars[i];
			var bag = bar.Bag;
			if (bag != null)
			{
				if (bar.SelectItemCount > 0)
				{
					itemUnitNumbers.Add(bag.Value.itemUniqueNo);
					item_amounts.Add(bar.SelectItemCount);
				}
			}
		}

		CommonUtil.CreateConnectDialog();

		// Starts empty, so if the callback never fills it the trade proceeds without the
		// valuable-item warning.
		FullItemInfo[] items = new FullItemInfo[0];

		yield return CommonUtil.ConvertUniqueIdsToFullItemInfos(
			itemUnitNumbers.ToArray(),
			InventoryType.More_special,
			result =>
			{
				// Amounts are copied back by position, so the conversion result must keep the
				// order and length of the unique numbers passed in.
				for (int i = result.Length - 1; i >= 0; i--)
				{
					result[i].item_amount = item_amounts[i];
				}

				var sub_director = new ItemFinderDirector();
				var builder = new ValuableItemFinderBuilder();
				var finder = sub_director.Create(builder);
				items = finder.FindItems(result);
			});

		CommonUtil.DeleteConnectDialog();

		if (items.Length > 0)
		{
			CommonUtil.CreateValuableItemConfirmationWindow(
				(result) =>
				{
					if (result == ValuableItemConfirmationResult.yes)
					{
						StartCoroutine(TradeApplyExec());
					}
				},
				StringTable.GetStringTable(StringTable.TableData.EXCHANGE_WARNING_WINDOW_TITLE),
				StringTable.GetStringTable(StringTable.TableData.EXCHANGE_WARNING_WINDOW_MESSAGE_2),
				string.Empty,
				StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_1),
				items,
				this.gameObject);
		}
		else
		{
			StartCoroutine(TradeApplyExec());
		}
	}

	void ClickCancelButton()
	{
		result(GameConstants.WindowResult.No);
		Destroy(this.gameObject);
	}

	public override void OnChildSubmit(GameObject component)
	{
		string name = component.name;

		if (name != null && name == "DefoInput_suuryou_pu")
		{
			SumInputSubmit(component);
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel is open, so the dialog on top handles
		// it instead.
		if (OverlayUiPanelControl.isExist == true)
		{
			return;
		}

		result(GameConstants.WindowResult.No);
		Destroy(this.gameObject);
	}

	void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
				GetFocusObjList().ToArray(),
				UIFocusableComponent.OperationMode.KeyboardAndGamePad,
				this.gameObject);
	}

	public List<GameObject> GetFocusObjList()
	{
		// The order of this list is the order in which keyboard and gamepad focus steps through
		// the controls.
		List<GameObject> objList = new List<GameObject>();

		//各入力欄
		objList.Add(SumInput.gameObject);
		objList.Add(ApplyButtonLabel.transform.parent.gameObject);
		objList.Add(AddressInputLabel.transform.parent.gameObject);

		//出品設定
		TradeItemBar[] itemBar = selectItemBar;
		for (int i = 0; i < itemBar.Length; i++)
		{
			TradeItemBar item = itemBar[i];
			objList.Add(item.gameObject);
		}

		//取り消し
		objList.Add(CancelButtonLabel.transform.parent.gameObject);

		return objList;
	}

	void SumInputSubmit(GameObject conpnent)
	{
		int money;
		int opCost;
		// Empty input restores the tap hint and hides the commission and currency labels while
		// leaving sumValue unchanged.
		if(SumInput.text.ToCharArray().Length == 0)
		{
			SumInput.text = string.Empty;
			m_SumTapMsgLabel.enabled = true;
			CommissionLabel.enabled = false;
			m_GLabel.enabled = false;
			return;
		}

		money = PlayerController.inst.playerStatus.money;
		// Parses the text with -1 and the player's money as the bounds; any negative result is
		// treated as invalid input and clears the field.
		sumValue = CommonUtilBase.StringToInt(-1, money, SumInput.text);
		SumInput.text = CommonUtil.GetTextOfMoneyAmount(sumValue, false);

		if (sumValue < 0)
		{
			SumInput.text = string.Empty;
			m_SumTapMsgLabel.enabled = true;
			CommissionLabel.enabled = false;
			m_GLabel.enabled = false;
			return;
		}

		SumInput.text = CommonUtil.GetTextOfMoneyAmount(sumValue, false);

		// Commission is the sum times the rate for that sum, truncated to int, then reduced by the
		// guild style effect when it applies. Example: 10000 at 0.05 gives 500; an effect of 0.2
		// gives 500 - 100 = 400.
		opCost = (int)(sumValue * TradeMenuWindow.GetCommissionPer(sumValue));

		if (TradeMenuWindow.IsUsingGuildStyleMerchant != null)
		{
			if (TradeMenuWindow.IsUsingGuildStyleMerchant.Value)
			{
				if(TradeMenuWindow.UseGuildStyleEffect2 != null)
				{
					opCost = opCost - (int)(opCost * TradeMenuWindow.UseGuildStyleEffect2.Value);
				}
			}
		}

		// A commission of zero or less hides the commission label, while the currency label is
		// still shown for any accepted sum.
		if (opCost <= 0)
		{
			CommissionLabel.enabled = false;
		}
		else
		{
			CommissionLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TradeContentSelectWindow_6), CommonUtil.GetTextOfMoneyAmount(opCost, false));
			CommissionLabel.enabled = true;
		}

		m_GLabel.enabled = true;
	}
}
