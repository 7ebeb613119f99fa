/*
 * Shows the crystal case's cost items from the bag or the warehouse as a scrolling list of bars,
 * lets the player pick one, and sends the pick to the server to be crystallized. Awake and Start
 * build the bar pool, labels and pulldowns. InitInfo, a coroutine, then loads the item list
 * through ItemInfoUpdate, creates the bars, fetches per-item unique info, sorts, fills the bars
 * and restores the earlier selection. All of this shares the itemInfo list: bar views are refilled
 * from it starting at barList.topIndex. ClickBar records the chosen item and its unique number,
 * and ClickOK crystallizes that item and hands control back to CrystalCaseManager through a state
 * change.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Button clicks reach OnChildClick through the UiComponentControl components that Awake adds to
/// each button's parent, and they are told apart by GameObject name.
/// </summary>
public class CrystalCaseItemSelectMenu : UiPanelControl
{
	/// <summary>
	/// Prefab path passed to CreateAndSetBar whenever the bar list is rebuilt.
	/// </summary>
	private const string BarResourcePath = "ui/CrystalCase/CrystalItemBar";

	[SerializeField]
	private UILabel m_leftTitleLabel;

	[SerializeField]
	private UILabel m_rightTitleLabel;

	[SerializeField]
	private UILabel m_closeButtonLabel;

	[SerializeField]
	private UILabel m_okButtonLabel;

	[SerializeField]
	private BoxCollider m_boxcolOKButton;

	[SerializeField]
	private UISprite m_spriteOKButton;

	[SerializeField]
	private UILabel m_amountLabel;

	[SerializeField]
	private UILabel m_bagOrGarageButtonLabel;

	[SerializeField]
	private UILabel m_bagOrGarageNameLabel;

	[SerializeField]
	private UILabel m_categoryNameLabel;

	[SerializeField]
	private GameObject m_itemBarBaseCreatePoint;
	/// <summary>
	/// Created in Awake under m_itemBarBaseCreatePoint and used as the detail view of the selected
	/// item; ClickBar switches it to NoItemMode when nothing is selected.
	/// </summary>
	private ItemBarBase m_itemBarBaseObject;

	[SerializeField]
	private ItemDescPanel m_itemDescPanel;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;
	/// <summary>
	/// Reloaded from the saved CrystalCase_CostBag settings in InitInfo and ItemInfoUpdate.
	/// </summary>
	private ItemSortFilterWindow.SortFilterSettings m_costBagSortFilterSettings;
	/// <summary>
	/// Category picked in the pulldown; GetSortFilterSetting turns it into filter settings. It
	/// starts as ALL.
	/// </summary>
	private CrystalCaseManager.PullDownCategory m_NowCategory;

	[SerializeField]
	private UILabel m_SortLabel;
	[SerializeField]
	private PullDownListButton m_SortPullDownButton;
	/// <summary>
	/// Position in this list equals the SortKind value: Sort(kind) indexes it with (int)kind and
	/// Sort(string) casts a found index back to SortKind.
	/// </summary>
	private List<string> m_SortName;
	private SortFilterUtil.SortKind m_CurrentSortKind;

	[SerializeField]
	private ScrollBarPanelInfo scrollBarPanel;
	/// <summary>
	/// Pool of bar views; barList.list holds the views and topIndex is the itemInfo index shown in
	/// the top view.
	/// </summary>
	private ScrollBarList<CrystalItemBar> barList;
	/// <summary>
	/// Non-null while the "no item" placeholder bar is shown; UpdateScrollBar, UpdateScrollBarSync
	/// and ClickBar do nothing further when it is set.
	/// </summary>
	private CrystalItemBar notExistItemBar;

	// Sort、Filter反映済みの配列
	private List<CrystalCaseManager.CostItemInfo> itemInfo;


	/// <summary>
	/// バックキーイベントをスキップするかどうか
	/// </summary>
	private bool m_backEventSkip = false;

	/// <summary>
	/// 選択されたアイテムの情報
	/// </summary>
	private CrystalCaseManager.CrystalCaseItemInfo m_selectItemInfo = null;

	//Barの選択状態の保存
	private float m_selectIndex = 0f;
	/// <summary>
	/// m_selectIndex (scroll position in bar units) and m_selectBarIndex (view index) are saved by
	/// ClickBar and used by InitInfo to restore the scroll and the selection.
	/// </summary>
	private int m_selectBarIndex = 0;
	/// <summary>
	/// Set by UpdateScrollBar; its async unique-info callbacks compare against it to drop results
	/// for items no longer on screen.
	/// </summary>
	private int currentViewIndex; // BarViewできてるやつのindex（）

	/// <summary>
	/// panelのベースポジション
	/// </summary>
	private Vector3 basePosition;

	/// <summary>
	/// Assigned by SetFocus; ClickBar writes selectedObject on it, so LoadUniqueInfo (which calls
	/// SetFocus) runs before any ClickBar on a real bar in InitInfo and ReLoadItemList.
	/// </summary>
	private UIFocusableComponent m_focusCom;

	/// <summary>
	/// 現在使用中の倉庫or鞄に切り替え
	/// </summary>
	private bool isBag = true;

	/// <summary>
	/// Unique number of the selected weapon or cloth, -1 until one is picked; SetUniqueInfo and
	/// UpdateSelectColor compare against it to highlight the matching bar.
	/// </summary>
	private long m_selectUniqueNo = -1;

	/// <summary>
	/// Instantiates the panel prefab under the UI root and returns its component.
	/// </summary>
	public static CrystalCaseItemSelectMenu Create()
	{
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/CrystalCase/CrystalCaseItemSelectMenu").GetComponent<CrystalCaseItemSelectMenu>();
	}


	/// <summary>
	/// barList is built before its BarClickFunc is assigned. The panel's world position is stored
	/// last so InitInfo can put the panel back after ClickOK has moved it away.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		barList = new ScrollBarList<CrystalItemBar>();
		barList.Initialize(scrollBarPanel);

		m_NowCategory = CrystalCaseManager.PullDownCategory.ALL;
		// Lets a click on the OK button reach OnChildClick, which matches it by GameObject name.
		m_okButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CRYSTAL_CASE_ITEM_SELECT_TITLE);
		m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CRYSTALLIZE);
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_SortLabel.text = StringTable.GetStringTable(StringTable.TableData.SORT);

		// Scrolling refills the bar views from the new top index, and clicking a bar runs
		// ClickBar.
		scrollBarPanel.BarScrollFunc = UpdateScrollBar;
		barList.BarClickFunc = ClickBar;


		m_itemBarBaseObject = ItemBarBase.Create();
		m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
		m_itemBarBaseObject.transform.localPosition = Vector3.zero;
		m_itemBarBaseObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		m_categoryNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ITEM_CATEGORY);

		m_costBagSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();

		m_bagOrGarageNameLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG_OR_WAREHOUSE);
		m_bagOrGarageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG);
		m_bagOrGarageButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CRYSTALLIZE);

		// InitInfo restores this Y value because ClickOK moves the panel to local Y 1000 after a
		// successful crystallize.
		basePosition = transform.position;
	}

	/// <summary>
	/// The category pulldown is set up only in new filter/sort mode; otherwise InitInfo destroys
	/// it. The sort pulldown gets three names, and picking one calls Sort(string).
	/// </summary>
	private void Start()
	{
		if (CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			var catNameList = new List<string>();
			catNameList.Add(StringTable.GetStringTable(StringTable.TableData.PULLDOWN_ALL));
			catNameList.Add(StringTable.GetStringTable(StringTable.TableData.PULLDOWN_WEAPON));
			catNameList.Add(StringTable.GetStringTable(StringTable.TableData.PULLDOWN_ARMOR));

			m_PullDownListButton.Init(catNameList, ButtonClick);
			m_PullDownListButton.PermitSameSelect = true;
		}

		m_SortName = new List<string>();
		// Inserting at 0, 1 and 2 into an empty list keeps these exact positions, which must match
		// the SortKind values.
		m_SortName.Insert(0, StringTable.GetStringTable(StringTable.TableData.SORT_RARITY));
		m_SortName.Insert(1, StringTable.GetStringTable(StringTable.TableData.SORT_CATEGORY));
		m_SortName.Insert(2, StringTable.GetStringTable(StringTable.TableData.SORT_NAME));

		if (m_SortPullDownButton != null)
			m_SortPullDownButton.Init(m_SortName, Sort);
	}

	/// <summary>
	/// With isReInit false, the selection, the bag/warehouse choice and the sort label are reset.
	/// With true, the previous m_selectIndex, m_selectBarIndex and isBag are kept so the list comes
	/// back where it was.
	/// </summary>
	public System.Collections.IEnumerator InitInfo(bool isReInit)
	{
		if (!isReInit)
		{
			m_selectIndex = 0f;
			m_selectBarIndex = 0;

			isBag = true;
			m_bagOrGarageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG);

			m_SortPullDownButton.ButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SORT_RARITY);
		}

		// Full when the crystal count reaches capacity, e.g. 20 of 20; then the OK button is
		// disabled and every filled bar shows the case-full text.
		var isCaseFull = CrystalCaseManager.inst.CrystalItemList.Length >= CrystalCaseManager.inst.CrystalItemListCapacity;

		m_amountLabel.text = string.Format("{0}:{1}/{2}", StringTable.GetStringTable(StringTable.TableData.CRYSTAL_CASE_CAPACITY),
												CrystalCaseManager.inst.CrystalItemList.Length,
												CrystalCaseManager.inst.CrystalItemListCapacity);

		// Unity's overloaded == makes a destroyed object compare equal to null, so later calls
		// skip the Destroy.
		if (!CrystalCaseManager.inst.IsUseNewFilterSort && m_PullDownListButton != null)
		{
			Destroy(m_PullDownListButton.gameObject);
		}

		// 一旦 Bagのコストアイテムに絞る
		m_costBagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.CrystalCase_CostBag);

		ItemInfoUpdate();
		if (itemInfo.Count > 0)
		{
			// SetItemInfo
			barList.CreateAndSetBar((bar, index) => { }, itemInfo.Count, BarResourcePath);

			enableDecideButton(!isCaseFull);

			// Blocks the back key while loading; LoadUniqueInfo clears it at its end, and it is
			// cleared again below.
			m_backEventSkip = true;
			// m_selectIndex is in bar units, e.g. ClickBar saved scrollValue 300 / barSizeOnScroll
			// 100 = 3, so the list scrolls back three bars; negative values are clamped to 0.
			barList.RepositionBarCount(Math.Max(m_selectIndex, 0f));

			// Rebuilds itemInfo, requests unique info for the visible range and sets up focus
			// before the sort runs.
			yield return LoadUniqueInfo();

			// 並べ替え
			CurrentKindSort();

			// スクロールの表示更新
			yield return UpdateScrollBarSync(barList.topIndex);

			// Keeps the restored index inside the bar list, e.g. a saved index of 7 with only 5
			// bars becomes 4.
			if (m_selectBarIndex >= barList.listCount)
			{
				m_selectBarIndex = barList.listCount - 1;
			}

			//選択状態の復元
			ClickBar(barList.list[m_selectBarIndex].gameObject);
		}
		else
		{
			// なにもなかったらバーを空にする
			CreateNoneItemBar();
		}

		m_backEventSkip = false;

		// Puts the panel back at its base Y in case ClickOK moved it.
		TransformExtend.SetLocalPosY(transform, basePosition.y);
	}

	/// <summary>
	/// New mode builds a filtered list from the manager using the category filter and isBag; old
	/// mode copies the bag or warehouse list. Either way itemInfo is a new List, so sorting it
	/// leaves the manager's order as it is. In new mode, a null filter leaves itemInfo unchanged.
	/// The source order is what the RARITY sort shows.
	/// </summary>
	private void ItemInfoUpdate()
	{
		if (CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			if (GetSortFilterSetting() != null)
			{
				m_costBagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.CrystalCase_CostBag);
				itemInfo = new List<CrystalCaseManager.CostItemInfo>(CrystalCaseManager.inst.CreateBagCostItemFilterList(GetSortFilterSetting(), isBag));
			}

			return;
		}

		itemInfo = new List<CrystalCaseManager.CostItemInfo>(isBag ? CrystalCaseManager.inst.BagCostItemList : CrystalCaseManager.inst.WareHouseCostItemList);
	}

	/// <summary>
	/// IEnumeratorじゃないとつらみテッテレー
	/// BarRecreate時に使用する
	/// </summary>
	/// <returns></returns>
	private IEnumerator ReLoadItemList()
	{
		// Used after a bag/warehouse switch or a category change. Unlike InitInfo, it selects the
		// first bar and ends with a forced re-sort by the current kind, which resets the scroll
		// and selects the first bar again.
		ItemInfoUpdate();
		if (itemInfo.Count > 0)
		{
			barList.CreateAndSetBar((bar, index) => { }, itemInfo.Count, BarResourcePath);

			var isCaseFull = CrystalCaseManager.inst.CrystalItemList.Length >= CrystalCaseManager.inst.CrystalItemListCapacity;

			enableDecideButton(!isCaseFull);

			// スクロールの表示更新
			UpdateScrollBar(barList.topIndex);

			yield return LoadUniqueInfo();

			//選択状態の復元
			ClickBar(barList.list[0].gameObject);
		}
		else
		{
			// なにもなかったらバーを空にする
			CreateNoneItemBar();
		}

		// forceSort true makes Sort run even though the kind has not changed.
		Sort(m_CurrentSortKind, true);
	}

	/// <summary>
	/// Shows the connect dialog and blocks the back key, rebuilds itemInfo, and requests unique
	/// info for indices from topIndex up to ViewMax, e.g. topIndex 3 and ViewMax 8 covers 3 to 7.
	/// Entries that already have both weapon and cloth info, null entries and entries with bag
	/// itemNo 0 get no request.
	/// </summary>
	private IEnumerator LoadUniqueInfo()
	{
		CommonUtilBase.CreateConnectDialog();
		m_backEventSkip = true;

		if (itemInfo != null)
		{
			// Cleared first, so in new mode with a null filter (where ItemInfoUpdate keeps the
			// list) itemInfo ends up empty.
			itemInfo.Clear();
		}

		ItemInfoUpdate();

		// UniqueInfo取得していない場合は取得
		var index = barList.topIndex;
		for (; index < barList.ViewMax; ++index)
		{
			if (itemInfo.Count <= index)
				break;

			if (itemInfo[index] == null)
				continue;

			if (itemInfo[index].WeaponInfo != null && itemInfo[index].ClothInfo != null)
				continue;

			var bag = itemInfo[index].Bag;

			if (bag.Value.itemNo == 0)
			{
				continue;
			}

			// Copies the loop index so each callback writes to its own entry; a lambda that
			// captured the for variable would see its later value.
			var targetIndex = index;
			CrystalCaseManager.inst.GetItemUniqueInfoNotServer((enable, wepPacket, clothPacket) =>
			{
				if (!enable)
				{
					return;
				}
				itemInfo[targetIndex].WeaponInfo = wepPacket;
				itemInfo[targetIndex].ClothInfo = clothPacket;
			}, bag.Value, null);
		}

		m_backEventSkip = false;
		CommonUtilBase.DeleteConnectDialog();

		// Builds a new focus component from the current bars, then links the bars between the sort
		// button and OK.
		SetFocus();
		UpdateFocus();

		yield break;
	}

	/// <summary>
	/// The placeholder is created only once, because notExistItemBar stays set. Creating it
	/// destroys all bars and resets the scroll. The OK button is disabled on every call.
	/// </summary>
	private void CreateNoneItemBar()
	{
		if (notExistItemBar == null)
		{
			barList.AllBarDestroy();
			notExistItemBar = barList.CreateAddBar("ExNullBar");
			notExistItemBar.NoItemModeAndSetText(StringTable.GetStringTable(StringTable.TableData.NO_ITEM));
			barList.ScrollReset();
		}

		enableDecideButton(false);
	}

	/// <summary>
	/// スクロールバーの表示を更新
	/// </summary>
	/// <param name="startIndex">現時点で表示する一番上のバーのindex</param>
	private void UpdateScrollBar(int startIndex)
	{
		// Fills each bar view with the next displayable entry. Null entries and entries with
		// itemNo 0 are skipped without using up a bar, so with topIndex 0 and entry 1 null, bar 0
		// shows entry 0 and bar 1 shows entry 2. Once itemInfo runs out, the remaining views keep
		// their old content.
		if (notExistItemBar != null)
			return;

		var isCaseFull = CrystalCaseManager.inst.CrystalItemList.Length >= CrystalCaseManager.inst.CrystalItemListCapacity;

		// Recorded before the loop so the callbacks below can tell whether their index is still on
		// screen.
		currentViewIndex = startIndex;

		//バー表示
		foreach (var bar in barList.list)
		{
			if (itemInfo.Count <= startIndex)
			{
				break;
			}

			if (itemInfo[startIndex] == null)
			{
				startIndex += 1;
				continue;
			}
			var bag = itemInfo[startIndex].Bag;
			var data = bag.Value;
			if (data.itemNo == 0)
			{
				startIndex += 1;
				continue;
			}

			bar.CostItemInfo = itemInfo[startIndex];

			// Only disables bars; nothing here re-enables a bar when the case is not full.
			if (isCaseFull)
			{
				bar.DisableSelect(StringTable.GetStringTable(StringTable.TableData.CRYSTAL_CASE_FULL));
			}

			// Cached unique info is shown at once; otherwise the base item is shown now and the
			// unique info is requested.
			if (itemInfo[startIndex].WeaponInfo != null || itemInfo[startIndex].ClothInfo != null )
			{
				SetUniqueInfo(bar, startIndex);
			}
			else
			{
				bar.SetItem(bag.Value);

				// Fixed copies for the callback, since startIndex keeps advancing through the
				// loop.
				var index = startIndex;

				var tempBar = bar;
				CrystalCaseManager.inst.GetItemUniqueInfoNotServer((enable, wepPacket, clothPacket) =>
				{
					if (!enable)
					{
						return;
					}

					// Accepts only indices in [currentViewIndex, currentViewIndex + ViewMax), e.g.
					// 10 to 15 for view index 10 and ViewMax 6. A result outside that range is
					// dropped because the bar may now show another item.
					if (currentViewIndex > index)
						return;

					if (currentViewIndex + barList.ViewMax <= index)
						return;

					itemInfo[index].WeaponInfo = wepPacket;
					itemInfo[index].ClothInfo = clothPacket;

					SetUniqueInfo(tempBar, index);
				}, itemInfo[index].Bag.Value, null);
			}

			// Move to the next item for each bar handled; skipped items advance the index before
			// continue.
			startIndex += 1;
		}
	}

	/// <summary>
	/// スクロールバーの表示を更新
	/// </summary>
	/// <param name="startIndex">現時点で表示する一番上のバーのindex</param>
	private IEnumerator UpdateScrollBarSync(int startIndex)
	{
		// Same bar filling as UpdateScrollBar, wrapped in the connect dialog, for use by InitInfo.
		// It leaves currentViewIndex untouched, and its callback stores the result without the
		// view-window check.
		if (notExistItemBar != null)
			yield break;

		CommonUtilBase.CreateConnectDialog();

		var isCaseFull = CrystalCaseManager.inst.CrystalItemList.Length >= CrystalCaseManager.inst.CrystalItemListCapacity;

		//バー表示
		foreach (var bar in barList.list)
		{
			if (itemInfo.Count <= startIndex)
			{
				break;
			}

			if (itemInfo[startIndex] == null)
			{
				startIndex += 1;
				continue;
			}
			var bag = itemInfo[startIndex].Bag;
			var data = bag.Value;
			if (data.itemNo == 0)
			{
				startIndex += 1;
				continue;
			}

			bar.CostItemInfo = itemInfo[startIndex];

			if (isCaseFull)
			{
				bar.DisableSelect(StringTable.GetStringTable(StringTable.TableData.CRYSTAL_CASE_FULL));
			}

			if (itemInfo[startIndex].WeaponInfo != null || itemInfo[startIndex].ClothInfo != null)
			{
				SetUniqueInfo(bar, startIndex);
			}
			else
			{
				bar.SetItem(bag.Value);

				var index = startIndex;

				var tempBar = bar;
				CrystalCaseManager.inst.GetItemUniqueInfoNotServer((enable, wepPacket, clothPacket) =>
				{
					if (!enable)
					{
						return;
					}

					itemInfo[index].WeaponInfo = wepPacket;
					itemInfo[index].ClothInfo = clothPacket;

					SetUniqueInfo(tempBar, index);
				}, itemInfo[index].Bag.Value, null);
			}

			startIndex += 1;
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// barのUniqueInfo更新
	/// </summary>
	/// <param name="bar"></param>
	/// <param name="infoIndex"></param>
	private void SetUniqueInfo(CrystalItemBar bar, int infoIndex)
	{
		// Weapon info is used before cloth info. The bar is highlighted when its inUniqueNo equals
		// m_selectUniqueNo. Cloth with itemsubKind 4 is colored but gets no SetClothUniqueInfo
		// call. Entries with neither kind of info are left unchanged.
		if (itemInfo[infoIndex].WeaponInfo != null)
		{
			if(itemInfo[infoIndex].WeaponInfo.inUniqueNo == m_selectUniqueNo)
			{
				bar.ChangeSelectColor();
			}
			else
			{
				bar.ChangeNormalColor();
			}
			bar.SetWeaponUniqueInfo(itemInfo[infoIndex].Bag.Value, itemInfo[infoIndex].WeaponInfo);
		}
		else if (itemInfo[infoIndex].ClothInfo != null)
		{
			if (itemInfo[infoIndex].ClothInfo.inUniqueNo == m_selectUniqueNo)
			{
				bar.ChangeSelectColor();
			}
			else
			{
				bar.ChangeNormalColor();
			}

			if (itemInfo[infoIndex].ItemElement.itemsubKind == 4)
				return;

			bar.SetClothUniqueInfo(itemInfo[infoIndex].Bag.Value, itemInfo[infoIndex].ClothInfo);
		}
	}

	/// <summary>
	/// Runs as a coroutine so ClickOK and SwitchBagOrGrage can wait on server calls.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// The clicked object's name is compared with string-table entries: entry 8 of CRYSTAL_CASE
		// starts ClickOK, entry 17 closes, and COMMON entry 77 switches bag/warehouse. Other names
		// do nothing.
		var name = component.name;
		if (name == null)
		{
			yield break;
		}

		if (name == StringTable.Get(STRING_CATEGORY.CRYSTAL_CASE, 8u))
		{
			StartCoroutine(ClickOK());
			yield break;
		}

		if (name == StringTable.Get(STRING_CATEGORY.CRYSTAL_CASE, 17u))
		{
			WindowClose();

			yield break;
		}

		if (name == StringTable.Get(STRING_CATEGORY.COMMON, 77u))
		{
			StartCoroutine(SwitchBagOrGrage());

			yield break;
		}
	}

	private void ClickBar(GameObject selectBar)
	{
		// With the placeholder shown or no bar, the detail panel is cleared and the saved
		// selection reset to 0, so a later InitInfo starts from the top.
		if (notExistItemBar != null || selectBar == null)
		{
			m_itemDescPanel.DescText = string.Empty;
			m_itemBarBaseObject.NoItemMode();
			m_itemBarBaseObject.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.NOT_SELECTED);
			m_selectItemInfo = null;

			m_selectIndex = 0f;
			m_selectBarIndex = 0;
			return;
		}

		CrystalCaseManager.CrystalCaseItemInfo info = null;
		var bar = selectBar.GetComponent<CrystalItemBar>();

		if (bar != null)
		{
			info = bar.CostItemInfo.CrystalCaseItemInfo;
		}

		// A bar without case item info is ignored and the previous selection stays.
		if (info == null)
			return;

		m_focusCom.selectedObject = selectBar;
		m_itemBarBaseObject.NormalMode();

		//選択されたアイテムの処理
		m_itemBarBaseObject.SetItem(info.Bag.Value);

		if (info.WeaponInfo != null)
		{
			m_itemBarBaseObject.SetWeaponUniqueInfo(info.Bag.Value, info.WeaponInfo);
			// The selection is keyed by unique number rather than bar index, so the highlight
			// follows the item as views are reused while scrolling.
			m_selectUniqueNo = info.WeaponInfo.inUniqueNo;
		}
		else if (info.ClothInfo != null)
		{
			// Cloth with itemsubKind 4 still records its unique number but skips
			// SetClothUniqueInfo, matching SetUniqueInfo.
			if (info.ItemElement.itemsubKind != 4)
			{
				m_itemBarBaseObject.SetClothUniqueInfo(info.Bag.Value, info.ClothInfo);
			}
			m_selectUniqueNo = info.ClothInfo.inUniqueNo;
		}

		// The description is built from the full item plus the manager's character and item status
		// packets, and a fixed COMMON_SELECT string is appended.
		var desc = ItemDescription.CreateDescription(info.ToFullItem(), CrystalCaseManager.inst.ChrStatPacket, CrystalCaseManager.inst.ItemStatusListPacket, true);
		m_itemDescPanel.DescText = desc.desc + StringTable.Get(STRING_CATEGORY.COMMON_SELECT, 15u);

		m_selectItemInfo = info;

		//barの選択インデックスを記録する
		m_selectBarIndex = barList.FindIndex(bar);
		// Stored in bar units, e.g. scrollValue 250 / barSizeOnScroll 50 = 5.0, for
		// RepositionBarCount in InitInfo.
		m_selectIndex = scrollBarPanel.ScrollBar.scrollValue / barList.barSizeOnScroll;

		UpdateSelectColor(barList.topIndex);
	}

	private void UpdateSelectColor(int startIndex)
	{
		// Maps bar k to itemInfo[startIndex + k] directly. Entries with neither weapon nor cloth
		// info leave that bar's color unchanged.
		foreach (var bar in barList.list)
		{
			if (itemInfo[startIndex].WeaponInfo != null)
			{
				if(itemInfo[startIndex].WeaponInfo.inUniqueNo == m_selectUniqueNo)
				{
					bar.ChangeSelectColor();
				}
				else
				{
					bar.ChangeNormalColor();
				}
			}
			else if (itemInfo[startIndex].ClothInfo != null)
			{
				if(itemInfo[startIndex].ClothInfo.inUniqueNo == m_selectUniqueNo)
				{
					bar.ChangeSelectColor();
				}
				else
				{
					bar.ChangeNormalColor();
				}
			}

			++startIndex;
		}
	}

	private IEnumerator ClickOK()
	{
		// Does nothing until a bar with case item info has been clicked.
		if (m_selectItemInfo == null)
			yield break;

		m_backEventSkip = true;
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		CommonUtilBase.CreateConnectDialog();

		// Starts as ERROR, so any result other than SUCCESS takes the failure popup path.
		var result = ServerApiResult.ERROR;
		var bag = m_selectItemInfo.Bag.Value;

		// Crystallizes one unit of the selected item by its unique number, from the bag or the
		// warehouse as isBag says.
		yield return CommonApi.CrystalCaseCrystallizeStart(arg_ => result = arg_, bag.itemUniqueNo, 1, isBag ? InventoryType.BAG : InventoryType.WAREHOUSE, 0);

		CommonUtilBase.DeleteConnectDialog();

		var strTitle = StringTable.GetStringTable(StringTable.TableData.CRYSTALLIZE);
		var strPopUpMessage = StringTable.GetStringTable(StringTable.TableData.CRYSTALLIZE_COMPLETE);

		if (result != ServerApiResult.SUCCESS)
		{
			if (result == ServerApiResult.ITEM_IS_LOCKED)
			{
				strPopUpMessage = StringTable.GetStringTable(StringTable.TableData.ITEM_LOCKED);
			}
			else if (result == ServerApiResult.ITEM_HAS_ANGEL_BLOOD)
			{
				strPopUpMessage = StringTable.GetStringTable(StringTable.TableData.CANNOT_CRYSTALLIZE);
			}
			else
			{
				strPopUpMessage = StringTable.SystemUI1; //ネットワークエラー画面
			}

			// On failure the panel stays, and closing the popup shows its children again and
			// re-enables the back key.
			OkWindowExec.Create(_ret =>
			{
				m_backEventSkip = false;
				CommonUtilBase.SetChildActiveRecursively(gameObject, true);
			}, strTitle, strPopUpMessage);

			yield break;
		}

		GainItemWindow.ShowGainItemWindow(strPopUpMessage, true);

		CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());//クリスタル化した時にショートカットを外す

		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
		// Hidden and moved to local Y 1000; InitInfo puts it back at basePosition.y.
		gameObject.SetActive(false);
		TransformExtend.SetLocalPosY(transform, 1000f);

		//ゲット報酬の作成（クリスタル）
		var selectBag = m_selectItemInfo.Bag.Value;
		// The item count is passed negated, e.g. 3 becomes -3, as the amount removed.
		QuestInfoPanelManager.Instance.SetTargetItemInfo(selectBag.itemNo, -selectBag.itemCount);
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.ReInitNpcCrystallizeItemSelect);
	}

	/// <summary>
	/// Besides graying the label and sprite, turning off the collider stops clicks from reaching
	/// the OK button.
	/// </summary>
	private void enableDecideButton(bool _enable)
	{
		if (_enable)
		{
			m_okButtonLabel.color = Color.white;
			m_spriteOKButton.color = Color.white;
			m_boxcolOKButton.enabled = true;
		}
		else
		{
			m_okButtonLabel.color = Color.gray;
			m_spriteOKButton.color = Color.gray;
			m_boxcolOKButton.enabled = false;
		}
	}

	/// <summary>
	/// 切り替えボタンの処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator SwitchBagOrGrage()
	{
		// Toggles the source and relabels the button; ReLoadItemList then rebuilds the list
		// through ItemInfoUpdate.
		isBag = !isBag;

		if (isBag)
		{
			m_bagOrGarageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BAG);
		}
		else
		{
			m_bagOrGarageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE);
		}

		itemInfo = new List<CrystalCaseManager.CostItemInfo>(isBag ? CrystalCaseManager.inst.BagCostItemList : CrystalCaseManager.inst.WareHouseCostItemList);

		yield return ReLoadItemList();
	}

	/// <summary>
	/// 完全にウィンドウを閉じる処理
	/// </summary>
	private void WindowClose()
	{
		// Closing is done by moving the manager to NpcMain rather than destroying the panel here.
		CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.NpcMain);
	}

	//===================================================
	//  UiPanelControlインタフェース処理
	//===================================================
	public override void OnBackKey()
	{
		// Back key is ignored while loading or while a crystallize request is pending.
		if (m_backEventSkip)
			return;

		WindowClose();
	}

	/// <summary>
	/// ソートを行う
	/// </summary>
	/// <param name="kind"></param>
	private void Sort(SortFilterUtil.SortKind kind, bool forceSort = false)
	{
		// Picking the current kind again does nothing unless forced; a new kind updates the
		// pulldown label from m_SortName.
		if (m_CurrentSortKind == kind)
		{
			if (!forceSort)
				return;
		}
		else
		{
			m_SortPullDownButton.ButtonLabel.text = m_SortName[(int)kind];
		}

		m_CurrentSortKind = kind;

		var currentKind = m_CurrentSortKind;

		if (currentKind == SortFilterUtil.SortKind.RARITY)
		{
			// RARITY is the source order, so the list is simply rebuilt.
			ItemInfoUpdate();
		}
		else if (currentKind == SortFilterUtil.SortKind.CATEGORY)
		{
			// Same kind sorts by itemNo ascending, kind 4 goes after every other kind, and other
			// kinds sort ascending, e.g. kinds 4, 1, 5 become 1, 5, 4.
			itemInfo.Sort((a, b) =>
			{
				if (a.ItemElement.itemKind == b.ItemElement.itemKind)
				{
					return a.ItemElement.itemNo - b.ItemElement.itemNo;
				}

				if (a.ItemElement.itemKind == 4)
				{
					return 1;
				}
				else if (b.ItemElement.itemKind == 4)
				{
					return -1;
				}

				return a.ItemElement.itemKind - b.ItemElement.itemKind;
			});
		}
		else if (currentKind == SortFilterUtil.SortKind.ALPHABET_ASC)
		{
			// Uses hurigana, or jpName when hurigana is empty, compared ordinally. Equal names of
			// the same kind sort by itemNo; equal names of different kinds compare as 0.
			itemInfo.Sort((a, b) =>
			{
				// 併用の場合はHurigana使用
				var nameA = a.ItemElement.hurigana;
				if (a.ItemElement.hurigana == string.Empty)
					nameA = a.ItemElement.jpName;

				var nameB = b.ItemElement.hurigana;
				if (b.ItemElement.hurigana == string.Empty)
					nameB = b.ItemElement.jpName;

				var resultName = String.Compare(nameA, nameB, StringComparison.Ordinal);
				
				// 同じ名前の場合はitemNoで昇順にする
				if (resultName == 0 && a.ItemElement.itemKind == b.ItemElement.itemKind)
				{
					return a.ItemElement.itemNo - b.ItemElement.itemNo;
				}

				return resultName;
			});
		}

		// After re-sorting, the list scrolls to the top, the views are refilled and the first bar
		// is selected.
		barList.ScrollReset();
		UpdateScrollBar(barList.topIndex);

		ClickBar(barList.list[0].gameObject);
	}

	/// <summary>
	/// 現在選択されている種類でのソートを行う
	/// </summary>
	private void CurrentKindSort()
	{
		// Same comparators as Sort but with no label, scroll or selection change; any other kind,
		// RARITY included, rebuilds the source order.
		var currentKind = m_CurrentSortKind;

		if (currentKind == SortFilterUtil.SortKind.CATEGORY)
		{
			itemInfo.Sort((a, b) =>
			{
				if (a.ItemElement.itemKind == b.ItemElement.itemKind)
				{
					// CategoryでソートしたものはitemNoでソートを通す
					return a.ItemElement.itemNo - b.ItemElement.itemNo;
				}

				if (a.ItemElement.itemKind == 4)
				{
					return 1;
				}
				else if (b.ItemElement.itemKind == 4)
				{
					return -1;
				}

				return a.ItemElement.itemKind - b.ItemElement.itemKind;
			});
		}
		else if (currentKind == SortFilterUtil.SortKind.ALPHABET_ASC)
		{
			itemInfo.Sort((a, b) =>
			{
				// 併用の場合はHurigana使用
				var nameA = a.ItemElement.hurigana;
				if (a.ItemElement.hurigana == string.Empty)
					nameA = a.ItemElement.jpName;

				var nameB = b.ItemElement.hurigana;
				if (b.ItemElement.hurigana == string.Empty)
					nameB = b.ItemElement.jpName;

				var resultName = string.Compare(nameA, nameB, StringComparison.Ordinal);

				// 名前が同じ場合はitemNoでのソートに移行
				if (resultName == 0 && a.ItemElement.itemKind == b.ItemElement.itemKind)
				{
					return a.ItemElement.itemNo - b.ItemElement.itemNo;
				}

				return resultName;
			});
		}
		else
		{
			ItemInfoUpdate();
		}
	}

	/// <summary>
	/// Inseret用のFilter設定を取得する。
	/// 
	/// </summary>
	/// <returns></returns>
	private ItemSortFilterWindow.SortFilterSettings GetSortFilterSetting()
	{
		// Returns a fresh settings object: cloth only for ARMOR, weapon only for WEAPON, all
		// filters on for ALL, and null for any other category.
		ItemSortFilterWindow.SortFilterSettings ret = null;
		if( m_NowCategory == CrystalCaseManager.PullDownCategory.ARMOR )
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllOFF();
			ret.ClothFilterFlg = true;
		}
		else if (m_NowCategory == CrystalCaseManager.PullDownCategory.WEAPON)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllOFF();
			ret.WeaponFilterFlg = true;
		}
		else if (m_NowCategory == CrystalCaseManager.PullDownCategory.ALL)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllON();
		}
		return ret;
	}

	public GameObject[] GetFocusObjList()
	{
		// Focus order: switch button, category pulldown (new mode only), sort pulldown, bars,
		// close, description panel, OK.
		var objList = new List<GameObject>();
		objList.Add(m_bagOrGarageButtonLabel.transform.parent.gameObject);
		if (CrystalCaseManager.inst.IsUseNewFilterSort)
		{
			objList.AddRange(m_PullDownListButton.GetFocusObjList());
		}
		objList.AddRange(m_SortPullDownButton.GetFocusObjList());
		objList.AddRange(barList.GetFocusList());
		objList.Add(m_closeButtonLabel.transform.parent.gameObject);
		objList.AddRange(m_itemDescPanel.GetFocusObjList());
		objList.Add(m_okButtonLabel.transform.parent.gameObject);

		return objList.ToArray();
	}

	private void SetFocus()
	{
		var focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(),
			UIFocusableComponent.OperationMode.VerticalAndHorizontal, gameObject);
		// Submit on an item bar moves focus to the OK button.
		focusCom.onSubmitKeyAction = focusedObject =>
			{
				if (focusedObject != null)
				{
					if (focusedObject.GetComponent<ItemBarBase>() != null)
					{
						focusCom.SelectObject(m_okButtonLabel.transform.parent.gameObject, false);
					}
				}
			};
		m_focusCom = focusCom;
		barList.SetFocusMoveAction(m_focusCom);
	}

	private void UpdateFocus()
	{
		// Clears old links so the rebuilt bars link up to the sort button and down to OK.
		m_focusCom.ResetItemLinkElem();
		barList.SetFocusLink(m_focusCom, m_SortPullDownButton.ButtonObj, m_okButtonLabel.transform.parent.gameObject);
	}

	/// <summary>
	/// ドロップダウンの項目が決定されたときの処理
	/// </summary>
	/// <param name="str"></param>
	private void ButtonClick(string str)
	{
		// Maps the chosen display name back to a category through CatNameDic; with several matches
		// the last wins, and with none the category is ALL.
		var nextCat = CrystalCaseManager.PullDownCategory.ALL;

		// 日本語を参照してカテゴリを決定する
		foreach (var cat in GenericDictionaryExtention.GetEnumerable(CrystalCaseManager.inst.CatNameDic))
		{
			if (cat.Value == str)
			{
				nextCat = cat.Key;
			}
		}

		m_NowCategory = nextCat;

		StartCoroutine(ReLoadItemList());
	}

	private void Sort(string name)
	{
		// The index found in m_SortName is cast to SortKind; a name not in the list gives -1.
		Sort((SortFilterUtil.SortKind)m_SortName.FindIndex(it => it.CompareTo(name) == 0), false);
	}
}
