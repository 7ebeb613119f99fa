/*
 * Shows the crystal case items in a paged, scrollable list, lets the player pick one and sends a
 * restore request for it. InitInfo builds m_infoItemMetaList from the CrystalCaseManager
 * singleton, filtered by the pull-down category when the new filter/sort mode is on, and moves the
 * manager's selected crystal item to the front. PageUpdateTask then fetches weapon or clothing
 * details for the current page, rebuilds the bars and restores or resets the selection. ClickBar
 * fills the preview and description and stores the item that ClickOK submits. m_backEventSkip
 * blocks the back key while loading or while a result dialog is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalCaseItemRestoreMenu : UiPanelControl
{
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
	private ItemDescPanel m_itemDescPanel;

	/// <summary>
	/// Bars of the current page in creation order. A bar's position here plus the page offset gives
	/// m_selectIndex. CreateCrystalBar's completion callback fills it and PageUpdateTask clears it.
	/// </summary>
	private List<ItemBarBase> m_BarList = new List<ItemBarBase>();

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private GameObject m_itemBarBaseCreatePoint;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;

	/// <summary>
	/// When true, OnBackKey does nothing. It is set during InitInfo and PageUpdateTask loading and
	/// while ClickOK's result dialog is open.
	/// </summary>
	private bool m_backEventSkip;

	/// <summary>
	/// Set to true by ReInitNpcRestoreWindow after a successful restore. InitInfo's parameter of
	/// the same name is a separate value.
	/// </summary>
	private bool isReInit;

	private ItemBarBase m_itemBarBaseObject;

	/// <summary>
	/// Index of the selected entry in m_infoItemMetaList counted from the start of the whole list,
	/// not the page. It is -1 until ClickBar first runs.
	/// </summary>
	private int m_selectIndex = -1;

	/// <summary>
	/// Item sent by ClickOK and highlighted again when bars are rebuilt. ClickNullBar sets it to
	/// null when the list is empty.
	/// </summary>
	private CrystalCaseManager.CrystalCaseItemInfo m_selectItemInfo;

	/// <summary>
	/// Typed object so it can hold either CrystalItemInfo or CostItemInfo entries. PageUpdateTask
	/// fetches details for both kinds, but only CrystalItemInfo entries become bars.
	/// </summary>
	private object[] m_infoItemMetaList;

	private UIFocusableComponent m_focusCom;

	private ItemSortFilterWindow.SortFilterSettings m_costBagSortFilterSettings;

	/// <summary>
	/// Settings used by the SORT_FILTER category, and the settings the sort/filter window opens
	/// with.
	/// </summary>
	private ItemSortFilterWindow.SortFilterSettings m_crystalSortFilterSettings;

	private CrystalCaseManager.PullDownCategory m_NowCategory;

	public static CrystalCaseItemRestoreMenu Create()
	{
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(1326508957u)).GetComponent<CrystalCaseItemRestoreMenu>();
	}

	protected override void Awake()
	{
		base.Awake();
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Close);
		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CrystalCaseExec);
		// The close and OK buttons are identified by their parent objects. Each gets a
		// UiComponentControl pointing at this panel, and OnClickTask tells them apart by object
		// name.
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_leftTitleLabel.text = string.Format(Module.gwl<string>(2624487817u), StringTable.GetStringTable(StringTable.TableData.Crystal) + StringTable.GetStringTable(StringTable.TableData.CrystalCaseList));
		m_okButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CrystalCaseExec);
		// The right-hand preview bar is created once here and reused by ClickBar and ClickNullBar.
		m_itemBarBaseObject = ItemBarBase.Create();
		m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
		m_itemBarBaseObject.transform.localPosition = Vector3.zero;
		m_itemBarBaseObject.transform.localScale = new Vector3(1f, 1f, 1f);
		m_infoItemMetaList = new object[1];
		// PageUpdate runs PageUpdateTask with scrollHold false, so a page change selects the new
		// page's first bar.
		m_BarPageCtrl.UpdateFunc = PageUpdate;
		m_BarPageCtrl.NowPage = 1;
		m_costBagSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
		m_crystalSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
		m_NowCategory = CrystalCaseManager.PullDownCategory.ALL;
	}

	private void Start()
	{
		// The category pull-down is only set up in the new filter/sort mode. In the other mode
		// InitInfo destroys it.
		if (!CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			return;
		}
		List<string> categoryNames = new List<string>();
		// Names are added in the dictionary's enumeration order. OnCategorySelect maps a chosen
		// name back to its category by value.
		foreach (string catName in CrystalCaseManager.inst.CatNameDic.Values)
		{
			categoryNames.Add(catName);
		}
		m_PullDownListButton.Init(categoryNames, OnCategorySelect);
		// Allowing the same entry to be chosen again lets SORT_FILTER reopen the sort/filter
		// window while already selected.
		m_PullDownListButton.PermitSameSelect = true;
	}

	public IEnumerator InitInfo(bool isReInit)
	{
		m_amountLabel.text = StringTable.GetStringTable(StringTable.TableData.CrystalCaseCrystalNone);
		// The label is the none text followed by the formatted stored count and capacity.
		m_amountLabel.text = m_amountLabel.text + string.Format(Module.gwl<string>(4086589238u), CrystalCaseManager.inst.CrystalItemList.Length, CrystalCaseManager.inst.CrystalItemListCapacity);
		if (CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			m_costBagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.CrystalCase_CostBag);
			m_crystalSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.CrystalCase_Crystallize);
		}
		else if (m_PullDownListButton != null)
		{
			UnityEngine.Object.Destroy(m_PullDownListButton.gameObject);
		}
		m_infoItemMetaList = new object[0];
		m_leftTitleLabel.text = string.Format(Module.gwm<string>(3021620177u), StringTable.GetStringTable(StringTable.TableData.CrystalCaseCost) + StringTable.GetStringTable(StringTable.TableData.CrystalCaseAll));
		m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CrystalCaseRestore);
		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CrystalCaseRestore);
		List<CrystalCaseManager.CrystalItemInfo> list = new List<CrystalCaseManager.CrystalItemInfo>();
		// GetSortFilterSetting returns null only for a category outside the four it handles. In
		// that case the unfiltered list is used.
		if (CrystalCaseManager.inst.IsUseNewFilterSort && GetSortFilterSetting() != null)
		{
			CrystalCaseManager.CrystalItemInfo[] filteredItems = CrystalCaseManager.inst.CreateCrystalItemFilterList(GetSortFilterSetting());
			list.AddRange(Array.ConvertAll(filteredItems, (CrystalCaseManager.CrystalItemInfo item) => item));
			if (m_NowCategory == CrystalCaseManager.PullDownCategory.SORT_FILTER)
			{
				m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_crystalSortFilterSettings);
			}
		}
		else
		{
			list.AddRange(Array.ConvertAll(CrystalCaseManager.inst.CrystalItemList, (CrystalCaseManager.CrystalItemInfo item) => item));
		}
		// The manager's selected crystal is found by unique number and moved to the front, so it
		// is the first bar on page 1. For example, [A, B, C] with C selected becomes [C, A, B].
		CrystalCaseManager.CrystalItemInfo crystalItemInfo = list.Find((CrystalCaseManager.CrystalItemInfo info) => info.itemUniqueNo == CrystalCaseManager.inst.SelectCrystalItem.itemUniqueNo);
		if (crystalItemInfo != null)
		{
			list.Remove(crystalItemInfo);
			list.Insert(0, crystalItemInfo);
		}
		m_infoItemMetaList = list.ConvertAll<object>((CrystalCaseManager.CrystalItemInfo item) => item).ToArray();
		m_backEventSkip = true;
		m_BarPageCtrl.CalcMaxPage(m_infoItemMetaList.Length, CrystalCaseManager.DISP_MAX);
		// After a restore shrinks the list, NowPage can lie past the last page. It is pulled back
		// to MaxPage so the page start never begins beyond the end.
		if (m_BarPageCtrl.NowPage > m_BarPageCtrl.MaxPage)
		{
			m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
		}
		// isReInit is passed as scrollHold, so a re-init after a restore keeps the selection
		// position and scroll value instead of jumping to the first bar.
		yield return PageUpdateTask(m_BarPageCtrl.NowPage, isReInit);
		m_backEventSkip = false;
	}

	private ItemSortFilterWindow.SortFilterSettings GetSortFilterSetting()
	{
		ItemSortFilterWindow.SortFilterSettings result = null;
		// ALL, WEAPON and ARMOR each build a fresh settings object. SORT_FILTER returns the stored
		// object itself, so changes to it carry over to later loads.
		switch (m_NowCategory)
		{
		case CrystalCaseManager.PullDownCategory.ALL:
			result = new ItemSortFilterWindow.SortFilterSettings();
			result.SetFilterAllON();
			break;
		case CrystalCaseManager.PullDownCategory.WEAPON:
			result = new ItemSortFilterWindow.SortFilterSettings();
			result.SetFilterAllOFF();
			result.WeaponFilterFlg = true;
			break;
		case CrystalCaseManager.PullDownCategory.ARMOR:
			result = new ItemSortFilterWindow.SortFilterSettings();
			result.SetFilterAllOFF();
			result.ClothFilterFlg = true;
			break;
		case CrystalCaseManager.PullDownCategory.SORT_FILTER:
			result = m_crystalSortFilterSettings;
			break;
		}
		return result;
	}

	private void PageUpdate(int page)
	{
		StartCoroutine(PageUpdateTask(page));
	}

	private IEnumerator PageUpdateTask(int page, bool scrollHold = false)
	{
		// The page is 1-based. With a page size of 10, page 3 starts at index 20.
		int disp_start = (page - 1) * CrystalCaseManager.DISP_MAX;
		// The scroll value is read before the bars are destroyed so it can be restored when
		// scrollHold is set.
		float scrollValue = m_ScrollBarPanel.ScrollBar.scrollValue;
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();
		CommonUtilBase.CreateConnectDialog();
		m_backEventSkip = true;
		for (int disp_count = 0; disp_count < CrystalCaseManager.DISP_MAX; disp_count++)
		{
			int disp_index = disp_count + disp_start;
			if (disp_index >= m_infoItemMetaList.Length)
			{
				break;
			}
			object metaItem = m_infoItemMetaList[disp_index];
			if (metaItem is CrystalCaseManager.CrystalItemInfo)
			{
				CrystalCaseManager.CrystalItemInfo crystalItemInfo = metaItem as CrystalCaseManager.CrystalItemInfo;
				// Entries that are empty or have item number 0 get no request. Crystal entries are
				// re-fetched on every page load, one request at a time, and the result is stored
				// only when the callback reports success.
				if (crystalItemInfo != null && !crystalItemInfo.isEmptyItemInfo && crystalItemInfo.ItemNo != 0)
				{
					yield return CrystalCaseManager.inst.GetItemUniqueInfo(delegate(bool enable, ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket)
					{
						if (enable)
						{
							crystalItemInfo.ClothInfo = clothPacket;
							crystalItemInfo.WeaponInfo = wepPacket;
						}
					}, crystalItemInfo.Bag.Value, null);
				}
			}
			else if (metaItem is CrystalCaseManager.CostItemInfo)
			{
				CrystalCaseManager.CostItemInfo costItemInfo = metaItem as CrystalCaseManager.CostItemInfo;
				// Cost entries are fetched only while both detail packets are still null, so
				// details already loaded are reused.
				if (costItemInfo != null && costItemInfo.Bag.Value.itemNo != 0 && costItemInfo.WeaponInfo == null && costItemInfo.ClothInfo == null)
				{
					yield return CrystalCaseManager.inst.GetItemUniqueInfo(delegate(bool enable, ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket)
					{
						if (enable)
						{
							costItemInfo.ClothInfo = clothPacket;
							costItemInfo.WeaponInfo = wepPacket;
						}
					}, costItemInfo.Bag.Value, null);
				}
			}
		}
		m_backEventSkip = false;
		CommonUtilBase.DeleteConnectDialog();
		// An empty list shows a single placeholder bar through ClickNullBar and clears the preview
		// and selection.
		if (m_infoItemMetaList.Length <= 0)
		{
			ClickNullBar();
		}
		else
		{
			for (int bar_index = 0; bar_index < CrystalCaseManager.DISP_MAX; bar_index++)
			{
				int disp_index = bar_index + disp_start;
				if (disp_index >= m_infoItemMetaList.Length)
				{
					break;
				}
				// bar_index is the position on the page. CreateCrystalBar uses it only as a prefix
				// of the bar's object name.
				CrystalCaseManager.CrystalItemInfo crystalItemInfo = m_infoItemMetaList[disp_index] as CrystalCaseManager.CrystalItemInfo;
				if (crystalItemInfo != null)
				{
					CreateCrystalBar(crystalItemInfo, bar_index);
				}
			}
			if (m_BarList.Count > 0)
			{
				if (!scrollHold)
				{
					ClickBar(m_BarList[0]);
				}
				else
				{
					// With a page size of 10, suppose the selection was index 20, the first entry
					// of page 3, and the list then drops to 20 entries. The page is clamped to
					// page 2, selectPage 2 differs from NowPageAsIdx 1, and 20 % 10 is 0, so the
					// selection becomes 9, the last bar of page 2.
					int selectPage = m_selectIndex / CrystalCaseManager.DISP_MAX;
					if (selectPage != m_BarPageCtrl.NowPageAsIdx && m_selectIndex % CrystalCaseManager.DISP_MAX == 0)
					{
						m_selectIndex = CrystalCaseManager.DISP_MAX - 1;
					}
					// If the selected index now lies past the end, the previous entry is used.
					// With 15 entries left and index 15, (15 - 1) % 10 gives bar 4.
					if (m_selectIndex >= m_infoItemMetaList.Length)
					{
						m_selectIndex = (m_selectIndex - 1) % CrystalCaseManager.DISP_MAX;
					}
					ClickBar(m_BarList[m_selectIndex % CrystalCaseManager.DISP_MAX]);
					// A bar size of 1 means everything fits, so scrolling is reset to 0. Otherwise
					// the saved value is kept.
					m_ScrollBarPanel.ScrollBar.scrollValue = ((m_ScrollBarPanel.ScrollBar.barSize != 1f) ? scrollValue : 0f);
				}
			}
		}
		// Focus is rebuilt after every page load because the bars in the focus list were replaced.
		SetFocus();
		m_ScrollBarPanel.ScrollBar.ForceUpdate();
	}

	private void CreateCrystalBar(CrystalCaseManager.CrystalItemInfo crystalItemInfo, int bar_index)
	{
		// The first callback fills one bar. With no weapon info and an item sub-kind other than 4,
		// the bar gets the crystallized look. CrystalItemInfoBar lets ClickBar recover the entry
		// from the bar, and a bar matching m_selectItemInfo's unique number is highlighted.
		m_ScrollBarPanel.CreateAndSetBar(delegate(ItemBarBase bar, int idx)
		{
			bar.SetItem(crystalItemInfo.Bag.Value);
			bar.gameObject.AddComponent<CrystalItemInfoBar>().CrystalItemInfo = crystalItemInfo;
			if (crystalItemInfo.WeaponInfo == null)
			{
				if (crystalItemInfo.ItemElement.itemsubKind != 4)
				{
					CrystalCaseUtil.ChangeCrystallizeBar(bar, crystalItemInfo.CrystalCaseItemInfo);
				}
			}
			else
			{
				bar.SetWeaponUniqueInfo(crystalItemInfo.Bag.Value, crystalItemInfo.WeaponInfo);
			}
			if (crystalItemInfo.ClothInfo != null)
			{
				bar.SetClothUniqueInfo(crystalItemInfo.Bag.Value, crystalItemInfo.ClothInfo);
			}
			bar.gameObject.name = bar_index + Module.gwl<string>(1608236598u) + bar.gameObject.name;
			if (m_selectItemInfo != null && m_selectItemInfo.Bag.HasValue && m_selectItemInfo.Bag.Value.itemUniqueNo == crystalItemInfo.itemUniqueNo)
			{
				bar.ChangeSelectColor();
			}
		}, delegate(List<ItemBarBase> bars)
		{
			// Bars are appended in creation order, which keeps m_BarList indices matching page
			// positions.
			m_BarList.AddRange(bars.ToArray());
		}, 1, ItemBarBase.ResPath, this);
	}

	private void ClickBar(ItemBarBase selectBar)
	{
		if (selectBar == null)
		{
			return;
		}
		CrystalCaseManager.CrystalCaseItemInfo crystalCaseItemInfo = null;
		CrystalItemInfoBar crystalItemInfoBar = selectBar.GetComponent<CrystalItemInfoBar>();
		if (crystalItemInfoBar != null)
		{
			crystalCaseItemInfo = crystalItemInfoBar.CrystalItemInfo.CrystalCaseItemInfo;
		}
		// A bar without a CrystalItemInfoBar, such as the empty placeholder, leaves the selection
		// unchanged.
		if (crystalCaseItemInfo == null)
		{
			return;
		}
		// Bars are matched by instance ID. Every bar is reset to the normal color, and the
		// matching one sets m_selectIndex; for example, bar 2 on page index 1 with a page size of
		// 10 gives 12.
		int instanceID = selectBar.GetInstanceID();
		for (int i = 0; i < m_BarList.Count; i++)
		{
			m_BarList[i].ChangeNormalColor();
			if (m_BarList[i].GetInstanceID() == instanceID)
			{
				m_selectIndex = i + m_BarPageCtrl.NowPageAsIdx * CrystalCaseManager.DISP_MAX;
			}
		}
		selectBar.ChangeSelectColor();
		m_itemBarBaseObject.SetItem(crystalCaseItemInfo.Bag.Value);
		if (crystalCaseItemInfo.WeaponInfo != null)
		{
			m_itemBarBaseObject.SetWeaponUniqueInfo(crystalCaseItemInfo.Bag.Value, crystalCaseItemInfo.WeaponInfo);
			m_itemBarBaseObject.NormalMode();
		}
		else if (crystalCaseItemInfo.ItemElement.itemsubKind != 4)
		{
			CrystalCaseUtil.ChangeCrystallizeBar(m_itemBarBaseObject, crystalCaseItemInfo);
		}
		ItemDescription.ItemDescInfo itemDescInfo = ItemDescription.CreateDescription(crystalCaseItemInfo.ToFullItem(), CrystalCaseManager.inst.ChrStatPacket, CrystalCaseManager.inst.ItemStatusListPacket, true);
		m_itemDescPanel.DescText = itemDescInfo.desc + Module.gwn<string>(3238958533u);
		m_selectItemInfo = crystalCaseItemInfo;
		// The OK button is shown only while an item is selected. ClickNullBar hides it again.
		m_okButtonLabel.transform.parent.gameObject.SetActive(value: true);
		if (crystalCaseItemInfo.ClothInfo != null)
		{
			m_itemBarBaseObject.SetClothUniqueInfo(crystalCaseItemInfo.Bag.Value, crystalCaseItemInfo.ClothInfo);
		}
	}

	private void ClickNullBar()
	{
		m_itemBarBaseObject.NoItemMode();
		m_itemDescPanel.DescText = string.Empty;
		m_selectItemInfo = null;
		m_ScrollBarPanel.CreateAndSetBar(delegate
		{
		}, delegate(List<ItemBarBase> bars)
		{
			if (bars.Count > 0)
			{
				bars[0].NoItemModeAndSetText(StringTable.GetStringTable(StringTable.TableData.InventoryNoneReservedNoticeHeding));
			}
			m_ScrollBarPanel.ScrollReset(false);
		}, 1, ItemBarBase.ResPath, this);
		m_okButtonLabel.transform.parent.gameObject.SetActive(value: false);
	}

	private IEnumerator ClickOK()
	{
		ServerApiResult result = ServerApiResult.NullParameterTop;
		if (m_selectItemInfo == null)
		{
			yield break;
		}
		InventoryListResponsePacket.Bag bag = m_selectItemInfo.Bag.Value;
		// The panel's children stay hidden while the request runs. Each outcome below that shows
		// UI reactivates them, either directly or when its dialog closes.
		CommonUtilBase.SetChildActiveRecursively(base.gameObject, false);
		CommonUtilBase.CreateConnectDialog();
		// The request sends the selected item's unique number, a count of 1, the bag inventory
		// type and 0.
		yield return CommonApi.CrystalCaseRestoreStart(delegate(ServerApiResult apiResult)
		{
			result = apiResult;
		}, bag.itemUniqueNo, 1, InventoryType.BAG, 0);
		CommonUtilBase.DeleteConnectDialog();
		string ok = StringTable.GetStringTable(StringTable.TableData.CrystalCaseRestore);
		string message;
		// NoParameterTop is the success path. It shows the gain window, refreshes shortcuts, hides
		// this panel, updates the quest target with the item number and count, and asks the
		// manager to re-init the restore window.
		if (result == ServerApiResult.NoParameterTop)
		{
			message = StringTable.GetStringTable(StringTable.TableData.CrystalCaseRestore_Close);
			GainItemWindow.ShowGainItemWindow(message, true);
			CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
			CommonUtilBase.SetChildActiveRecursively(base.gameObject, true);
			base.gameObject.SetActive(value: false);
			QuestInfoPanelManager.Instance.SetTargetItemInfo(m_selectItemInfo.Bag.Value.itemNo, m_selectItemInfo.Bag.Value.itemCount);
			ReInitNpcRestoreWindow();
			yield break;
		}
		if (result == ServerApiResult.NoParameter)
		{
			message = StringTable.SystemUI1;
		}
		else if (result == ServerApiResult.NullParameter)
		{
			message = StringTable.GetStringTable(StringTable.TableData.Restore);
		}
		else
		{
			yield break;
		}
		m_backEventSkip = true;
		// The back key stays blocked until the player dismisses this dialog.
		OkWindowExec.Create(delegate(bool _ret)
		{
			m_backEventSkip = false;
			CommonUtilBase.SetChildActiveRecursively(base.gameObject, true);
		}, ok, message);
	}

	private void WindowClose()
	{
		// Resetting to page 1 means the next opening starts on the first page.
		PageReset();
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.NpcMain);
	}

	private void ChangeReInitReInitNpcMainWindow()
	{
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.ReInitNpcMain);
	}

	private void ReInitNpcRestoreWindow()
	{
		isReInit = true;
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.ReInitNpcRestoreItemSelect);
	}

	private void ChangeCloseWindow()
	{
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.Close);
	}

	private void ChangeUseItemCloseWindow()
	{
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.UseItemClose);
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Clicks on the close and OK buttons are recognized by their fixed object names. Any other
		// clicked object counts only if it carries an ItemBarBase.
		string name = component.name;
		if (name != null)
		{
			if (name == Module.gwl<string>(2377547677u))
			{
				WindowClose();
				yield break;
			}
			if (name == Module.gwm<string>(1026639725u))
			{
				StartCoroutine(ClickOK());
				yield break;
			}
		}
		ItemBarBase componentInBase = component.GetComponent<ItemBarBase>();
		if (componentInBase != null)
		{
			ClickBar(componentInBase);
		}
	}

	public void SortFilterClick()
	{
		ItemSortFilterWindow.SortFilterSettings sortFilterSettings = m_crystalSortFilterSettings;
		SortFilterUtil.ItemSortFilterUI windowType = SortFilterUtil.ItemSortFilterUI.CrystalCase_Crystallize;
		// The panel is hidden while the sort/filter window is open. The window's callback shows it
		// again and reloads the list.
		base.gameObject.SetActive(value: false);
		ItemSortFilterWindow.CreateCrystalCase(delegate(ItemSortFilterWindow.SortFilterSettings ret)
		{
			base.gameObject.SetActive(value: true);
			ChangeSortFilter(ret);
		}, sortFilterSettings, windowType);
	}

	private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
	{
		// The list is rebuilt by InitInfo, which gets the current category's settings through
		// GetSortFilterSetting rather than from this argument.
		StartCoroutine(InitInfo(isReInit: false));
	}

	public void PageReset()
	{
		m_BarPageCtrl.NowPage = 1;
	}

	public override void OnBackKey()
	{
		if (!m_backEventSkip)
		{
			WindowClose();
		}
	}

	public GameObject[] GetFocusObjList()
	{
		// The order here is the vertical focus order: pull-down, bars, page control, description,
		// then the close and OK buttons.
		List<GameObject> focusObjs = new List<GameObject>();
		if (CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			focusObjs.AddRange(m_PullDownListButton.GetFocusObjList());
		}
		foreach (ItemBarBase mBar in m_BarList)
		{
			focusObjs.Add(mBar.gameObject);
		}
		focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
		focusObjs.AddRange(m_itemDescPanel.GetFocusObjList());
		focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_okButtonLabel.transform.parent.gameObject);
		return focusObjs.ToArray();
	}

	private void SetFocus()
	{
		// The new focus component is created before the previous one is destroyed. Pressing submit
		// on an item bar moves focus to the OK button.
		UIFocusableComponent focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.Vertical, base.gameObject);
		if (m_focusCom != null)
		{
			UnityEngine.Object.Destroy(m_focusCom.gameObject);
		}
		focusCom.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null && focusedObject.GetComponent<ItemBarBase>() != null)
			{
				focusCom.SelectObject(m_okButtonLabel.transform.parent.gameObject, false);
			}
		};
		m_focusCom = focusCom;
	}

	private void OnCategorySelect(string str)
	{
		// A name matching no category falls back to ALL. The first category whose display name
		// matches is used.
		CrystalCaseManager.PullDownCategory pullDownCategory = CrystalCaseManager.PullDownCategory.ALL;
		foreach (KeyValuePair<CrystalCaseManager.PullDownCategory, string> item in GenericDictionaryExtention.GetEnumerable<CrystalCaseManager.PullDownCategory, string>(CrystalCaseManager.inst.CatNameDic))
		{
			if (item.Value == str)
			{
				pullDownCategory = item.Key;
				break;
			}
		}
		m_NowCategory = pullDownCategory;
		if (m_NowCategory != CrystalCaseManager.PullDownCategory.SORT_FILTER)
		{
			StartCoroutine(InitInfo(isReInit: false));
			return;
		}
		// SORT_FILTER does not reload right away. The list is rebuilt after the sort/filter window
		// returns.
		SortFilterClick();
	}
}
