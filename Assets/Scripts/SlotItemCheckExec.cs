/*
 * Shows a confirmation window for attaching an item to a slot, detaching an item from a slot, or
 * unlocking a slot on an equipment item, and then runs the matching server call. Create builds the
 * UI, and Awake collects the rank and slot icon sprites. SetItemInfo then stores the items and the
 * mode, and UpdateLabel fills the labels, rank icons and slot icons through ItemRank, SetSlotInfo
 * and SlotRootReposition. Pressing enter may first show a yes/no prompt; EnterTask then calls the
 * server, shows an OK window and reports UI_OK, while cancel and the back key report UI_CANCEL.
 * Every path that closes the window invokes the result callback and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

/// <summary>
/// スロット装着確認ウィンドウ制御クラス
/// </summary>
public class SlotItemCheckExec : UiPanelControl
{
    /// <summary>
    /// ウィンドウタイトル ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_titleLabel = null;

    /// <summary>
    /// ウィンドウテキスト ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_textLabel = null;

    /// <summary>
    /// ウィンドウメッセージ
    /// </summary>
    [SerializeField]
    private UILabel m_messageLabel = null;

    /// <summary>
    /// スロット情報テキスト
    /// </summary>
    [SerializeField]
    private UILabel m_slotInfoLabel = null;

    /// <summary>
    /// スロット情報ウィンドウ
    /// </summary>
    [SerializeField]
    private UISprite m_slotInfoWindow = null;

    /// <summary>
    /// 決定ボタンオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject m_enterButtonObj = null;

    /// <summary>
    /// 決定ボタンテキスト
    /// </summary>
    [SerializeField]
    private UILabel m_enterButtonLabel = null;

    /// <summary>
    /// キャンセルボタンオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject m_cancelButtonObj = null;

    /// <summary>
    /// キャンセルボタンテキスト
    /// </summary>
    [SerializeField]
    private UILabel m_cancelButtonLabel = null;

    /// <summary>
    /// アイテム名テキスト
    /// </summary>
    [SerializeField]
    private UILabel m_itemNameLabel = null;

    /// <summary>
    /// アイテム効果テキスト
    /// </summary>
    [SerializeField]
    private UILabel m_itemEffectLabel = null;

    /// <summary>
    /// アイテム一覧バーランクアイコンルート
    /// </summary>
    [SerializeField]
    private UIGrid m_rankIconRoot = null;

    /// <summary>
    /// Base X offset from center for first slot icon
    /// </summary>
    private readonly float SLOT_ICON_BASE_X = -70;

    /// <summary>
    /// Separation per unit of rank
    /// </summary>
    private readonly float SLOT_ICON_WIDTH = 20;

    /// <summary>
    /// アイテム一覧バースロットアイコンルート
    /// </summary>
    [SerializeField]
    private UIGrid m_slotIconRoot = null;

    /// <summary>
    /// アイテム一覧バースラッシュラベル
    /// </summary>
    [SerializeField]
    private UILabel m_slashLabel = null;

    /// <summary>
    /// 属性アイコン
    /// </summary>
    [SerializeField]
    private UISprite m_elementIcon = null;

    /// <summary>
    /// アイテムアイコンルート
    /// </summary>
    [SerializeField]
    private GameObject m_ItemIconRoot = null;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    private ItemIcon m_ItemIcon = null;

    /// <summary>
    /// 表示ランク
    /// </summary>
    private int m_itemRank = 0;

    /// <summary>
    /// 表示ランクプロパティ
    /// </summary>
    public int ItemRank
    {
        get { return m_itemRank; }
        set
        {
            m_itemRank = value;
            // rank_stage picks the sprite set from ItemData.LankIconName, and sub_rank is the
            // count of icons shown within that stage. For example, if LankDispMax were 5 and
            // CalcRankIconIndex(7) returned 1, sub_rank would be 7 - 5 = 2.
            var rank_stage = ItemData.CalcRankIconIndex(m_itemRank);
            var sub_rank = m_itemRank - ItemData.LankDispMax * rank_stage;
            // Icons with an index below sub_rank are shown with the stage sprite and all others
            // are hidden, so a rank of 0 hides every rank icon.
            for (var i = 0; i < m_rankIconList.Count; i++)
            {
                if (i < sub_rank)
                {
                    m_rankIconList[i].gameObject.SetActive(true);
                    m_rankIconList[i].enabled = true;
                    m_rankIconList[i].spriteName = ItemData.LankIconName[rank_stage];
                }
                else
                {
                    m_rankIconList[i].gameObject.SetActive(false);
                    m_rankIconList[i].enabled = false;
                }
            }
            // The grid is repositioned after the visibility changes so the visible icons pack
            // together. The slash and slot icons are then shifted to sit after the last rank icon.
            m_rankIconRoot.sorted = true;
            m_rankIconRoot.Reposition();
            SlotRootReposition(sub_rank);
        }
    }

    /// <summary>
    /// ランクアイコンリスト
    /// </summary>
    private List<UISprite> m_rankIconList = null;

    /// <summary>
    /// スロットアイコンリスト
    /// </summary>
    private List<UISprite> m_slotIconList = null;

    /// <summary>
    /// 種族タイプ
    /// </summary>
    int m_raceType = 0;

    /// <summary>
    /// アロザールフラグ
    /// </summary>
    bool m_isArosal = false;
    
    /// <summary>
    /// 属性アイコンのPath
    /// </summary>
    string m_elementIconPath;
    
    /// <summary>
    /// アイテム一覧バー部品オブジェクト:2段目
    /// </summary>
    [SerializeField]
    private GameObject m_itemBar2Obj = null;
        
    /// <summary>
    /// 取り外し防具アイテムテクスチャ
    /// </summary>
    [SerializeField]
    private UISprite m_detachItemTexture = null;

    /// <summary>
    /// 取り外し防具アイテム名
    /// </summary>
    [SerializeField]
    private UILabel m_detachItemNameLabel = null;

    /// <summary>
    /// 装着or解放or取り外しするアイテム情報
    /// </summary>
    private ItemInfo m_itemInfo = null;

    /// <summary>
    /// 装着or取り外しするアイテム情報
    /// </summary>
    private ItemInfo m_slotItemInfo = null;

    /// <summary>
    /// 装着or取り外しするアイテムElement情報
    /// </summary>
    private ItemElement m_element = null;

    /// <summary>
    /// スロット装着数
    /// </summary>
    private int m_slotAttachCount = 0;

    /// <summary>
    /// スロット解放数
    /// </summary>
    private int m_slotUnlockCount = 0;

    /// <summary>
    /// 汎用パーツ武器かどうか(0:武器、1:汎用パーツ1、2:汎用パーツ2)
    /// </summary>
    protected int CommonParts = 0;
    
    /// <summary>
    /// 取り外し装着/解除アイテム情報
    /// </summary>
    private ItemInfo m_removeItemInfo = null;

    /// <summary>
    /// ウィンドウモード
    /// </summary>
    private ItemDetailWindow.ItemDetailWindowMode m_windowMode;

    /// <summary>
    /// ウィンドウプロパティ
    /// </summary>
    public ItemDetailWindow.ItemDetailWindowMode WindowMode
    {
        get {
            return m_windowMode;
        }
        set {
            // Only the stored mode and the title and text labels change here. The slot area and
            // detach bar that UpdateLabel sets per mode are not rebuilt, so SetItemInfo is the
            // call that refreshes the whole window.
            ChangeWindowMode(value);
        }
    }

    /// <summary>
    /// 結果判定コールバック
    /// </summary>
    private System.Action<GameConstants.WindowResult> result = null;

    /// <summary>
    /// Created by SetFocus in Awake and kept for the lifetime of the window.
    /// </summary>
    private UIFocusableComponent m_FocusCom = null;

    /// <summary>
    /// スロットアイテム装着確認ウィンドウ インスタンス作成メソッド
    /// </summary>
    static public void Create(System.Action<GameConstants.WindowResult> res, ItemInfo slotItemInfo, ItemInfo itemInfo, ItemDetailWindow.ItemDetailWindowMode windowMode, string elementIconPath, int raceType = 0, bool isArosal = false)
    {
        // Passes null for removeItemInfo, so this overload can't serve SlotDetachItem mode:
        // UpdateLabel reads m_removeItemInfo in that mode. Each Create overwrites the static
        // m_instance.
        m_instance = CommonApiBase.CreateUi(Module.gwl<string>(2852783885u), Module.gwl<string>(3938702805u)).GetComponent<SlotItemCheckExec>();
        m_instance.SetItemInfo(slotItemInfo, null, itemInfo, windowMode, elementIconPath, raceType, isArosal);
        // The callback is assigned only after SetItemInfo. OnChildClick, OnBackKey and EnterTask
        // invoke it without a null check, so a window set up without Create must assign it some
        // other way before any button is pressed.
        m_instance.result = res;
    }

    /// <summary>
    /// This overload carries removeItemInfo and is the one SlotDetachItem mode needs.
    /// </summary>
    static public void Create(System.Action<GameConstants.WindowResult> res, ItemInfo slotItemInfo, ItemInfo removeItemInfo, ItemInfo itemInfo, ItemDetailWindow.ItemDetailWindowMode windowMode, string elementIconPath, int raceType = 0, bool isArosal = false)
    {
        m_instance = CommonApiBase.CreateUi(Module.gwn<string>(3801310531u), Module.gwm<string>(3939227941u)).GetComponent<SlotItemCheckExec>();
        m_instance.SetItemInfo(slotItemInfo,removeItemInfo, itemInfo, windowMode, elementIconPath,raceType,isArosal);
        m_instance.result = res;
    }

    #region UnityMethod

    /// <summary>
    /// Builds the icon lists and the item icon that SetItemInfo and UpdateLabel rely on, so this
    /// must run before SetItemInfo.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //ランクアイコンリスト作成
        m_rankIconList = new List<UISprite>();
        for (var i = 0; i < m_rankIconRoot.transform.childCount; i++)
        {
            var obj = m_rankIconRoot.transform.GetChild(i).gameObject;
            // Only children whose name contains the string from Module become rank icons, in child
            // order. Every child is still deactivated at the end of the loop.
            if (obj.name.Contains(Module.gwm<string>(3638712806u)))
            {
                var icon = obj.GetComponent<UISprite>();
                m_rankIconList.Add(icon);
                icon.enabled = false;
            }
            obj.SetActive(false);
        }
               
        //スロットアイコンリスト作成
        m_slotIconList = new List<UISprite>();
        // The slot list follows child order, so list index k is slot k in SetSlotInfo. The entries
        // after the capacity are reused for the race and arosal icons.
        for (var i = 0; i < m_slotIconRoot.transform.childCount; i++)
        {
            var spriteObj = m_slotIconRoot.transform.GetChild(i).gameObject;
            if (spriteObj.name.Contains(Module.gwm<string>(3201276752u)))
            {
                var iconSprite = spriteObj.GetComponent<UISprite>();
                m_slotIconList.Add(spriteObj.GetComponent<UISprite>());
                iconSprite.enabled = false;
            }
            spriteObj.SetActive(false);
        }
        m_slashLabel.gameObject.SetActive(false);
        // Creates the item icon under its root; UpdateLabel later fills it or puts it in the
        // no-item state.
        m_ItemIcon = ItemIcon.Create(m_ItemIconRoot.transform);

        //決定テキスト
        m_enterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OkButton);

        //キャンセルテキスト
        m_cancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CancelButton);

        //メッセージ
        m_messageLabel.text = StringTable.GetStringTable(StringTable.TableData.M_NotItemTrade);

        // Registers the enter and cancel buttons for left/right focus navigation.
        SetFocus();
    }

    #endregion

    #region ItemInit

    /// <summary>
    /// スロットアイテム情報設定メソッド
    /// </summary>
    /// <param name="slotItemInfo">装着スロットアイテム情報</param>
    /// <param name="removeItemInfo">取り外し防具アイテム情報</param>
    /// <param name="itemInfo">装着対象アイテム情報</param>
    /// <param name="windowMode">ウィンドウモード</param>
    public void SetItemInfo(ItemInfo slotItemInfo, ItemInfo removeItemInfo, ItemInfo itemInfo, ItemDetailWindow.ItemDetailWindowMode windowMode, string elementIconPath, int raceType = 0, bool isArosal = false)
    {
        // All values are stored before ChangeWindowMode and UpdateLabel run, because UpdateLabel
        // reads these fields and m_windowMode.
        m_slotItemInfo = slotItemInfo;
        m_removeItemInfo = removeItemInfo;
        m_itemInfo = itemInfo;
        m_elementIconPath = elementIconPath;
        m_raceType = raceType;
        m_isArosal = isArosal;

        //ウィンドウモード変更
        ChangeWindowMode(windowMode);
        //テキスト更新
        UpdateLabel( );
    }
    
    /// <summary>
    /// ウィンドウテキスト更新メソッド
    /// </summary>
    private void UpdateLabel()
    {
        // A unique ID of zero or less means no item. The early return then skips the rank, element
        // icon, slot info and mode-specific sections entirely, leaving them as Awake or an earlier
        // call left them.
        if (m_itemInfo.m_itemUniqueID > 0)
        {
            // The master-data element drives the icon, the rank and the kind checks below.
            m_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_itemInfo.m_itemNo);
        }
        else
        {
            //アイテムなし
            m_ItemIcon.NonItemState();
            m_itemNameLabel.text = (m_itemInfo.m_itemName);
            m_itemEffectLabel.text = (string.Empty);
            m_elementIcon.enabled = false;
            return;
        }

        m_ItemIcon.SetItemInfo(m_element);
        // Writes the element's icon path back into the shared ItemInfo.
        m_itemInfo.m_itemTexture = m_element.iconPath;
        string unLockEquipLvItemUserName = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(m_itemInfo.m_released_character_no);
        // Only whether a character name was found matters here: the name itself is not put into
        // the label, only the wrapping strings from Module.
        if (unLockEquipLvItemUserName != string.Empty)
        {
            m_itemNameLabel.text = (Module.gwm<string>(539089971u) + m_itemInfo.m_itemName + Module.gwp<string>(4065301959u));
        }
        else
        {
            m_itemNameLabel.text = (m_itemInfo.m_itemName);
        }
        // The effect text is built from the ItemInfo, not from the master element.
        m_itemEffectLabel.text = (ItemBagUIManager.ItemEffectGet(m_itemInfo));

        //ランク表示
        if (m_element.itemKind == 2)
        {
            // Ranks are shown for kind 2, and for kind 3 unless its subkind is 4; every other kind
            // sets ItemRank to 0, which hides the rank icons.
            ItemRank = m_element.itemLv;
        }
        else if (m_element.itemKind == 3 && m_element.itemsubKind != 4)
        {
            ItemRank = m_element.itemLv;
        }
        else
        {
            ItemRank = 0;
        }

        //属性アイコン
        if (m_elementIconPath != string.Empty)
        {
            // An empty path hides the element icon, and any other value is used directly as the
            // sprite name.
            m_elementIcon.enabled = true;
            m_elementIcon.spriteName = m_elementIconPath;
        }
        else
        {
            m_elementIcon.enabled = false;
        }

        //スロット情報
        if (m_itemInfo.weoinResPacket != null)
        {
            // Weapon packet data wins over cloth packet data when both are present. With neither,
            // capacity 0 is passed and the slot area is hidden.
            int slot_capacity_num = m_itemInfo.weoinResPacket.slot_cap;
            int slot_unlock_num = m_itemInfo.weoinResPacket.slot_cnt;
            int[] slot_attach_items = m_itemInfo.weoinResPacket.slot_item_no;
            SetSlotInfo(slot_capacity_num, slot_unlock_num, slot_attach_items);
        }
        else if (m_itemInfo.clothResPacket != null)
        {
            int slot_capacity_num = m_itemInfo.clothResPacket.slot_cap;
            int slot_unlock_num = m_itemInfo.clothResPacket.slot_cnt;
            int[] slot_attach_items = m_itemInfo.clothResPacket.slot_item_no;
            SetSlotInfo(slot_capacity_num, slot_unlock_num, slot_attach_items);
        }
        else
        {
            SetSlotInfo(0, 0, null);
        }

        // Runs after SetSlotInfo on purpose: the unlock text below reads the m_slotUnlockCount
        // that SetSlotInfo just stored.
        ItemDetailWindow.ItemDetailWindowMode windowMode = m_windowMode;
        switch (windowMode)
        {
            case ItemDetailWindow.ItemDetailWindowMode.SlotAttachItem:
                {
                    // Attach mode hides the second item bar and shows the slot info window with
                    // the slot item's buff text.
                    m_itemBar2Obj.SetActive(false);
                    m_slotInfoWindow.gameObject.SetActive(true);
                    string slotBuffText = string.Empty;
                    ItemElement slotElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_slotItemInfo.m_itemNo);
                    if (slotElement != null)
                    {
                        // The slot item's generalValue1 is the key into slotBuffData. If either
                        // lookup fails, the label is cleared to an empty string.
                        SlotBuffElement slot_buff_element = GlobalResources.GLOBAL_RESOURCES.slotBuffData.find(slotElement.generalValue1);
                        if (slot_buff_element != null)
                        {
                            slotBuffText = slotBuffText + Module.gwm<string>(3882410139u) + slot_buff_element.buff_info_text;
                        }
                    }
                    m_slotInfoLabel.text = slotBuffText;
                }
                break;
            case ItemDetailWindow.ItemDetailWindowMode.SlotDetachItem:
                // Detach mode shows the second bar with the removed item's name and sprite, and
                // hides the slot info window.
                m_itemBar2Obj.SetActive(true);
                m_slotInfoWindow.gameObject.SetActive(false);
                m_detachItemNameLabel.text = m_removeItemInfo.m_itemName;
                m_detachItemTexture.spriteName = m_removeItemInfo.m_itemTexture;
                m_slotInfoLabel.text = Module.gwp<string>(1458623231u);
                break;
            case ItemDetailWindow.ItemDetailWindowMode.SlotUnLockItem:
                m_itemBar2Obj.SetActive(false);
                m_slotInfoWindow.gameObject.SetActive(true);
                // Shows the unlock count and the count plus one; for example, with 2 unlocked
                // slots the text carries 2 and then 3. If capacity was 0, SetSlotInfo returned
                // early and the count keeps its earlier value.
                m_slotInfoLabel.text = StringTable.GetStringTable(StringTable.TableData.SL_SlotUnLock) + Module.gwp<string>(969740844u) + m_slotUnlockCount + Module.gwp<string>(1594130244u) + (m_slotUnlockCount + 1) + Module.gwo<string>(3397079722u);
                break;
        }
    }

    /// <summary>
    /// スロットルートポジション更新メソッド
    /// </summary>
    /// <param name="rank">ランク</param>
    private void SlotRootReposition(int rank)
    {
        // Moves the slash and the slot icon group along X according to how many rank icons are
        // visible. With rank 3 the slash sits at -70 + 3*20 = -10 and the slot root at -70 + 4*20
        // + 10 = 20.
        m_slashLabel.enabled = (rank > 0);
        float baseX = SLOT_ICON_BASE_X; 
        float dist = SLOT_ICON_WIDTH;

        m_slashLabel.transform.localPosition = new Vector3(baseX + rank * dist, m_slashLabel.transform.localPosition.y, m_slashLabel.transform.localPosition.z);
        // The slot root gets one extra width plus half a width past the slash. With rank 0 that is
        // -70 + 20 + 10 = -40, while the slash stays hidden.
        m_slotIconRoot.transform.localPosition = new Vector3(baseX + (rank + 1) * dist + dist * 0.5f, m_slotIconRoot.transform.localPosition.y, m_slotIconRoot.transform.localPosition.z);
    }

    /// <summary>
    /// アイテムスロット情報設定メソッド
    /// </summary>
    /// <param name="slotCapacityNum">スロット容量数</param>
    /// <param name="slotUnLockNum">スロット解放数</param>
    /// <param name="slotAttachItems">スロット装着アイテム情報</param>
    private void SetSlotInfo(int slotCapacityNum, int slotUnLockNum, int[] slotAttachItems)
    {
        // Zero or negative capacity hides the slash, the slot root and every slot icon, and
        // returns before slotAttachItems is read. A null array is accepted only in this case.
        if (slotCapacityNum <= 0)
        {
            m_slashLabel.gameObject.SetActive(false);
            m_slotIconRoot.gameObject.SetActive(false);
            foreach (var slotIcon in m_slotIconList)
            {
                slotIcon.gameObject.SetActive(false);
                slotIcon.enabled = false;
            }
            return;
        }
        m_slashLabel.gameObject.SetActive(true);
        m_slotIconRoot.gameObject.SetActive(true);

        //スロット装着数
        m_slotAttachCount = 0;
        // Counts the attached slots as the non-zero item numbers; for example, {12, 0, 7} gives 2.
        for (var j = 0; j < slotAttachItems.Length; j++)
        {
            int attachItem = slotAttachItems[j];
            if (attachItem > 0)
            {
                m_slotAttachCount++;
            }
        }
        // Stored for the unlock-mode text that UpdateLabel builds after this call.
        m_slotUnlockCount = slotUnLockNum;

        // ItemInfo.GetSlotStateType decides each icon from its index, the capacity, the unlocked
        // count and the attached count. A state of 0 hides the icon, and the other states pick the
        // attached, empty or locked sprite.
        for (var k = 0; k < m_slotIconList.Count; k++)
        {
            var iconSprite = m_slotIconList[k];
            ItemInfo.SlotStateType state = ItemInfo.GetSlotStateType(k, slotCapacityNum, slotUnLockNum, m_slotAttachCount);
            if (state == 0)
            {
                iconSprite.gameObject.SetActive(false);
                iconSprite.enabled = false;
                continue;
            }
            iconSprite.gameObject.SetActive(true);
            iconSprite.enabled = true;
            switch (state)
            {
                case ItemInfo.SlotStateType.AttachedSlot:
                    iconSprite.spriteName = (Module.gwp<string>(1992697281u));
                    break;
                case ItemInfo.SlotStateType.SpaceSlot:
                    iconSprite.spriteName = (Module.gwm<string>(1223122122u));
                    break;
                case ItemInfo.SlotStateType.LockedSlot:
                    iconSprite.spriteName = (Module.gwn<string>(3743950728u));
                    break;
            }
        }

        // The race and arosal icons reuse the slot icon entries right after the capacity. With
        // capacity 3, the race icon goes at index 3 and the arosal icon at 4, or at 3 when there
        // is no race icon. The list must therefore hold enough entries beyond the capacity.
        int loopIdx = slotCapacityNum;
        if (m_raceType != 0)
        {
            SetRaceTypeIcon(m_slotIconList[loopIdx], m_raceType);
            loopIdx++;
        }
        //アロザール武器の場合
        if (m_isArosal)
        {
            SetArosalIcon(m_slotIconList[loopIdx]);
        }
    }

    /// <summary>
    /// ウィンドウモード変更メソッド
    /// </summary>
    private void ChangeWindowMode(ItemDetailWindow.ItemDetailWindowMode windowMode)
    {
        // Sets the title and body text for the mode; any other mode clears only the title.
        m_windowMode = windowMode;

        //タイトル・テキスト
        switch (windowMode)
        {
            case ItemDetailWindow.ItemDetailWindowMode.SlotAttachItem:
                m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.T_AttachSlotCheck);
                m_textLabel.text = StringTable.GetStringTable(StringTable.TableData.SL_ItemChange);
                break;
            case ItemDetailWindow.ItemDetailWindowMode.SlotDetachItem:
                m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.T_DetachSlotCheck);
                m_textLabel.text = StringTable.GetStringTable(StringTable.TableData.SL_DoChange);
                break;

            case ItemDetailWindow.ItemDetailWindowMode.SlotUnLockItem:
                m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.T_UnLockSlotCheck);
                m_textLabel.text = StringTable.GetStringTable(StringTable.TableData.SL_SlotUnLock);
                break;
            default:
                m_titleLabel.text = string.Empty;
                break;
        }
    }
    #endregion

    #region Method

    /// <summary>
    /// スロットアイテム装着確認ウィンドウ アクティブ設定メソッド
    /// </summary>
    public void Exec(bool in_active)
    {
        // The recursive activation runs only when the state actually changes.
        if (this.gameObject.activeInHierarchy != in_active)
        {
            CommonUtilBase.SetActiveRecursively(gameObject, in_active);
        }
    }

    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by their GameObject name, compared against strings from Module.
        var text = component.name;

        if (null != text)
        {
            if (text == Module.gwl<string>(4217961446u))
            {
                // Attach mode goes straight to the server call only when the target item's
                // tradeState is at least the slot item's; every other mode always goes straight.
                // Otherwise a yes/no prompt is shown first.
                if (this.m_itemInfo.tradeState >= this.m_slotItemInfo.tradeState || this.m_windowMode != ItemDetailWindow.ItemDetailWindowMode.SlotAttachItem)
                {
                    CommonUtilBase.StartCoroutine(EnterTask());
                    return;
                }

                string title = StringTable.GetStringTable(StringTable.TableData.T_AttachSlotCheck);
                string message = StringTable.GetStringTable(StringTable.TableData.M_NotItemTradeCommunityOften);
                // A slot item tradeState of 3 or more switches the prompt to the other message.
                if (this.m_slotItemInfo.tradeState >= 3)
                {
                    message = StringTable.GetStringTable(StringTable.TableData.M_NotItemTradeWorld);
                }
                // The window is hidden, not destroyed, while the prompt is open, so EnterTask can
                // still run on it after a yes.
                this.gameObject.SetActive(false);
                YesNoExec.Create((bool res) =>
                {
                    if (!res)
                    {
                        // Answering no reports cancel and destroys the hidden window.
                        this.result(WindowResult.UI_CANCEL);
                        UnityEngine.Object.Destroy(this.gameObject);
                        return;
                    }
                    CommonUtilBase.StartCoroutine(this.EnterTask());
                }, title, message);
            }
            else if (text == Module.gwo<string>(3120454595u))
            {
                // Cancel reports UI_CANCEL and destroys the window at once.
                this.result(WindowResult.UI_CANCEL);
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// スロットアイテム装着タスクメソッド
    /// </summary>
    private IEnumerator EnterTask()
    {
        // Shows the connecting dialog, which is removed after the server call, on success or
        // failure.
        CommonUtilBase.CreateConnectDialog();
        // The error title and message are the defaults; only an OK result replaces them. A mode
        // not handled below keeps apiResult at FAIL and shows these defaults.
        string title = StringTable.ErrorUI1;
        string message = StringTable.ErrorUI2;
        ServerApiResult apiResult = ServerApiResult.FAIL;
        switch (this.m_windowMode)
        {
            case ItemDetailWindow.ItemDetailWindowMode.SlotAttachItem:
                // Attach sends the target unique ID and the slot item number, with 0 for the last
                // two arguments.
                yield return CommonApi.WeaponSlotInstalling(delegate (ServerApiResult res)
                {
                    apiResult = res;
                }, this.m_itemInfo.m_itemUniqueID, this.m_slotItemInfo.m_itemNo, 0, 0);
                if (apiResult == ServerApiResult.OK)
                {
                    title = StringTable.GetStringTable(StringTable.TableData.C_SlotItemChangeError1);
                    message = string.Format(StringTable.GetStringTable(StringTable.TableData.C_SlotItemChangeError2), this.m_itemInfo.m_itemName, this.m_slotItemInfo.m_itemName);
                }
                break;
            case ItemDetailWindow.ItemDetailWindowMode.SlotDetachItem:
                // Detach uses the same API with 0 in the second argument, then the removed item's
                // number and the slot item's number.
                yield return CommonApi.WeaponSlotInstalling(delegate (ServerApiResult res)
                {
                    apiResult = res;
                }, this.m_itemInfo.m_itemUniqueID, 0, this.m_removeItemInfo.m_itemNo, this.m_slotItemInfo.m_itemNo);
                if (apiResult == ServerApiResult.OK)
                {
                    title = StringTable.GetStringTable(StringTable.TableData.C_SlotDetachError1);
                    message = StringTable.GetStringTable(StringTable.TableData.C_SlotDetachError2);
                }
                break;
            case ItemDetailWindow.ItemDetailWindowMode.SlotUnLockItem:
                // Unlock uses a separate API with the target unique ID and the slot item number.
                yield return CommonApi.WeaponSlotLockRelease(delegate (ServerApiResult res)
                {
                    apiResult = res;
                }, this.m_itemInfo.m_itemUniqueID, this.m_slotItemInfo.m_itemNo);
                if (apiResult == ServerApiResult.OK)
                {
                    title = StringTable.GetStringTable(StringTable.TableData.C_UnLockSlotError1);
                    message = string.Format(StringTable.GetStringTable(StringTable.TableData.C_UnLockSlotError2), this.m_itemInfo.m_itemName);
                }
                break;
        }
        // The shortcut skill check runs only after a successful call, and it completes before the
        // connecting dialog closes.
        if (apiResult == ServerApiResult.OK)
        {
            yield return CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ShortcutSkillLearningCheck());
        }
        CommonUtilBase.DeleteConnectDialog();
        this.Exec(false);
        // The OK window appears on success and on failure alike, and its callback reports UI_OK
        // either way before destroying this window.
        OkWindowExec.Create(delegate (bool res)
        {
            this.result(WindowResult.UI_OK);
            UnityEngine.Object.Destroy(this.gameObject);
        }, title, message);
    }

    /// <summary>
    /// バックキー入力設定メソッド
    /// </summary>
    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel is present.
        if (!OverlayUiPanelControl.isExist)
        {
            this.result(WindowResult.UI_CANCEL);
            Destroy(this.gameObject);
        }
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT, gameObject);
    }

    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        // The order of this list sets the left/right focus order: enter, then cancel.
        focusObjs.Add(m_enterButtonObj);
        focusObjs.Add(m_cancelButtonObj);

        return focusObjs;
    }

    private void SetRaceTypeIcon(UISprite icon, int raceType)
    {
        // raceType is used directly as an index into DispItemBarBase.RaceIconPash.
        icon.spriteName = DispItemBarBase.RaceIconPash[raceType];
        icon.gameObject.SetActive(true);
        icon.enabled = true;
    }

    private void SetArosalIcon(UISprite icon)
    {
        if (icon != null)
        {
            // The atlas is switched before the sprite name is set, so the name resolves in
            // main_atlas1.
            icon.atlas = AtlasResources.inst.main_atlas1;

            icon.spriteName = Module.gwn<string>(876682226u);

            //表示非表示切り替え
            icon.gameObject.SetActive(m_isArosal);
            // SetSlotInfo calls this method only when m_isArosal is true, so the icon ends up
            // shown.
            icon.enabled = m_isArosal;
        }
    }
    #endregion

    #region instance

    /// <summary>
    /// Holds the window from the most recent Create; each Create replaces it.
    /// </summary>
    static public SlotItemCheckExec m_instance;

    #endregion
}
