/*
 * Shows a modal confirmation popup for buying an item from a stall and reports the player's answer
 * through a callback. Awake fills the fixed localized texts and sets horizontal focus on the Yes
 * and No buttons. One of the Init overloads must then run to store the callback, fill the item bar
 * and price, and make the panel modal. A click on any child or the back key calls the callback
 * with true or false and then destroys the panel at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class StStallBuyConfirmWindow : UiPanelControl
{
	[SerializeField]
	private DispItemBarBase m_DispItembar;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_YesLabel;

	[SerializeField]
	private UILabel m_NoLabel;

	[SerializeField]
	private UILabel m_MsgLabel;

	[SerializeField]
	private UILabel m_PriceLabel;

	[SerializeField]
	private BoxCollider m_ModalCol;

	[SerializeField]
	private UILabel m_TicketAlertLabel;

	/// <summary>
	/// Set only by Init; both button handlers invoke it directly, so Init must run before any
	/// click.
	/// </summary>
	private System.Action<bool> m_ResultFunc;

	public DispItemBarBase DispBar
	{
		get
		{
			return m_DispItembar;
		}
		set
		{
			m_DispItembar = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.StallBuyConfirmTitle);
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.StallBuyConfirmMesasge);
		m_YesLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonYes);
		m_NoLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonNo);
		m_TicketAlertLabel.text = StringTable.GetStringTable(StringTable.TableData.StallBuyTicketAlert);
		// Hidden by default; only the auction Init overload turns it on, from premium_buyer_flg.
		m_TicketAlertLabel.enabled = false;
		SetFocus();
	}

	public void Init(System.Action<bool> result, ItemElement item_ele, string itemName, string itemPrice, string itemAbility, string itemCount, string iconName, string icon_waku, int rank, int slot)
	{
		m_ResultFunc = result;
		m_DispItembar.NameLabel.text = itemName;
		m_DispItembar.ParamLabel.text = itemAbility;
		m_DispItembar.ItemCountLabel.text = itemCount;
		m_DispItembar.SetItemIcon(item_ele);
		// This overload takes no element attribute, so the element icon stays hidden.
		m_DispItembar.ElementIcon.enabled = false;
		m_DispItembar.CommonParts.SetInfo(item_ele, slot);
		m_PriceLabel.text = itemPrice;
		SetModal();
	}

	public void Init(System.Action<bool> result, string itemName, string itemPrice, string itemAbility, string itemCount, string iconName, string icon_waku, int rank, int slot, ElementType attribute, AuctionDisplayInfo auc_info)
	{
		// The item data is looked up from auc_info.item_no rather than passed in.
		ItemElement item_ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(auc_info.item_no);
		m_ResultFunc = result;
		m_DispItembar.NameLabel.text = itemName;
		m_DispItembar.ParamLabel.text = itemAbility;
		m_DispItembar.ItemCountLabel.text = itemCount;
		m_DispItembar.SetItemIcon(item_ele);
		m_DispItembar.ElementIconPath = CommonUtil.GetElementIconName(attribute);
		m_DispItembar.CommonParts.SetInfo(item_ele, slot);
		m_PriceLabel.text = itemPrice;
		m_TicketAlertLabel.enabled = auc_info.premium_buyer_flg;
		SetModal();
	}

	private void SetModal()
	{
		// 1.5 times the UI root size in each axis, so the collider covers the whole screen even if
		// the panel is offset; a 1280x720 root gives 1920x1080.
		m_ModalCol.size = new Vector3(GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 0f);
		Vector3 position = base.gameObject.transform.position;
		// Uses lossyScale.z so the depth of -600 is in the panel's own units regardless of parent
		// scaling.
		position.z = -600f * base.gameObject.transform.lossyScale.z;
		base.gameObject.transform.position = position;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		// Only these two names count as Yes; any other clicked child, not just the No button,
		// answers false.
		if (name != null && (name == Module.gwl<string>(1297308349u) || name == Module.gwl<string>(3325982945u)))
		{
			ClickYesButton();
		}
		else
		{
			ClickNoButton();
		}
	}

	private void ClickYesButton()
	{
		m_ResultFunc(obj: true);
		// The callback runs first, while the panel still exists.
		Object.DestroyImmediate(base.gameObject);
	}

	private void ClickNoButton()
	{
		m_ResultFunc(obj: false);
		Object.DestroyImmediate(base.gameObject);
	}

	public override void OnBackKey()
	{
		ClickNoButton();
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Harizontal, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		// The labels' parents are the button objects; Yes is listed first, so it comes first in
		// focus order.
		list.Add(m_YesLabel.transform.parent.gameObject);
		list.Add(m_NoLabel.transform.parent.gameObject);
		return list;
	}
}
