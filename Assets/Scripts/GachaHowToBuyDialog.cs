/*
 * Shows a dialog that offers to pay for a gacha set with coins or with tickets and reports the
 * outcome to the caller through a WindowResult callback. Create instantiates the UI and Init
 * stores the callback, gacha ID, set and held counts and fills the price labels. Awake fills the
 * fixed labels, builds slider focus over three buttons and sizes the collider. Clicks run as a
 * coroutine that checks the held amount against the set's price before calling the purchase
 * routine, whose answer goes to PurchaseResultExec. That method opens either the result window or
 * an error window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaHowToBuyDialog : UiPanelControl
{
	[SerializeField]
	private UILabel m_MessageLabel1;

	[SerializeField]
	private UILabel m_MessageLabel2;

	[SerializeField]
	private UILabel m_MStoneButtonLabel;

	[SerializeField]
	private UILabel m_TicketButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private BoxCollider m_Collider;

	private int m_NowCoinNum;

	private int m_NowTicket;

	private int m_GachaID;

	private GachaSet m_GachaSet;

	private Action<GameConstants.WindowResult> m_Result;

	private UIFocusableComponent m_FocusCom;

	public static GachaHowToBuyDialog Create(Action<GameConstants.WindowResult> result, int gacha_id, GachaSet set, int numCoin, int numTicket)
	{
		// Init must run before any click or back key, since OnClickTask and OnBackKey read
		// m_GachaSet and m_Result, which only Init assigns.
		GachaHowToBuyDialog component = CommonApiBase.CreateUi(Module.gwo<string>(1190965769u), Module.gwl<string>(2626617664u)).GetComponent<GachaHowToBuyDialog>();
		component.Init(result, gacha_id, set, numCoin, numTicket);
		return component;
	}

	private void Init(Action<GameConstants.WindowResult> result, int gacha_id, GachaSet set, int numCoin, int numTicket)
	{
		m_Result = result;
		m_NowCoinNum = numCoin;
		m_NowTicket = numTicket;
		m_GachaID = gacha_id;
		m_GachaSet = set;
		m_MStoneButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GET_STONE_BOX), m_NowCoinNum);
		m_TicketButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GET_GACHA_TICKET_BOX), m_NowTicket);
		// The format receives three arguments, stack, price and price again, so the table string
		// may use {0}, {1} and {2}.
		m_MessageLabel1.text = string.Format(StringTable.GetStringTable(StringTable.TableData.HOW_TO_BUY_MESSEGE), m_GachaSet.stack, m_GachaSet.price, m_GachaSet.price);
	}

	protected override void Awake()
	{
		base.Awake();
		m_MessageLabel2.text = StringTable.GetStringTable(StringTable.TableData.HOW_TO_BUY_MESSEGE2);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_BUTTON_CANCEL);
		SetFocus();
		ColliderSet();
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string text = component.name;
		if (text == Module.gwl<string>(1018235106u))
		{
			// Example: with 30 coins and a price of 50, 30 < 50, so no request is made and closing
			// the error window reports Ok.
			if (m_NowCoinNum < m_GachaSet.price)
			{
				OkWindowExec.Create(delegate(bool o_res)
				{
					m_Result(GameConstants.WindowResult.Ok);
					UnityEngine.Object.Destroy(base.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.GET_ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.GET_ERROR_OK));
				// The dialog is only hidden here; the OK window's callback destroys it after
				// reporting.
				base.gameObject.SetActive(value: false);
			}
			else
			{
				CommonUtilBase.CreateConnectDialog();
				// The callback closes the connect dialog and passes isTicket false, so a point
				// shortage from the server is treated as a coin shortage.
				yield return GachaWindowManager.PurchaseExec(delegate(GachaPurchaseInfo info)
				{
					CommonUtilBase.DeleteConnectDialog();
					PurchaseResultExec(info, isTicket: false);
				}, m_GachaID, m_GachaSet, Module.gwp<string>(478988928u), this);
				CommonUtilBase.DeleteConnectDialog();
			}
		}
		else if (text == Module.gwm<string>(2551814796u))
		{
			// A ticket shortage reports Cancel when its window closes, unlike the coin shortage
			// above, which reports Ok.
			if (m_NowTicket < m_GachaSet.price)
			{
				OkWindowExec.Create(delegate(bool o_res)
				{
					m_Result(GameConstants.WindowResult.Cancel);
					UnityEngine.Object.Destroy(base.gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.GET_ERROR_TITLE), StringTable.GetStringTable(StringTable.TableData.HOW_TO_BUY_SHORTAGE));
				base.gameObject.SetActive(value: false);
			}
			else
			{
				CommonUtilBase.CreateConnectDialog();
				yield return GachaWindowManager.PurchaseExec(delegate(GachaPurchaseInfo info)
				{
					CommonUtilBase.DeleteConnectDialog();
					PurchaseResultExec(info, isTicket: true);
				}, m_GachaID, m_GachaSet, Module.gwn<string>(1869305782u), this);
				CommonUtilBase.DeleteConnectDialog();
			}
		}
		else if (text == Module.gwm<string>(1026639725u))
		{
			m_Result(GameConstants.WindowResult.Cancel);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public override void OnBackKey()
	{
		// The back key does nothing while an overlay panel exists.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		m_Result(GameConstants.WindowResult.Cancel);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void PurchaseResultExec(GachaPurchaseInfo info, bool isTicket)
	{
		string text = string.Empty;
		// isCoinBuy is set only for a coin point shortage; then closing the error window reports
		// Ok and destroys the dialog, while every other error reports Cancel and leaves the dialog
		// in place.
		bool isCoinBuy = false;
		GachaPurchaseInfo.PurchaseResult purchaseResult = info.GetPurchaseResult();
		switch (purchaseResult)
		{
		case GachaPurchaseInfo.PurchaseResult.PurchaseOk:
			GachaResultWindow.Create(delegate(GameConstants.WindowResult res)
			{
				m_Result(GameConstants.WindowResult.Next);
				UnityEngine.Object.Destroy(base.gameObject);
			}, info, GameConstants.UI_ROOT_PATH);
			// The dialog stays hidden while the result window is open; closing that window reports
			// Next and destroys it.
			base.gameObject.SetActive(value: false);
			break;
		case GachaPurchaseInfo.PurchaseResult.PointShortage:
			if (isTicket)
			{
				text = StringTable.GetStringTable(StringTable.TableData.HOW_TO_BUY_SHORTAGE);
			}
			else
			{
				text = StringTable.GetStringTable(StringTable.TableData.GET_ERROR_OK);
				isCoinBuy = true;
			}
			break;
		case GachaPurchaseInfo.PurchaseResult.SaleNot:
		case GachaPurchaseInfo.PurchaseResult.GachaTicketNot:
		case GachaPurchaseInfo.PurchaseResult.FreeGachaNonExecutable:
		case GachaPurchaseInfo.PurchaseResult.GetProductImpossible:
			text = StringTable.GetStringTable(StringTable.TableData.GACHA_ERROR_NONEXECUTABLE);
			break;
		case GachaPurchaseInfo.PurchaseResult.FreeGachaNot:
			text = StringTable.GetStringTable(StringTable.TableData.GACHA_ERROR_NOT_FREE);
			break;
		case GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver:
			text = StringTable.GetStringTable(StringTable.TableData.GET_ERROR_PURCHASE_LIMIT_OVER);
			break;
		case GachaPurchaseInfo.PurchaseResult.GachaTicketShortage:
			text = StringTable.GetStringTable(StringTable.TableData.HOW_TO_BUY_SHORTAGE);
			break;
		default:
			text = StringTable.GetStringTable(StringTable.TableData.GACHA_ERROR_NONEXECUTABLE);
			break;
		}
		// text stays empty only in the PurchaseOk case, so the error window opens only on failure.
		if (text != string.Empty)
		{
			OkWindowExec.Create(delegate(bool o_res)
			{
				if (isCoinBuy)
				{
					m_Result(GameConstants.WindowResult.Ok);
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else
				{
					m_Result(GameConstants.WindowResult.Cancel);
				}
			}, StringTable.GetStringTable(StringTable.TableData.GET_ERROR_TITLE), text);
		}
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Slider, base.gameObject);
	}

	/// <summary>
	/// The list order sets the focus order: coin, ticket, then close. Each entry is the parent of a
	/// label, not the label itself.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_MStoneButtonLabel.transform.parent.gameObject);
		list.Add(m_TicketButtonLabel.transform.parent.gameObject);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return list;
	}

	private void ColliderSet()
	{
		// The collider takes the UI root's width and height, with zero depth.
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
	}
}
