/*
 * A Unity panel lists the items stored in the element case, shows the chosen one's description and
 * a preview bar, and withdraws it to the inventory when OK is pressed. Create builds the panel.
 * Awake sets the labels, the preview bar and the page callback, and Start fills the category
 * pull-down when the manager's new filter/sort is on. InitInfo builds the item list, either
 * filtered through GetSortFilterSetting or in full, moves the manager's selected item to the
 * front, and runs PageUpdateTask. PageUpdateTask fetches weapon or cloth details for the visible
 * entries, builds one bar per entry and selects one. Clicks are dispatched by GameObject name.
 * m_backEventSkip blocks the back key while requests, page builds or dialogs are pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Awake adds UiComponentControl to the OK and close buttons and points them back at this panel;
/// the OnChildClick override then dispatches those clicks and bar clicks.
/// </summary>
public class ElementCaseItemRestoreMenu : UiPanelControl
{
	/// <summary>
	/// 名前非表示・クロス情報非表示のアイテムサブ種別
	/// </summary>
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
	private ItemDescPanel m_itemDescPanel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

    [SerializeField]
    private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private GameObject m_itemBarBaseCreatePoint;

	[SerializeField]
	private PullDownListButton m_PullDownListButton;

    /// <summary>
    /// Holds the bars of the page on screen, in creation order; PageUpdateTask clears it, and the
    /// completion callback of CreateAndSetBar refills it.
    /// </summary>
    private List<ItemBarBase> m_BarList = new List<ItemBarBase>();

    /// <summary>
    /// While true, OnBackKey does nothing; it is set during page builds, the withdraw request and
    /// the result dialog.
    /// </summary>
    private bool m_backEventSkip = false;

    /// <summary>
    /// Absolute index into m_infoItemMetaList of the selected bar, set by ClickBar; stays -1 until
    /// the first selection.
    /// </summary>
    private int m_selectIndex = -1;

    /// <summary>
    /// The preview bar beside the description; it is created once in Awake and restyled on every
    /// selection.
    /// </summary>
    private ItemBarBase m_itemBarBaseObject;

    /// <summary>
    /// The item that ClickOK withdraws; it is null after ClickNullBar, and ClickOK then returns at
    /// once.
    /// </summary>
    private ElementCaseManager.ElementCaseItemInfo m_selectItemInfo;

    /// <summary>
    /// The focus component from the last SetFocus call; it is replaced on each page build.
    /// </summary>
    private UIFocusableComponent m_focusCom;

    /// <summary>
    /// クリスタルの現在のソート、フィルターの設定
    /// </summary>
    private ItemSortFilterWindow.SortFilterSettings m_crystalSortFilterSettings;

    //NowのPullDownの状態
    private ElementCaseManager.PullDownCategory m_NowCategory;

    // アイテム情報メタリスト.
    private List<object> m_infoItemMetaList = new List<object>();

	/// <summary>
	/// 生成時に呼び出してください。
	/// </summary>
	public static ElementCaseItemRestoreMenu Create()
	{
		// Instantiates the prefab at ELEMENT_CASE_ITEM_RESTORE_MENU_PATH under the UI root and
		// returns this script from it.
		ElementCaseItemRestoreMenu baseScript =
			CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, GameConstants.ELEMENT_CASE_ITEM_RESTORE_MENU_PATH).GetComponent<ElementCaseItemRestoreMenu> ();
		return baseScript;
	}
 
    /// <summary>
    /// 親クラスのAwake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // ALL is the default, so GetSortFilterSetting returns an all-on filter until the pull-down
        // picks another category.
        m_NowCategory = ElementCaseManager.PullDownCategory.ALL;

        //クリスタルのソートフィルターの初期化
        m_crystalSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();

        // These texts show only until InitInfo runs, which overwrites the OK label and both
        // titles.
        m_closeButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.StringTable_2);
        m_okButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.StringTable_5420);
        m_rightTitleLabel.text = StringTable.GetStringTable (StringTable.TableData.StringTable_5420);
		m_leftTitleLabel.text = string.Format (Resource.UI.ELEMENT_CASE_INVENTORY_CAPACITY_TEXT,StringTable.GetStringTable (StringTable.TableData.STRING_TABLE_58) + StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_4410));

        //アイテム表示
        m_itemBarBaseObject = ItemBarBase.Create();
        // Parenting under the anchor and resetting scale and position puts the preview at the
        // anchor point whatever the prefab's own transform is.
        m_itemBarBaseObject.transform.parent = m_itemBarBaseCreatePoint.transform;
        m_itemBarBaseObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
        m_itemBarBaseObject.transform.localPosition = Vector3.zero;

        //右のPageのUpdate
        m_BarPageCtrl.UpdateFunc = new System.Action<int>(PageUpdate);
        // Page numbers here are 1-based; PageUpdateTask turns them into a start offset with (page
        // - 1).
        m_BarPageCtrl.NowPage = 1;

        //[OK]ボタン
        m_okButtonLabel.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl> ().panelControll = this;

        //[CLOSE]ボタン
        m_closeButtonLabel.gameObject.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
    }

    /// <summary>
    /// 開始
    /// </summary>
    private void Start()
    {
        // The pull-down exists only with the new filter/sort; without it, InitInfo destroys the
        // button.
        if (ElementCaseManager.inst.IsUseNewFilterSort == true)
        {
            List<string> categoryNames = new List<string>();
            // The names follow the dictionary's value order; OnPullDownSelected maps the chosen
            // text back to its key by matching values.
            foreach (string catName in ElementCaseManager.inst.CatNameDic.Values)
            {
                categoryNames.Add(catName);
            }
            m_PullDownListButton.Init(categoryNames, OnPullDownSelected);
            m_PullDownListButton.PermitSameSelect = true;
        }
        
    }


    /// <summary>
    /// アイテム情報を初期化.
    /// </summary>
    public IEnumerator InitInfo(bool isReInit)
    {
        // The amount label is a fixed prefix followed by stored count and capacity; 12 items in a
        // 50-slot case format those two numbers after the prefix.
        m_amountLabel.text = StringTable.GetStringTable(StringTable.TableData.StringTable_4406);
        UILabel ele_amount_label = m_amountLabel;
        ele_amount_label.text = ele_amount_label.text +
        string.Format(Resource.UI.ELEMENT_CASE_AMOUNT_TEST,
                        ElementCaseManager.inst.ElementItemList.Length,
                        ElementCaseManager.inst.ElementItemListCapacity);

        // The saved settings for ElementCase_Element are reloaded on every InitInfo, so the
        // SORT_FILTER category always filters with the stored settings.
        if (ElementCaseManager.inst.IsUseNewFilterSort == true)
        {
            //エレメントコアのソートフィルター
            m_crystalSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.ElementCase_Element);
        }
        else if (m_PullDownListButton != null)
        {
            // GetFocusObjList reads the pull-down only when the flag is on, so destroying it here
            // keeps focus building consistent.
            Destroy(m_PullDownListButton.gameObject);
        }

        m_infoItemMetaList.Clear ();

		// These texts replace the ones set in Awake for the withdraw screen.
		m_leftTitleLabel.text = string.Format (Resource.UI.ELEMENT_CASE_INVENTORY_CAPACITY_TEXT
			, StringTable.GetStringTable (StringTable.TableData.StringTable_5419));
        m_rightTitleLabel.text = StringTable.GetStringTable (StringTable.TableData.StringTable_4412);

        m_okButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.StringTable_4412);

        //リストの取得
        List<ElementCaseManager.ElementItemInfo> list = new List<ElementCaseManager.ElementItemInfo>();
        // GetSortFilterSetting returns null for any category outside its five cases, and the full
        // unfiltered list is then used.
        if (ElementCaseManager.inst.IsUseNewFilterSort == true && GetSortFilterSetting() != null)
        {
            ElementCaseManager.ElementItemInfo[] crystals = ElementCaseManager.inst.CreateElementItemFilterList(GetSortFilterSetting());
            list.AddRange(System.Array.ConvertAll(crystals, item => item));

            if (m_NowCategory == ElementCaseManager.PullDownCategory.SORT_FILTER)
            {
                // The button label shows a summary of the custom settings only while SORT_FILTER
                // is the active category.
                m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_crystalSortFilterSettings);
            }
        }
        else
        {
            list.AddRange(System.Array.ConvertAll(ElementCaseManager.inst.ElementItemList, item => item));
        }

        // The manager's selected item is matched by unique number and moved to index 0, so it
        // lands in the first slot of page 1.
        ElementCaseManager.ElementItemInfo select = list.Find(info => info.itemUniqueNo == ElementCaseManager.inst.SelectElementItem.itemUniqueNo);
        if (select != null)
        {
            list.Remove(select);
            list.Insert(0, select);
        }

        m_infoItemMetaList.Clear ();
        // Entries are stored as object so PageUpdateTask can test each one's type.
        m_infoItemMetaList.AddRange (list.ConvertAll<object> (item => item));

        // The back key stays blocked until the page is built.
        m_backEventSkip = true;
        m_BarPageCtrl.CalcMaxPage(m_infoItemMetaList.Count, ElementCaseManager.DISP_MAX);
        // Clamping keeps NowPage on a real page when the list has shrunk, for example after the
        // last item of the last page was withdrawn.
        if (m_BarPageCtrl.NowPage > m_BarPageCtrl.MaxPage)
        {
            m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
        }

        // isReInit becomes scrollHold: a re-init keeps the selected slot and the scroll position,
        // while a normal init selects the first bar.
        yield return PageUpdateTask(m_BarPageCtrl.NowPage, isReInit);

        m_backEventSkip = false;
    }
		
	/// <summary>
	/// 現在のソート、フィルターの設定を返す(PullDownCategory列挙型でクリスタルかアーマーかウェポンかを判別する)
	/// </summary>
	private ItemSortFilterWindow.SortFilterSettings GetSortFilterSetting()
	{
        // Categories map to settings: ALL turns every filter on, WEAPON or ARMOR turns all off and
        // then sets one flag, and FIX_ELEMENT_SORT turns all off and sets the sort mode.
        ItemSortFilterWindow.SortFilterSettings ret = null;

		if (m_NowCategory == ElementCaseManager.PullDownCategory.SORT_FILTER)
		{
			// This returns the stored settings object itself, not a new one, so changes made by
			// the caller reach the field.
			ret = m_crystalSortFilterSettings;
		}
		else if (m_NowCategory == ElementCaseManager.PullDownCategory.ALL)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllON();
		}
		else if (m_NowCategory == ElementCaseManager.PullDownCategory.WEAPON)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllOFF();
			ret.WeaponFilterFlg = true;
		}
		else if (m_NowCategory == ElementCaseManager.PullDownCategory.ARMOR)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllOFF();
			ret.ClothFilterFlg = true;
		}
		else if (m_NowCategory == ElementCaseManager.PullDownCategory.FIX_ELEMENT_SORT)
		{
			ret = new ItemSortFilterWindow.SortFilterSettings();
			ret.SetFilterAllOFF();
			ret.SortMode = ItemSortFilterWindow.SortFilterSettings.SortKind.FixElement_Asc;
		}

        return ret;
	}

	/// <summary>
	/// ページの更新
	/// </summary>
	private void PageUpdate(int page)
	{
		// Runs as the page control's callback without scrollHold, so a page change always selects
		// that page's first bar.
		StartCoroutine(PageUpdateTask(page));
	}

	/// <summary>
	/// ページの更新Task
	/// </summary>
	private IEnumerator PageUpdateTask(int page, bool scrollHold = false)
	{
        // Start offset of the page: page 3 with a DISP_MAX of 10 gives 20, covering indices 20 to
        // 29.
        int perPage = (page - 1) * ElementCaseManager.DISP_MAX;

        // Captured before the bars are destroyed; it is written back only on the scrollHold path.
        float scrollValue = m_ScrollBarPanel.ScrollBar.scrollValue;


        // Both are cleared together so that m_BarList matches only the bars on screen.
        m_ScrollBarPanel.AllBarDestroy();
        m_BarList.Clear();

        // The connect dialog stays up and the back key stays blocked while the details are
        // fetched.
        CommonUtilBase.CreateConnectDialog ();
        m_backEventSkip = true;

        // First pass: fetches weapon and cloth details for this page's entries one request at a
        // time, waiting on each before the next.
        for (int create_cnt = 0; create_cnt < ElementCaseManager.DISP_MAX; create_cnt++)
        {
            var index = create_cnt + perPage;
            if (index >= m_infoItemMetaList.Count)
            {
                break;
            }

            object infoObj = m_infoItemMetaList[index];
            // [アイテム情報]に[エレメントケース]の情報が存在する場合
            if (infoObj is ElementCaseManager.ElementItemInfo)
            {
                ElementCaseManager.ElementItemInfo    crystalItemInfo = infoObj as ElementCaseManager.ElementItemInfo;

                // Fetching happens only for entries with a nonzero ItemNo and isEmptyItemInfo set;
                // all others keep their current WeaponInfo and ClothInfo.
                if (crystalItemInfo == null || crystalItemInfo.ItemNo == 0 || !crystalItemInfo.isEmptyItemInfo)
                {
                    continue;
                }

                // The packets are stored only when enable is true; on failure the fields stay as
                // they were, and the bar shows just the basic item.
                yield return ElementCaseManager.inst.GetItemUniqueInfo((enable, wepPacket, clothPacket) =>
                {
                    if (enable)
                    {
                        crystalItemInfo.WeaponInfo = wepPacket;
                        crystalItemInfo.ClothInfo = clothPacket;
                    }
                }, crystalItemInfo.Bag.Value, null);
            }
            // [アイテム情報]に[クリスタルケース]の情報が存在する場合
            else if (infoObj is ElementCaseManager.CostItemInfo)
            {
                ElementCaseManager.CostItemInfo    costItemInfo = infoObj as ElementCaseManager.CostItemInfo;

                if (costItemInfo == null || costItemInfo.Bag.Value.itemNo == 0)
                {
                    continue;
                }

                // A cost entry that already holds either packet is not fetched again.
                if (costItemInfo.WeaponInfo != null || costItemInfo.ClothInfo != null)
                {
                    continue;
                }

                yield return ElementCaseManager.inst.GetItemUniqueInfo((enable, wepPacket, clothPacket) =>
                {
                    if (enable)
                    {
                        costItemInfo.WeaponInfo = wepPacket;
                        costItemInfo.ClothInfo = clothPacket;
                    }
                }, costItemInfo.Bag.Value, null);
            }
            else
            {
                continue;
            }
        }

        m_backEventSkip = false;
        CommonUtilBase.DeleteConnectDialog ();

        // An empty list gets a placeholder bar instead, and ClickNullBar also hides OK.
        if (m_infoItemMetaList.Count <= 0)
        {
            ClickNullBar();
        }
        else
        {
            // Second pass: only ElementItemInfo entries get a bar, and the slot number count is
            // passed on for the bar's name.
            for (int count = 0; count < ElementCaseManager.DISP_MAX; count++)
            {
                int index = count + perPage;

                if (index >= m_infoItemMetaList.Count)
                {
                    break;
                }

                ElementCaseManager.ElementItemInfo    crystalItemInfo = m_infoItemMetaList[index] as ElementCaseManager.ElementItemInfo;
                if (crystalItemInfo != null)
                {
                    CreateElementBar(crystalItemInfo, count);
                }
            }

            if (m_BarList.Count > 0)
            {
                // On a fresh page, the first bar is selected.
                if (scrollHold == false)
                {
                    //// 選択Bar
                    ClickBar(m_BarList[0]);
                }
                else
                {
                    //現在の選択アイテム
                    int selectPage = m_selectIndex / ElementCaseManager.DISP_MAX;
                    if (selectPage != m_BarPageCtrl.NowPageAsIdx && m_selectIndex % ElementCaseManager.DISP_MAX == 0)
                    {
                        m_selectIndex = ElementCaseManager.DISP_MAX - 1;
                    }

                    // If the index now points past the end, it steps back one: index 15 with 15
                    // items becomes (15 - 1) % 10 = 4.
                    if (m_selectIndex >= m_infoItemMetaList.Count)
                    {
                        m_selectIndex = (m_selectIndex - 1) % ElementCaseManager.DISP_MAX;
                    }
                    // The modulo turns the absolute index into a slot on this page; index 24 gives
                    // slot 4.
                    ClickBar(m_BarList[m_selectIndex % ElementCaseManager.DISP_MAX]);

                    //スクロールバーの位置を戻す
                    if (m_ScrollBarPanel.ScrollBar.barSize != 1.0f)
                    {
                        m_ScrollBarPanel.ScrollBar.scrollValue = scrollValue;
                    }
                    else
                    {
                        m_ScrollBarPanel.ScrollBar.scrollValue = 0.0f;
                    }
                }
            }
        }

        //キーボードフォーカスさせる
        SetFocus ();

        //スクロールバーのフォーカス調整
        m_ScrollBarPanel.ScrollBar.ForceUpdate();
	}


    private void CreateCostItemBar(ElementCaseManager.CostItemInfo costItemInfo, int bar_index)
    {
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
        {
            ////////////////
            //アイテム設定//
            ////////////////
            bar.SetItem(costItemInfo.Bag.Value);
            if (costItemInfo.WeaponInfo != null)
            {
                bar.SetWeaponUniqueInfo(costItemInfo.Bag.Value, costItemInfo.WeaponInfo);
            }
            else if (costItemInfo.ClothInfo != null &&
                     ((ItemElementBase)costItemInfo.ItemElement).itemsubKind != ELEMENT_ITEM_SUBKIND)
            {
                bar.SetClothUniqueInfo(costItemInfo.Bag.Value, costItemInfo.ClothInfo);
            }

            //点滅用にここにアイテム情報をくっつける
            bar.gameObject.AddComponent<ElementCaseCostItemInfoBar> ().CostItemInfo = costItemInfo;

            bar.gameObject.name = bar_index + "_" + bar.gameObject.name;

            //選択アイテムの場合は選択色にする
            if (m_selectItemInfo != null)
            {
                if (m_selectItemInfo.Bag.HasValue == true &&
                    m_selectItemInfo.Bag.Value.itemUniqueNo == costItemInfo.ElementCaseItemInfo.Bag.Value.itemUniqueNo)
                {
                    bar.ChangeSelectColor();
                }
            }

        }, (bars) =>
        {
            m_BarList.AddRange(bars.ToArray());
        },
        1, ItemBarBase.ResPath, this);   
    }

    private void CreateElementBar(ElementCaseManager.ElementItemInfo elementItemInfo, int bar_index)
	{
		// Builds one bar: it sets the item display, attaches ElementItemInfoBar so ClickBar can
		// read the entry back, applies the element-case styling, names the bar and highlights it
		// if it is the current selection.
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase> ((bar, idx) =>
			{
				////////////////
				//アイテム設定//
				////////////////
				bar.SetItem (elementItemInfo.Bag.Value);
				// Weapon details take priority; cloth details are shown only when the item's
				// sub-kind is not ELEMENT_ITEM_SUBKIND.
				if (elementItemInfo.WeaponInfo != null)
				{
					bar.SetWeaponUniqueInfo (elementItemInfo.Bag.Value, elementItemInfo.WeaponInfo);
				}
				else if (elementItemInfo.ClothInfo != null &&
				         ((ItemElementBase)elementItemInfo.ItemElement).itemsubKind != ELEMENT_ITEM_SUBKIND)
				{
					bar.SetClothUniqueInfo (elementItemInfo.Bag.Value, elementItemInfo.ClothInfo);
				}
				//右下のアイテム情報用のスクリプト
				bar.gameObject.AddComponent<ElementItemInfoBar> ().ElementItemInfo = elementItemInfo;
				ElementCaseUtil.ChangeElementBar (bar, elementItemInfo.ElementCaseItemInfo);

				// Prefixes the slot number, so slot 3 gets a name starting with "3_".
				bar.gameObject.name = bar_index + "_" + bar.gameObject.name;

				//選択アイテムの場合は選択色にする
				if (m_selectItemInfo != null)
				{
					// The match uses unique numbers, so the highlight returns after a page rebuild
					// even though every bar object is new.
					if (m_selectItemInfo.Bag.HasValue == true &&
						m_selectItemInfo.Bag.Value.itemUniqueNo == elementItemInfo.itemUniqueNo)
					{
						bar.ChangeSelectColor ();
					}
				}

			}, (bars) =>
			{
				m_BarList.AddRange (bars.ToArray ());
			},
			1, ItemBarBase.ResPath, this);
	}

	/// <summary>
	/// バーのクリック
	/// </summary>
	private void ClickBar(ItemBarBase selectBar)
    {
        // The item is read from the bar's ElementItemInfoBar; a bar without one, such as the
        // placeholder, leaves the selection unchanged.
        ElementCaseManager.ElementCaseItemInfo selectCrystal = null;
        ElementItemInfoBar info_bar;
        if (selectBar == null)
        {
            return;
        }

        info_bar = selectBar.GetComponent<ElementItemInfoBar>();
        if (info_bar != null)
        {
            selectCrystal = info_bar.ElementItemInfo.ElementCaseItemInfo;
        }

        if (selectCrystal == null)
        {
            return;
        }
        ElementCaseUtil.ChangeElementBar (m_itemBarBaseObject, selectCrystal);

        ItemDescription.ItemDescInfo desc = ItemDescription.CreateDescription(selectCrystal.ToFullItem(),
                                                                        ElementCaseManager.inst.ChrStatPacket,
                                                                        ElementCaseManager.inst.ItemStatusListPacket,
                                                                        true);
        // The description is followed by a fixed string-table suffix.
        m_itemDescPanel.DescText = desc.desc + StringTable.GetStringTable (StringTable.TableData.StringTable_3882410139);

        m_selectItemInfo = selectCrystal;

        // Every bar is set back to normal colour, and only the bar whose instance ID matches is
        // highlighted and copied to the preview.
        int selectId = selectBar.GetInstanceID();
        for (int idx = 0; idx < m_BarList.Count; idx++)
        {
            m_BarList[idx].ChangeNormalColor();
            if (m_BarList[idx].GetInstanceID() != selectId)
            {
                continue;
            }

            selectBar.ChangeSelectColor();
            m_itemBarBaseObject.NormalMode();
            m_itemBarBaseObject.SetItem(selectCrystal.Bag.Value);
            if (selectCrystal.WeaponInfo != null)
            {
                m_itemBarBaseObject.SetWeaponUniqueInfo(selectCrystal.Bag.Value, selectCrystal.WeaponInfo);
            }
            else if (selectCrystal.ClothInfo != null)
            {
                m_itemBarBaseObject.SetClothUniqueInfo(selectCrystal.Bag.Value, selectCrystal.ClothInfo);
            }
            // Slot 4 on page index 2 with a DISP_MAX of 10 gives 4 + 2 * 10 = 24.
            m_selectIndex = idx + m_BarPageCtrl.NowPageAsIdx * ElementCaseManager.DISP_MAX;
        }
        // OK is shown again after ClickNullBar had hidden it.
        m_okButtonLabel.gameObject.transform.parent.gameObject.SetActive (true);
    }

    private void ClickNullBar ()
    {
        // Clearing the selection makes ClickOK return at once while the list is empty.
        m_itemBarBaseObject.NoItemMode ();
        m_itemDescPanel.DescText = string.Empty;
        m_selectItemInfo = null;

        // The placeholder bar is not added to m_BarList, so it is neither selectable nor in the
        // focus list.
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase> ((bar, idx) =>
        {
        }, (bars) =>
        {
            if (bars.Count > 0)
            {
                bars [0].NoItemModeAndSetText (StringTable.GetStringTable (StringTable.TableData.StringTable_1677));
            }

            m_ScrollBarPanel.ScrollReset (false);
        },
        1, ItemBarBase.ResPath, this);

        m_okButtonLabel.gameObject.transform.parent.gameObject.SetActive (false);
    }

    /// <summary>
    /// OKボタンを押したときの処理
    /// </summary>
    private IEnumerator ClickOK()
	{
        if (m_selectItemInfo == null)
        {
            yield break;
        }

        // Starts as Error, so if the callback never sets a result, the generic failure message is
        // shown.
        ServerApiResult result = ServerApiResult.Error;

        //こっちにインベントリにアイテムを使う
        InventoryListResponsePacket.Bag selectnumCrystalBag = m_selectItemInfo.Bag.Value;

        m_backEventSkip = true;
        // The panel is hidden and the back key blocked while one unit of the selected stack is
        // withdrawn by unique number from the ElementCase inventory.
        gameObject.SetActive(false);

		//エレメントケースからの出庫
		CommonUtilBase.CreateConnectDialog ();
		yield return CommonApi.ElementCaseOutStart((_result) => {
			result = _result;
		}, selectnumCrystalBag.itemUniqueNo, 1, InventoryType.ElementCase);
		CommonUtilBase.DeleteConnectDialog ();

        string ok = StringTable.GetStringTable(StringTable.TableData.StringTable_4412);
        string message;

		// Runs whatever the result is, passing the selected stack's item number and full count.
		QuestInfoPanelManager.Instance.SetTargetItemInfo(m_selectItemInfo.Bag.Value.itemNo, m_selectItemInfo.Bag.Value.itemCount);

        //出庫に成功した場合
        if (result == ServerApiResult.Success)
        {
            message = StringTable.GetStringTable(StringTable.TableData.StringTable_4414);
            GainItemWindow.ShowGainItemWindow(message, true);
            // Started on the shared runner because this panel's GameObject is inactive now, and
            // Unity cannot start a coroutine on an inactive object.
            CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
            gameObject.SetActive(false);

            // m_backEventSkip stays true on this path until the re-init triggered by the state
            // change runs InitInfo to its end.
            ReInitNpcRestoreWindow();
        }
        else
        {
            // A full inventory and DeleteInvalid_Quest share one message; every other failure gets
            // the generic system text.
            if (result == ServerApiResult.InventoryFull || result == ServerApiResult.DeleteInvalid_Quest)
            {
                message = StringTable.GetStringTable(StringTable.TableData.StringTable_2552);
            }
            else
            {
                message = StringTable.SystemUI1;
            }

            // Dismissing the dialog shows the panel again and unblocks the back key.
            OkWindowExec.Create((_ret) =>
            {
                m_backEventSkip = false;
                gameObject.SetActive(true);
            }, ok, message);
        }
	}
  
	/// <summary>
	/// ウィンドウの終了時に処理
	/// </summary>
	private void WindowClose()
	{
        // The page goes back to 1 so the next opening starts at the first page.
        PageReset();
		ElementCaseManager.inst.ChangeState(ElementCaseManager.State.NpcMain);
	}

    /// <summary>
    /// ウィンドウの初期化
    /// </summary>
    private void ReInitNpcRestoreWindow()
    {
        ElementCaseManager.inst.ChangeState(ElementCaseManager.State.ReInitNpcRestoreItemSelect);
    }

    /// <summary>
    /// 子Fからのクリックイベントに反応します
    /// </summary>
    public override void OnChildClick(GameObject component)
	{
		// Click handling runs as a coroutine on this panel.
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// クリックのリアクション
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		string name = component.name;
		// Buttons are recognised by their exact GameObject names, so renaming them in the prefab
		// breaks this dispatch.
		if (name == "01_CloseButton_Bt")
		{
            WindowClose();
        }
        else if (name == "00_OkButton_Bt")
		{
			// Runs on the shared runner because ClickOK deactivates this GameObject, which would
			// stop a coroutine started on it.
			CommonUtilBase.StartCoroutine(ClickOK());
        }
		else
		{
			// Any other clicked object is treated as a bar if it has ItemBarBase.
			ItemBarBase barUi = component.GetComponent<ItemBarBase> ();
			if (barUi != null)
			{
				ClickBar (barUi);
			}
		}

        yield break;
    }

    /// <summary>
    /// Sort&フィルターボタンのクリック
    /// </summary>
    public void SortFilterClick()
    {
        ItemSortFilterWindow.SortFilterSettings crystalSortFilterSettings = null;
        SortFilterUtil.ItemSortFilterUI uiKind = SortFilterUtil.ItemSortFilterUI.None;

        crystalSortFilterSettings = m_crystalSortFilterSettings;
        uiKind = SortFilterUtil.ItemSortFilterUI.ElementCase_Element;
        // The panel is hidden while the sort/filter window is open; the window's callback shows it
        // again and rebuilds the list.
        gameObject.SetActive(false);

        //ソートフィルターウィンドウを作る
        ItemSortFilterWindow.CreateCrystalCase((ret) =>
        {
            gameObject.SetActive(true);

            ChangeSortFilter(ret);

        }, crystalSortFilterSettings, uiKind);
    }

    /// <summary>
    /// 現在のSort&Fillterの状態を変更する
    /// </summary>
    private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
    {
        m_crystalSortFilterSettings = m_crystalSortFilterSettings;
        // The list is rebuilt and, since this is not a re-init, the first bar of the current page
        // is selected.
        StartCoroutine(InitInfo(false));
    }

    /// <summary>
    /// ページの初期化
    /// </summary>
    public void PageReset()
    {
        m_BarPageCtrl.NowPage = 1;
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public override void OnBackKey()
	{
		// Ignored while a page build, request or result dialog is pending.
		if(m_backEventSkip == true)
		{
			return;
		}

		WindowClose ();
	}

    /// <summary>
    /// フォーカスの対象ゲームオブジェクト群を取得します。
    /// </summary>
    public GameObject[] GetFocusObjList()
    {
        // Entries are added in this order: pull-down, bars, page control, description panel, close
        // button, OK button; the focus component receives them in that order.
        var focusObjList = new List<GameObject>();

        if (ElementCaseManager.inst.IsUseNewFilterSort == true)
        {
            focusObjList.AddRange(m_PullDownListButton.GetFocusObjList());
        }

        foreach (var item in m_BarList)
        {
            focusObjList.Add(item.gameObject);
        }
        focusObjList.AddRange(m_BarPageCtrl.GetFocusObjList());
        focusObjList.AddRange(m_itemDescPanel.GetFocusObjList());
        focusObjList.Add(m_closeButtonLabel.gameObject.transform.parent.gameObject);
        focusObjList.Add(m_okButtonLabel.gameObject.transform.parent.gameObject);

        return focusObjList.ToArray();
    }

    /// <summary>
    /// フォーカスコンポーネントをアタッチし、初期フォーカスをセットします。
    /// </summary>
    private void SetFocus()
    {
        if (m_focusCom != null)
        {
            // The earlier focus component's GameObject is destroyed so that only the one built
            // from the current bars remains.
            Destroy(m_focusCom.gameObject);
        }

        UIFocusableComponent focusCom;
        focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.LIST, gameObject);

        // Submitting on a bar moves focus to the OK button instead of acting on the bar.
        focusCom.onSubmitKeyAction = (focusedObject) =>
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
    }

    /// <summary>
    /// 新しいソートフィルターメニューの検索の実行の関数
    /// </summary>
    private void OnPullDownSelected(string str)
    {
        ElementCaseManager.PullDownCategory nowCat = ElementCaseManager.PullDownCategory.ALL;
        // Finds the category by matching display text; text with no match leaves the category at
        // ALL.
        foreach (KeyValuePair<ElementCaseManager.PullDownCategory, string> kvp in ElementCaseManager.inst.CatNameDic.GetEnumerable())
        {
            if (kvp.Value == str)
            {
                nowCat = kvp.Key;
                break;
            }
        }
        m_NowCategory = nowCat;

        // SORT_FILTER opens the window and rebuilds from its callback; every other category
        // rebuilds at once.
        if (m_NowCategory == ElementCaseManager.PullDownCategory.SORT_FILTER)
        {
            SortFilterClick();
        }
        else
        {
            StartCoroutine(InitInfo(false));
        }
    }
}
