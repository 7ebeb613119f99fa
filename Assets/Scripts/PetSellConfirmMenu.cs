/*
 * Shows a confirmation window that lists the pets chosen for sale and their total price. On OK it
 * sends the sale to the server; on Cancel it reports Cancel to the caller. Create builds the panel
 * from a resource path and calls Init. Init stores the list, makes one bar per pet, prints the
 * price and sets focus over the bars and both buttons. OK runs a coroutine that sends the pets'
 * uids while a connecting dialog is up, then picks a result message and calls back once that
 * message window is closed. A flag drops repeat clicks within one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetSellConfirmMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_ListNameLabel;

	[SerializeField]
	private UILabel m_SellPriceNameLabel;

	[SerializeField]
	private UILabel m_SellPriceValLabel;

	[SerializeField]
	private UILabel m_MsgLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_SellListPanel;

	private List<PetData> m_SellPetList;

	private Action<GameConstants.WindowResult> m_CallBack;

	private List<PetSimpleBar> m_BarList;

	/// <summary>
	/// Set by the first handled click and cleared in LateUpdate, so only one click per frame is
	/// acted on.
	/// </summary>
	private bool m_isAlreadyClick;

	protected override void Awake()
	{
		base.Awake();
		SetText();
		m_BarList = new List<PetSimpleBar>();
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.BUY_WND_TITLE);
		m_ListNameLabel.text = StringTable.GetStringTable(StringTable.TableData.BUY_WND_LIST_NAME);
		m_SellPriceNameLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_WND_TOTAL_PRICE);
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.BUY_WND_MSG);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUY_WND_OK_LABEL);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
	}

	public static PetSellConfirmMenu Create(Action<GameConstants.WindowResult> callBack, List<PetData> sellList)
	{
		PetSellConfirmMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.PET_SELL_IREM).GetComponent<PetSellConfirmMenu>();
		menu.Init(callBack, sellList);
		return menu;
	}

	public void Init(Action<GameConstants.WindowResult> callBack, List<PetData> list)
	{
		m_SellPetList = list;
		// The total shown comes from PetChooseMenu.CalcSellPrice run over the whole list.
		int sellPrice = PetChooseMenu.CalcSellPrice(list);
		CreateBar();
		m_CallBack = callBack;
		m_SellPriceValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PRICE_LABEL), sellPrice);
		// Focus is built from m_BarList, so it runs after CreateBar. With no bars it holds only
		// the two buttons, since Awake starts the list empty.
		SetFocus();
	}

	private void CreateBar()
	{
		m_SellListPanel.CreateAndSetBar<PetSimpleBar>(delegate(PetSimpleBar bar, int idx)
		{
			bar.PetData = m_SellPetList[idx];
		}, delegate(List<PetSimpleBar> list)
		{
			m_BarList = list;
		}, m_SellPetList.Count, PetSimpleBar.BAR_RES_PATH);
	}

	public override void OnChildClick(GameObject component)
	{
		if (!m_isAlreadyClick)
		{
			// The flag is set before the name is checked, so a click on any other child also
			// blocks further clicks until LateUpdate.
			m_isAlreadyClick = true;
			string buttonName = component.name;
			if (buttonName != null)
			{
				if (!(buttonName == "ActionButton:GKKUM"))
				{
					if (buttonName == "ActionButton:KYSKK")
					{
						ClickCancelButton();
					}
				}
				else
				{
					ClickOKButton();
				}
			}
		}
	}

	public override void OnBackKey()
	{
		if (!ConnectingDialogBase.IsExist)
		{
			ClickCancelButton();
		}
	}

	private void ClickOKButton()
	{
		StartCoroutine(ClickOKTask());
	}

	private IEnumerator ClickOKTask()
	{
		// Starts as NETWORK_ERROR, so if the callback never sets it, the failure message is shown.
		ServerApiResult result = ServerApiResult.NETWORK_ERROR;
		List<long> petUids = new List<long>();
		foreach (PetData sellPet in m_SellPetList)
		{
			petUids.Add(sellPet.pet_uid);
		}
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PetSellStart(delegate(ServerApiResult res, int sum_price)
		{
			result = res;
		}, petUids.ToArray());
		CommonUtilBase.DeleteConnectDialog();
		string title = StringTable.GetStringTable(StringTable.TableData.PET_SELL_MSG_TITLE);
		string msg = StringTable.GetStringTable(StringTable.TableData.PET_SELL_MSG);
		// Success keeps the sale message. PET_ERROR and every other result use the network-error
		// title and differ only in body text.
		if (result != ServerApiResult.PETSELL_SUCCESS)
		{
			if (result == ServerApiResult.PET_ERROR)
			{
				title = StringTable.GetStringTable(StringTable.TableData.SWITCHING_WND_NETWORK_ERROR);
				msg = StringTable.GetStringTable(StringTable.TableData.SWITCHING_WND_NETWORK_ERROR_CONTENT);
			}
			else
			{
				title = StringTable.GetStringTable(StringTable.TableData.SWITCHING_WND_NETWORK_ERROR);
				msg = StringTable.GetStringTable(StringTable.TableData.TRADE_ERROR_MSG);
			}
		}
		// The caller gets Ok whether or not the sale succeeded, and only after the user closes
		// this message window.
		OkWindowExec.Create(delegate
		{
			m_CallBack.Invoke(GameConstants.WindowResult.Ok);
		}, title, msg);
		// The panel is hidden, not destroyed, while the result window is shown.
		base.gameObject.SetActive(false);
	}

	private void ClickCancelButton()
	{
		// Cancel goes straight to the caller with no server call. OnBackKey takes this path only
		// when no connecting dialog exists, so the back key cannot cancel while a request is
		// running.
		m_CallBack.Invoke(GameConstants.WindowResult.Cancel);
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BUTTON, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (PetSimpleBar mBar in m_BarList)
		{
			focusObjs.Add(mBar.gameObject);
		}
		// The buttons are reached as the parents of their labels and come last in focus order,
		// after every pet bar.
		focusObjs.Add(m_OKButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		m_isAlreadyClick = false;
	}
}
