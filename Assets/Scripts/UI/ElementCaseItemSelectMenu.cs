/*
 * Lists the bag or warehouse equipment that can go into the element case, one page at a time, and
 * puts the chosen item in. InitInfo copies the manager's cost item list for the current side and
 * clamps the page; PageUpdateTask then fetches any missing weapon or cloth details for that page,
 * rebuilds its bars, selects the first and rebuilds the focus order. A click on a bar fills the
 * preview bar and the description; OK sends the item and hands control back to ElementCaseManager
 * through ChangeState. While m_backEventSkip is set, clicks and the back key are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Element case screen where an equipment item of the bag or the warehouse (ElementCaseManager's cost
/// item lists) is chosen and put into the element case; the counterpart of ElementCaseItemRestoreMenu,
/// which takes items out.
/// </summary>
public class ElementCaseItemSelectMenu : UiPanelControl
{
	/// <summary>Armour sub kind shown without clothing details (as in ElementCaseItemRestoreMenu).</summary>
	private const int ELEMENT_ITEM_SUBKIND = 4;

	[SerializeField]
	private UILabel m_leftTitleLabel;

	[SerializeField]
	private UILabel m_rightTitleLabel;

	[SerializeField]
	private UILabel m_closeButtonLabel;

	[SerializeField]
	private UILabel m_okButtonLabel;

	[SerializeField]
	private UILabel m_amountLabel;

	[SerializeField]
	private UILabel m_bagOrGarageButtonLabel;

	[SerializeField]
	private ItemDescPanel m_itemDescPanel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private GameObject m_itemBarBaseCreatePoint;

	private List<ItemBarBase> m_BarList = new List<ItemBarBase>();
	private List<ElementCaseManager.CostItemInfo> m_itemInfoList = new List<ElementCaseManager.CostItemInfo>();
	private ElementCaseManager.CostItemInfo m_selectItemInfo;
	private ItemBarBase m_itemBarBaseObject;
	private UIFocusableComponent m_focusCom;
	/// <summary>
	/// Set while a load or the OK request runs, so clicks and the back key do nothing until it
	/// ends.
	/// </summary>
	private bool m_backEventSkip = false;
	/// <summary>Whether the bag (else the warehouse) is listed.</summary>
	private bool isBag = true;

	public static ElementCaseItemSelectMenu Create()
	{
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/ElementCase/ElementCaseItemSelectMenu").GetComponent<ElementCaseItemSelectMenu>();
	}

	protected override void Awake()
	{
		base.Awake();

		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.StringTable_2);
		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Incorporation);
		m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Incorporation);

		// The preview bar that copies the selected item, kept apart from the scroll list's bars.
		m_itemBarBaseObject = ItemBarBase.Create();
		m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
		m_itemBarBaseObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_itemBarBaseObject.transform.localPosition = Vector3.zero;

		// The arrows and page input of the page control call back here, so every page change
		// rebuilds the bars through PageUpdateTask.
		m_BarPageCtrl.UpdateFunc = new System.Action<int>(page => StartCoroutine(PageUpdateTask(page)));
		m_BarPageCtrl.NowPage = 1;

		// The buttons are the labels' parents; the UiComponentControl added here sends their
		// clicks to OnChildClick.
		m_okButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_bagOrGarageButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	/// <summary>
	/// Lists the cost items; after a reload of the manager (isReInit) the page and the bag or warehouse
	/// choice are kept, otherwise the list starts over on the bag's first page.
	/// </summary>
	public IEnumerator InitInfo(bool isReInit)
	{
		// After a reload, the side and page are kept; they are clamped below if the list has
		// shrunk.
		if (!isReInit)
		{
			isBag = true;
			m_BarPageCtrl.NowPage = 1;
		}
		m_bagOrGarageButtonLabel.text = StringTable.GetStringTable(isBag ? StringTable.TableData.BAG : StringTable.TableData.WAREHOUSE);

		m_amountLabel.text = StringTable.GetStringTable(StringTable.TableData.StringTable_4406)
			+ string.Format(Resource.UI.ELEMENT_CASE_AMOUNT_TEST, ElementCaseManager.inst.ElementItemList.Length, ElementCaseManager.inst.ElementItemListCapacity);
		m_leftTitleLabel.text = string.Format(Resource.UI.ELEMENT_CASE_INVENTORY_CAPACITY_TEXT,
			StringTable.GetStringTable(isBag ? StringTable.TableData.BAG : StringTable.TableData.WAREHOUSE));

		m_itemInfoList.Clear();
		m_itemInfoList.AddRange(isBag ? ElementCaseManager.inst.BagCostItemList : ElementCaseManager.inst.WareHouseCostItemList);
		m_selectItemInfo = null;

		m_backEventSkip = true;
		// Page count is rounded up and never below one, so an empty list still has a page 1.
		m_BarPageCtrl.CalcMaxPage(m_itemInfoList.Count, ElementCaseManager.DISP_MAX);
		if (m_BarPageCtrl.NowPage > m_BarPageCtrl.MaxPage)
		{
			m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
		}
		yield return PageUpdateTask(m_BarPageCtrl.NowPage);
		m_backEventSkip = false;
	}

	/// <summary>Fetches the details of the page's items, then builds their bars and selects the first.</summary>
	private IEnumerator PageUpdateTask(int page)
	{
		// Index of the page's first item, not a count: with a DISP_MAX of 10, page 3 covers
		// indices 20 to 29.
		int perPage = (page - 1) * ElementCaseManager.DISP_MAX;

		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();

		CommonUtilBase.CreateConnectDialog();
		m_backEventSkip = true;
		for (int i = perPage; i < m_itemInfoList.Count && i < perPage + ElementCaseManager.DISP_MAX; i++)
		{
			ElementCaseManager.CostItemInfo info = m_itemInfoList[i];
			// Details are stored on the CostItemInfo, so items fetched before, or with itemNo 0,
			// are skipped and a page seen again loads nothing.
			if (info.Bag.Value.itemNo == 0 || info.WeaponInfo != null || info.ClothInfo != null)
			{
				continue;
			}
			yield return ElementCaseManager.inst.GetItemUniqueInfo((enable, wepPacket, clothPacket) =>
			{
				if (enable)
				{
					info.WeaponInfo = wepPacket;
					info.ClothInfo = clothPacket;
				}
			}, info.Bag.Value, null);
		}
		m_backEventSkip = false;
		CommonUtilBase.DeleteConnectDialog();

		// The whole list is checked, not the page, since the page is clamped to one that holds
		// items.
		if (m_itemInfoList.Count <= 0)
		{
			ClickNullBar();
		}
		else
		{
			for (int i = perPage; i < m_itemInfoList.Count && i < perPage + ElementCaseManager.DISP_MAX; i++)
			{
				CreateCostItemBar(m_itemInfoList[i], i - perPage);
			}
			if (m_BarList.Count > 0)
			{
				ClickBar(m_BarList[0]);
			}
		}

		SetFocus();
		m_ScrollBarPanel.ScrollBar.ForceUpdate();
	}

	private void CreateCostItemBar(ElementCaseManager.CostItemInfo costItemInfo, int bar_index)
	{
		// Computed once for all bars of this call, from the case's item count against its
		// capacity.
		bool full = ElementCaseManager.inst.ElementItemList.Length >= ElementCaseManager.inst.ElementItemListCapacity;
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
		{
			SetItemToBar(bar, costItemInfo);
			bar.gameObject.AddComponent<ElementCaseCostItemInfoBar>().CostItemInfo = costItemInfo;
			// The index prefix gives each bar a name that follows its place on the page.
			bar.gameObject.name = bar_index + "_" + bar.gameObject.name;
			// A full case takes nothing more: the bars are shown dark.
			if (full)
			{
				bar.ChangeDark();
			}
		}, (list) =>
		{
			m_BarList.AddRange(list.ToArray());
		}, 1, ItemBarBase.ResPath, this);
	}

	private void SetItemToBar(ItemBarBase bar, ElementCaseManager.CostItemInfo info)
	{
		bar.NormalMode();
		bar.SetItem(info.Bag.Value);
		// Weapon details win; cloth details are shown only for armour that is not the element sub
		// kind.
		if (info.WeaponInfo != null)
		{
			bar.SetWeaponUniqueInfo(info.Bag.Value, info.WeaponInfo);
		}
		else if (info.ClothInfo != null && ((ItemElementBase)info.ItemElement).itemsubKind != ELEMENT_ITEM_SUBKIND)
		{
			bar.SetClothUniqueInfo(info.Bag.Value, info.ClothInfo);
		}
	}

	private void ClickBar(ItemBarBase selectBar)
	{
		// Only bars built by CreateCostItemBar carry the ElementCaseCostItemInfoBar, so the "no
		// item" bar of ClickNullBar is ignored here.
		ElementCaseCostItemInfoBar infoBar = selectBar == null ? null : selectBar.GetComponent<ElementCaseCostItemInfoBar>();
		if (infoBar == null || infoBar.CostItemInfo == null)
		{
			return;
		}
		ElementCaseManager.CostItemInfo info = infoBar.CostItemInfo;

		foreach (ItemBarBase bar in m_BarList)
		{
			bar.ChangeNormalColor();
		}
		selectBar.ChangeSelectColor();
		SetItemToBar(m_itemBarBaseObject, info);

		ItemDescription.ItemDescInfo desc = ItemDescription.CreateDescription(info.ToFullItem(),
			ElementCaseManager.inst.ChrStatPacket, ElementCaseManager.inst.ItemStatusListPacket, true);
		m_itemDescPanel.DescText = desc.desc;

		m_selectItemInfo = info;
		bool full = ElementCaseManager.inst.ElementItemList.Length >= ElementCaseManager.inst.ElementItemListCapacity;
		// The OK button is hidden while the case is full, so nothing can be sent to a full case.
		m_okButtonLabel.transform.parent.gameObject.SetActive(!full);
	}

	private void ClickNullBar()
	{
		m_itemBarBaseObject.NoItemMode();
		m_itemDescPanel.DescText = string.Empty;
		m_selectItemInfo = null;

		// One empty bar carries the "no item" text so the list is not blank.
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
		{
		}, (list) =>
		{
			if (list.Count > 0)
			{
				list[0].NoItemModeAndSetText(StringTable.GetStringTable(StringTable.TableData.NO_ITEM));
			}
			m_ScrollBarPanel.ScrollReset(false);
		}, 1, ItemBarBase.ResPath, this);

		m_okButtonLabel.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>Puts the chosen item into the element case, then reloads the manager's lists and this screen.</summary>
	private IEnumerator ClickOK()
	{
		if (m_selectItemInfo == null)
		{
			yield break;
		}

		ServerApiResult result = ServerApiResult.Error;
		InventoryListResponsePacket.Bag bag = m_selectItemInfo.Bag.Value;

		m_backEventSkip = true;
		// The menu is hidden during the request; it comes back on failure when the message is
		// closed.
		gameObject.SetActive(false);

		CommonUtilBase.CreateConnectDialog();
		// One piece of the item goes in, from the side now listed.
		yield return CommonApi.ElementCaseInStart(_result => result = _result, bag.itemUniqueNo, 1, isBag ? InventoryType.BAG : InventoryType.WAREHOUSE);
		CommonUtilBase.DeleteConnectDialog();

		string title = StringTable.GetStringTable(StringTable.TableData.Index_ElementCase_Incorporation);
		if (result == ServerApiResult.Success)
		{
			// The negative count takes the moved stack off the quest target tally.
			QuestInfoPanelManager.Instance.SetTargetItemInfo(bag.itemNo, -bag.itemCount);
			CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
			// The menu stays hidden and input stays blocked; the manager's new state takes over
			// from here.
			ElementCaseManager.inst.ChangeState(ElementCaseManager.State.ReInitNpcCaseInItemSelect);
			yield break;
		}

		// A locked item gets its own message; every other failure gets the generic system text.
		string message = result == ServerApiResult.ITEM_IS_LOCKED
			? StringTable.GetStringTable(StringTable.TableData.ITEM_LOCKED)
			: StringTable.SystemUI1;
		OkWindowExec.Create((_ret) =>
		{
			m_backEventSkip = false;
			gameObject.SetActive(true);
		}, title, message);
	}

	private IEnumerator SwitchBagOrGarage()
	{
		isBag = !isBag;
		m_BarPageCtrl.NowPage = 1;
		// isReInit is true so the side just toggled is not reset to the bag.
		yield return InitInfo(true);
	}

	private void WindowClose()
	{
		// Resets the page so the next opening starts on page 1.
		m_BarPageCtrl.NowPage = 1;
		ElementCaseManager.inst.ChangeState(ElementCaseManager.State.NpcMain);
	}

	public override void OnChildClick(GameObject component)
	{
		if (m_backEventSkip)
		{
			return;
		}
		if (component == m_closeButtonLabel.transform.parent.gameObject)
		{
			WindowClose();
		}
		else if (component == m_okButtonLabel.transform.parent.gameObject)
		{
			// Run by CommonUtilBase, since ClickOK deactivates this object and Unity stops
			// coroutines started on an inactive object.
			CommonUtilBase.StartCoroutine(ClickOK());
		}
		else if (component == m_bagOrGarageButtonLabel.transform.parent.gameObject)
		{
			StartCoroutine(SwitchBagOrGarage());
		}
		else
		{
			// Anything else that was clicked counts as a bar only if it has an ItemBarBase.
			ItemBarBase bar = component.GetComponent<ItemBarBase>();
			if (bar != null)
			{
				ClickBar(bar);
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_backEventSkip)
		{
			return;
		}
		WindowClose();
	}

	public GameObject[] GetFocusObjList()
	{
		// The focus order is the bars top to bottom, then the page controls, the description
		// panel, and the bag/warehouse, close and OK buttons.
		var focusObjList = new List<GameObject>();
		foreach (ItemBarBase bar in m_BarList)
		{
			focusObjList.Add(bar.gameObject);
		}
		focusObjList.AddRange(m_BarPageCtrl.GetFocusObjList());
		focusObjList.AddRange(m_itemDescPanel.GetFocusObjList());
		focusObjList.Add(m_bagOrGarageButtonLabel.transform.parent.gameObject);
		focusObjList.Add(m_closeButtonLabel.transform.parent.gameObject);
		focusObjList.Add(m_okButtonLabel.transform.parent.gameObject);
		return focusObjList.ToArray();
	}

	private void SetFocus()
	{
		if (m_focusCom != null)
		{
			// The old focus object is destroyed first, since a new one is made for each page.
			Destroy(m_focusCom.gameObject);
		}
		m_focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.LIST, gameObject);
	}
}
