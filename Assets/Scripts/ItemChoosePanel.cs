/*
 * Lets the player move item amounts between a left list of owned items and a right list of chosen
 * items. Start wires both panels' bar clicks to ClickBarFunc, then loads the item list unless Init
 * supplied one, and fetches the status data used for item descriptions. ClickBarFunc moves an
 * amount from the clicked bar to the matching bar in the other panel. UpdateLeftPanel rebuilds the
 * left page from the full list minus what the right panel holds, and Update calls it whenever the
 * filter, inventory type or page changes. The right panel's bar data is the only record of what is
 * chosen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ItemChoosePanel : MonoBehaviour
{
    /* インスペクタ設定 */

    [SerializeField]
    private ScrollBarPanel   m_LeftScrollPanel;

    [SerializeField]
    private ScrollBarPanel   m_RightScrollPanel;

    [SerializeField]
    private PullDownListButton   m_FilterMenuOption;

    [SerializeField]
    private PullDownListButton   m_InventoryMenuOption;

    [SerializeField]
    private BarPageControl   m_PageControlOption;

    [SerializeField]
    private int m_PageSize  = 10;

    private const string USER_INPUT_DECIDE_RESULT = "USER_INPUT_DECIDE_RESULT";

    /// <summary>
    /// Update spots a filter change by comparing condition delegates, so two entries that share one
    /// delegate instance count as the same filter.
    /// </summary>
    public struct FilterInfo
    {
        public string           labelText;
        public Predicate<ItemConsumeInfo>       condition;
        public FilterInfo(string labelText, Predicate<ItemConsumeInfo> condition)
        {
            this.labelText = labelText;
            this.condition = condition;
        }
    }

    /* プロパティ */

    public event Action<bool> UserInputWindowShowEvent;

    public event Action AnyListItemCountChangedEvent;

    public event Action ChosenInfoChangedEvent;

    public string LeftMsgLabelText { set {
        UIUtil.SetUiChildStringValue(this.gameObject, "LeftMsgLabel", value);
    } }

    /// <summary>
    /// Reads the chosen entries straight from the right panel's bars, so it reflects every click at
    /// once.
    /// </summary>
    public ItemConsumeInfo[] GetChosenInfoList()
    {
        return this.m_RightScrollPanel.GetAllBarDataArray<ItemConsumeInfo>();
    }

    public enum MoveModes
    {
        One = 1,
        All = 2,
        UserInput = 3,
        /// <summary>
        /// An alias of One, so it moves one unit per click.
        /// </summary>
        BuyCount = One,
    }

    public MoveModes ParamMoveMode  = MoveModes.One;

    private InventoryType[]     param_use_inveS             = new InventoryType[0];
    private List<ItemConsumeInfo>   m_AllItemList           = null;

    /* メソッド */

    public void Init(MoveModes moveMode, InventoryType[] use_inveS, FilterInfo[] filterS, List<ItemConsumeInfo> dataS = null)
    {
        if(this.m_InventoryMenuOption != null)
        {
            var invenStringS = new UiListlItemParam[use_inveS.Length];
            for(int x = 0; x < invenStringS.Length; x++)
            {
                // The label is the enum value's text, and the value is what UpdateLeftPanel reads
                // back from the selection.
                invenStringS[x] = new UiListlItemParam(string.Empty + use_inveS[x], use_inveS[x]);
            }
            this.m_InventoryMenuOption.Init(invenStringS, null);
        }

        if(this.m_FilterMenuOption != null)
        {
            var filterStringS = new UiListlItemParam[filterS.Length];
            for(int x = 0; x  < filterStringS.Length; x++)
            {
                filterStringS[x] = new UiListlItemParam(filterS[x].labelText, filterS[x]);
            }
            this.m_FilterMenuOption.Init(filterStringS, null);
        }

        this.ParamMoveMode  = moveMode;
        this.param_use_inveS    = use_inveS;
        this.m_AllItemList    = dataS;
    }

    IEnumerator Start()
    {
        this.m_LeftScrollPanel.BarClickAction = (bar)=>{
            this.ClickBarFunc(this.m_LeftScrollPanel, bar);
        };
        this.m_RightScrollPanel.BarClickAction = (bar)=>{
            this.ClickBarFunc(this.m_RightScrollPanel, bar);
        };

        // Runs only when Init gave no data. It lists each inventory type in turn behind a connect
        // dialog.
        if (m_AllItemList == null)
        {
            CommonUtilBase.CreateConnectDialog();
            m_AllItemList = new List<ItemConsumeInfo>();

            foreach(var inveType in param_use_inveS)
            {
                yield return CommonApi.ListupInventoryFullStart(res => {
                    foreach(var stack in res.inBag)
                    {
                        // Stacks with zero or negative amounts never reach the list.
                        if (stack.item_amount <= 0) continue;

                        var data = new ItemConsumeInfo(inveType, stack);
                        m_AllItemList.Add(data);
                    }
                }, inveType);
            }

            EquipListResponsePacket eqRes = null;
            yield return CommonApi.GetEquipInfoListStart(res => {
                eqRes = res;
            });
            CommonUtilBase.DeleteConnectDialog();
            // Drops any stack whose item_uid the equipment response reports as equipped.
            m_AllItemList.RemoveAll(itemInfo => CommonUtil.CheckEquip(eqRes, itemInfo.stack.item_uid));
        }

        // Both responses are kept for ItemDescription.CreateDescription in the user-input window.
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(status=>{
            desc_of_chrStatPacket   = status;
        }, new ChrStatRequestPacket());
        yield return NetManager.inst.ExchangePacket<GetItemStatusInfoListResponse>(itemStatusList=> {
            desc_of_itemStatusList  = itemStatusList;
        }, new GetItemStatusListRequest());

        this.UpdateLeftPanel(1);
    }

    /// <summary>
    /// The amount comes from amount_option if given. Otherwise All moves the bar's whole
    /// work_amount and every other mode moves 1.
    /// </summary>
    void ClickBarFunc(ScrollBarPanel sel_listbox, BarBase sel_bar, int? amount_option = null)
    {
        // The target is always the opposite panel.
        var listbox = (sel_listbox == this.m_LeftScrollPanel)    ? this.m_RightScrollPanel : this.m_LeftScrollPanel;

        bool    be_change   = false;
        sel_bar.IsSelected  = false;
        var sel_item    = (ItemConsumeInfo)sel_bar.MetaData;
        // A bar already at zero ignores clicks.
        if(sel_item.work_amount <= 0)
        {
            return;
        }

        // Opens the count window instead of moving anything. If the result is the decide result
        // with a count above zero, this method runs again with that count, which skips this
        // branch. The window is destroyed whatever the result.
        if(this.ParamMoveMode == MoveModes.UserInput && amount_option == null)
        {
            var bagItem = sel_item.stack.ToBagItem();
            bagItem.itemCount = sel_item.work_amount;
            if(this.UserInputWindowShowEvent != null)
            {
                this.UserInputWindowShowEvent(true);
            }
            ItemDetailPreviewWindow menu = null;
            menu = ItemDetailPreviewWindow.Create((inputResult, cnt)=>{
                if(this.UserInputWindowShowEvent != null)
                {
                    this.UserInputWindowShowEvent(false);
                }
                if(inputResult == USER_INPUT_DECIDE_RESULT && cnt > 0)
                {
                    this.ClickBarFunc(sel_listbox, sel_bar, cnt);
                }
                GameObject.Destroy(menu.gameObject);
            }, bagItem, new ItemDescription.ItemDescInfo?(ItemDescription.CreateDescription(sel_item.stack, desc_of_chrStatPacket, desc_of_itemStatusList, false)));
            return;
        }

        // Matching is by item_uid, so one stack has at most one bar per side.
        var dynBar   = listbox.FindBar(bar=>{
            var bar_item    = (ItemConsumeInfo)bar.MetaData;
            return ( bar_item.stack.item_uid == sel_item.stack.item_uid );
        });
        BarBase toBar = dynBar;
        // An item with no right-side bar gets a new one starting at 0. A left-side bar can be
        // missing when its item is off the current page or filtered out. In that case toBar stays
        // null and the amount just leaves the right side, and the next left rebuild recomputes it
        // from the full list.
        if(toBar == null && listbox == this.m_RightScrollPanel)
        {
            var newData = sel_item;
            newData.work_amount = 0;
            toBar = listbox.AddDefBar(null, newData);
            be_change   = true;
        }

        int tmpValue;
        if(amount_option != null)
        {
            tmpValue    = amount_option.Value;
        }
        else
        {
            tmpValue    = (this.ParamMoveMode == MoveModes.All) ? sel_item.work_amount : 1;
        }
        sel_item.work_amount -= tmpValue;
        // The changed value is stored back into MetaData so the bar holds the new amount.
        sel_bar.MetaData = sel_item;

        // Only right-side bars are removed at zero. Left bars stay and are blocked by the zero
        // check above.
        if(sel_item.work_amount == 0 && sel_listbox == this.m_RightScrollPanel)
        {
            sel_listbox.DestroyBar(sel_bar.gameObject);
            sel_listbox.ScrollReset(true);
            be_change   = true;
        }

        if(toBar != null)
        {
            var dynData = (ItemConsumeInfo)toBar.MetaData;
            dynData.work_amount += tmpValue;
            toBar.MetaData = dynData;
            if(dynData.work_amount == 0 && listbox == this.m_RightScrollPanel)
            {
                listbox.DestroyBar(toBar.gameObject);
                listbox.ScrollReset(true);
                be_change   = true;
            }
        }

        // Fires only when a right-side bar was added or removed, not when an amount merely
        // changes.
        if(be_change)
        { /* 左右バーの状態が変化しているとき */
            if(this.AnyListItemCountChangedEvent != null)
            {
                this.AnyListItemCountChangedEvent();
            }
        }
   }

    FilterInfo  last_filter;

    void UpdateLeftPanel(int page_no)
    {
        var chosenS = this.GetChosenInfoList();

        // Without a menu, the value last seen by Update is used.
        var filterInfo  = ((this.m_FilterMenuOption != null) ? m_FilterMenuOption.GetSelectedBarData<FilterInfo>() : last_filter);
        InventoryType inveType  = ((this.m_InventoryMenuOption != null) ? m_InventoryMenuOption.GetSelectedBarData<InventoryType>() : last_inve_type);

        // With page control, page 2 and m_PageSize 10 show filtered items 10 through 19. Without
        // it, every item from index 0 is shown.
        var show_min    = (page_no - 1) * this.m_PageSize;
        var show_max    = show_min + ((this.m_PageControlOption != null) ? (this.m_PageSize - 1) : this.m_AllItemList.Count);

        this.m_LeftScrollPanel.AllBarDestroy();

        int list_count  = 0;
        foreach(var set in this.m_AllItemList)
        {
            var item    = set;

            // The default InventoryType value means no inventory restriction.
            if(inveType != default(InventoryType) && item.inventory_type != inveType) continue;

            // The left amount is the stored amount minus what the right panel already holds for
            // the same item_uid.
            var consumedItem    = System.Array.Find(chosenS, chosen=> chosen.stack.item_uid == item.stack.item_uid);
            item.work_amount    -= consumedItem.work_amount;

            // The filter sees the remaining amount, and list_count counts only items that pass, so
            // pages index the filtered items.
            if(filterInfo.condition != null)
            {
                if(!filterInfo.condition(item)) continue;
            }

            if(show_min <= list_count && list_count <= show_max)
            {
                this.m_LeftScrollPanel.AddDefBar(null, item);
            }

            list_count++;
        }
        this.m_LeftScrollPanel.ScrollReset(false);

        if(this.m_PageControlOption != null)
        {
            this.m_PageControlOption.NowPage  = page_no;
            // A count of 0 or 10 gives 1 page, 11 gives 2, and 25 gives 3.
            this.m_PageControlOption.MaxPage  = 1 + Math.Max(0, (list_count - 1) / this.m_PageSize);
        }

        if(this.AnyListItemCountChangedEvent != null)
        {
            this.AnyListItemCountChangedEvent();
        }
    }

    InventoryType   last_inve_type;

    private int     last_page_no  = 0;
    /// <summary>
    /// Polls the menus every frame. last_page_no starts at 0, so the first frame always rebuilds.
    /// </summary>
    void    Update()
    {
        var filterInfo  = ((this.m_FilterMenuOption != null) ? this.m_FilterMenuOption.GetSelectedBarData<FilterInfo>() : last_filter);
        var inveType  = ((this.m_InventoryMenuOption != null) ? m_InventoryMenuOption.GetSelectedBarData<InventoryType>() : last_inve_type);

        int page_no = ( this.m_PageControlOption != null ) ? this.m_PageControlOption.NowPage : 1;

        // Filters are compared by delegate reference.
        if(last_filter.condition != filterInfo.condition || inveType != last_inve_type || page_no!=last_page_no)
        {
            last_page_no    = page_no;
            this.UpdateLeftPanel(page_no);

            if(this.ChosenInfoChangedEvent != null)
            {
                this.ChosenInfoChangedEvent();
            }
        }
        // Stored on every frame so the next frame compares against the current selection.
        last_filter     = filterInfo;
        last_inve_type  = inveType;
    }

    private ChrStatResponsePacket desc_of_chrStatPacket = null;
    private GetItemStatusInfoListResponse desc_of_itemStatusList    = null;
}
