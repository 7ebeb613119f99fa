/*
 * Shows the player's bag as a paged list of items that may be discarded, one category at a time,
 * and sends the discard request to the server. Init fetches the equipped list and the inventory.
 * It leaves out equipped and locked items, sorts the rest into per-category lists and waits for
 * the weapon and armor detail coroutines to fill their dictionaries. CreateExec then builds up to
 * ten bars for the current page. Selecting a bar stores it in m_SelectBag and fills the separate
 * detail window, whose discard goes through DestroySelect; the server's result then reloads the
 * list through Init or closes the window. Two focus components drive key navigation, one for the
 * main window and one for the category list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class IndividualItemDestroyBagWindow : UiPanelControl
{
    // メソッド名
    readonly string SELECT_METHOD_NAME = "OnSelect";
    /// <summary>
    /// Each category bar is given this as its callWhenSelected name, so choosing a category calls
    /// CategorySort on this object.
    /// </summary>
    readonly string EVENT_METHOD_NAME = "CategorySort";

    // カテゴリ名
    string[] m_CategoryNames = { StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_ALL),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_WEAPON),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_ARMOR),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_HEAL),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_BATTLE),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_MATERIAL),
                                 StringTable.GetStringTable(StringTable.TableData.BAG_CATEGORY_SPECIAL) };

    // デフォルトの相対位置
    readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, 0, -1);

    // アイテムバーページ内の要素数
    readonly int MAX_BAR_COUNT = 10;    // 1ページあたりの最大数を10個に設定

    // デフォルトのクリップ範囲
    readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0 /*固定*/, 0 /*表示位置*/, 500 /*バーが隠れないサイズ*/, 400 /*固定*/);

    /* メンバ定義 */
    [SerializeField] UILabel m_TitleLabel;
    [SerializeField] UILabel m_CategoryButtonLabel;
    [SerializeField] UILabel m_BackButtonLabel;

    /// <summary>
    /// Shows total bag weight over the player's maximum weight, filled at the end of Init.
    /// </summary>
    [SerializeField] UILabel m_WeightLabel;     // 重さ
    [SerializeField] UILabel m_WeightTextLabel;
    /// <summary>
    /// Shows the inventory's item count over its frame count, as sent by the server.
    /// </summary>
    [SerializeField] UILabel m_FrameLabel;      // 枠
    [SerializeField] UILabel m_FrameTextLabel;

    [SerializeField] UILabel m_CategoryTextLabel;

    [SerializeField] UILabel m_PageLabel;

    [SerializeField] UIGrid m_BarGrid;
    [SerializeField] UIDraggablePanel m_DraggablePanel;

    /// <summary>
    /// Holds the bars of the current page only, including the single placeholder bar used for an
    /// empty category; DeleteBar empties it before every rebuild.
    /// </summary>
    List<ItemInfoBar> m_BarList;                                                           // 生成したバーを管理するためのリスト
    GameObject m_BarPrefab;
    /// <summary>
    /// Indexed by category number: 0 holds every listed item, and item kinds 1, 2, 3, 6, 7 and 4 go
    /// to lists 1, 2, 3, 4, 5 and 6 respectively.
    /// </summary>
    List<List<InventoryListResponsePacket.Bag>> m_ItemInfoList;

    [SerializeField] UIInput m_PageInput;
    /// <summary>
    /// Page count for the current category; CreateExec keeps it at least 1, even for an empty list.
    /// </summary>
    int m_PageMax = 1;
    /// <summary>
    /// One-based page number, clamped by CreateExec and PageUpdate into 1..m_PageMax.
    /// </summary>
    int m_NumPage = 1;

    [SerializeField] UIGrid m_CategoryGrid;
    [SerializeField] TweenScale m_TweenScale;

    [SerializeField] BoxCollider m_FullCollider;            // 画面全体

    /// <summary>
    /// Used as an index into m_ItemInfoList; its default value 0 selects the all-items list until
    /// CategorySort changes it.
    /// </summary>
    ItemBagUIManager.ItemCategory m_CategoryIndex;
    CategoryBar[] m_CategoryBarArray;

    /// <summary>
    /// Keyed by item unique number and filled asynchronously by coroutines started in Init;
    /// CreateExec reads it when labelling weapon bars.
    /// </summary>
    CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;
    CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;
    /// <summary>
    /// Supplies the equipped and avatar-equipped unique numbers used both to filter items in Init
    /// and to set marks in CreateExec.
    /// </summary>
    EquipListResponsePacket m_EQListPacket;

    /// <summary>
    /// Null when nothing is selected; page and category changes clear it, but Init keeps it so the
    /// detail window and highlight come back after a reload.
    /// </summary>
    InventoryListResponsePacket.Bag? m_SelectBag;

    IndividualItemDestroyDetailWindow m_DetailWindow;   // 詳細画面のウィンドウ

    /// <summary>
    /// Sums weight times count over every bag item with known item data, including equipped and
    /// locked items, because the sum is taken before those filters.
    /// </summary>
    int m_Wight;
    int m_Frame;
    int m_FrameMaxCount;

    /// <summary>
    /// Stays null when the revival constant is missing from the constant data.
    /// </summary>
    ItemElement m_RevivalItemEle;

    /// <summary>
    /// Invoked with OK when the window is closed normally and with CANCEL when a revival item can
    /// be received after a discard.
    /// </summary>
    System.Action<GameConstants.WindowResult> m_Result{ get; set; }

    /// <summary>
    /// Focus component for the main window: category button, item bars, page controls, back button
    /// and the detail window's parts.
    /// </summary>
    UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Focus component for the category list; it is enabled only while the list is open.
    /// </summary>
    UIFocusableComponent m_CatFocusCom;

    // ウィンドウクリエイト
    public static IndividualItemDestroyBagWindow Create(System.Action<GameConstants.WindowResult> result)
    {
        // Instantiates the prefab and stores the callback; Awake and Start run through Unity as
        // the object becomes active.
        var window = CommonApi.CreateUi("Prefabs/IndividualItemDestroyBagWindow", "IndividualItemDestroyBagWindow").GetComponent<IndividualItemDestroyBagWindow>();
        window.m_Result = result;
        return window;
    }

    /** Called when the window is awakened. */
    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<ItemInfoBar>();
        m_ItemInfoList = new List<List<InventoryListResponsePacket.Bag>>();
        // Ten lists are created, although only the first m_CategoryNames.Length are filled and
        // cleared.
        for (int i = 0; i < 10; ++i)
        {
            m_ItemInfoList.Add(new List<InventoryListResponsePacket.Bag>());
        }
        m_CategoryBarArray = new CategoryBar[m_CategoryNames.Length];

        m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
        m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

        m_BarPrefab = (GameObject)Resources.Load("Prefabs/ItemInfoBar");

        // The detail window is created here, before SetFocus, so that GetFocusObjList can include
        // its focus objects.
        m_DetailWindow = IndividualItemDestroyDetailWindow.Create(this);

        // 文字列適用
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIP_BAG_TITLE);

        m_CategoryButtonLabel.text = m_CategoryNames[0];
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CHAT_WINDOW_TAB_9);

        m_WeightTextLabel.text = StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_BAG_PARAM1);
        m_FrameTextLabel.text = StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_BAG_PARAM2);

        m_CategoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_BAG_PARAM3);

        // 全域のコライダーの大きさを設定
        m_FullCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
        // The full-screen collider is sized to the UI root and stays off until the category list
        // opens.
        m_FullCollider.enabled = false;

        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REVIVAL_ITEM_NO);
        if (element != null)
        {
            // Takes the first value of the constant as an item number; int.Parse throws if it is
            // not numeric.
            int itemNo = int.Parse(element.value[0]);
            m_RevivalItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
        }

        // At this point m_BarList is empty and the category bars do not exist yet, so both focus
        // lists are refreshed later with SetParts.
        SetFocus();
    }

    System.Collections.IEnumerator Start()
    {
        // Category bars are built in Start because m_CategoryBarArray is only allocated in Awake.
        CategoryBarCreate();

        // Resets the scale tween to its closed state so that the first CategoryOpen toggle opens
        // the list.
        m_TweenScale.enabled = false;
        m_TweenScale.Reset(false);
        m_FullCollider.enabled = false;

        // The category list is hidden only after Init has finished loading.
        yield return Init();

        // カテゴリバーを非表示にする
        CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, false);
    }

    /** アイテムリストの破棄 */
    void AllListClear()
    {
        // Clears only the category lists that are in use, plus both unique-info dictionaries, so
        // that Init can rebuild them from scratch.
        for (int i = 0; i < m_CategoryNames.Length; ++i)
        {
            m_ItemInfoList[i].Clear();
        }
        m_WeaponUniqueInfoList.Clear();
        m_ClothUniqueInfoList.Clear();
    }

    /// <summary>
    /// Runs both at startup and after every discard result, so all totals are reset before the
    /// server data is read again.
    /// </summary>
    public System.Collections.IEnumerator Init()
    {
        m_Wight = 0;
        m_Frame = 0;
        m_FrameMaxCount = 0;

        // 再生成する前にリストをクリアする
        AllListClear();
        DraggablePanelReset();

        // The connect dialog stays up until the list is built and both dictionaries are complete.
        CommonUtilBase.CreateConnectDialog();

        // EQ装備中リスト取得
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(delegate(EquipListResponsePacket equipList)
        {
            // Kept for later use by CreateExec's equip marks and the filtering below.
            m_EQListPacket = equipList;
        }, new EquipListRequestPacket());

        // --- 持ち物リスト取得 ---
        InventoryListResponsePacket.Bag[] bags = new InventoryListResponsePacket.Bag[0];
        // bags starts as an empty array so the loops below run zero times if the callback never
        // assigns it.
        yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory)
        {
            bags = inventory.inBag;

            // フレーム表示
            m_Frame = inventory.inBagItemCount;
            m_FrameMaxCount = inventory.inBagFrameCount;
            m_FrameLabel.text = m_Frame + "/" + m_FrameMaxCount;
        });

        // With one or no bag entries the detail window is hidden; CreateExec shows it again when
        // the current category has items.
        if (bags.Length <= 1)
        {
            m_DetailWindow.gameObject.SetActive(false);
        }

        for (int i = 0; i < bags.Length; ++i)
        {
            var itemPack = bags[i];
            // Entries whose item number has no item data are skipped entirely and add no weight.
            var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemPack.itemNo);
            if (item == null)
            {
                continue;
            }

            // 重さ計算
            m_Wight += item.weight * itemPack.itemCount;

            // 装備中のものは対象外
            if (item.itemKind == 2 || item.itemKind == 3)
            {
                // Weapons and armor (kinds 2 and 3) in the equipped list are left out of every
                // category.
                if (System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => itemPack.itemUniqueNo == id) >= 0)
                {
                    continue;
                }
            }
            else if (item.itemKind == 6 || item.itemKind == 7)
            {
                // Kinds 6 and 7 are checked against the avatar equipment list instead.
                if (System.Array.FindIndex(m_EQListPacket.avatarItemList, id => itemPack.itemUniqueNo == id) >= 0)
                {
                    continue;
                }
            }

            // ロック中のものは対象外
            if (itemPack.locked)
            {
                // Locked items are counted in the weight but never listed.
                continue;
            }

            // Every remaining item goes into the all-items list first, then into its own category
            // below.
            m_ItemInfoList[0].Add(itemPack);

            // Kinds without a case here, such as 5, appear only in the all-items list.
            switch (item.itemKind)
            {
                case 1:
                    m_ItemInfoList[1].Add(itemPack);
                    break;
                case 2:
                    //一般武器処理
                    m_ItemInfoList[2].Add(itemPack);
                    // Each weapon starts its own fetch; the callback stores the result under the
                    // weapon's unique number for CreateExec to read.
                    StartCoroutine(CommonUtil.GetWeaponUniqueInfo(itemPack, delegate (CommonUtilBase.WeaponUniqueInfos weapon)
                    {
                        m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon);
                    }));
                    break;
                case 3:
                    //一般防具処理
                    m_ItemInfoList[3].Add(itemPack);
                    StartCoroutine(CommonUtil.GetClothUniqueInfo(itemPack, delegate(CommonUtilBase.ClothUniqueInfos _cloth)
                    {
                        m_ClothUniqueInfoList.Add(_cloth.clothPacket.inUniqueNo, _cloth);
                    }));
                    break;
                case 4:
                    m_ItemInfoList[6].Add(itemPack);
                    break;
                case 6:
                    m_ItemInfoList[4].Add(itemPack);
                    break;
                case 7:
                    m_ItemInfoList[5].Add(itemPack);
                    break;
            }
        }

        // 重量表示
        m_WeightLabel.GetComponent<UILabel>().text = m_Wight + "/" + PlayerController.inst.playerStatus.maxWeight;

        // 武器・防具の固有情報がすべて揃うまで待つ
        int uniqueCount = m_ItemInfoList[2].Count + m_ItemInfoList[3].Count;
        // Polls once per frame until the dictionaries hold one entry per weapon and armor. For
        // example, 3 weapons and 2 armors wait for 5 entries in all.
        while (uniqueCount != m_WeaponUniqueInfoList.Count + m_ClothUniqueInfoList.Count)
        {
            yield return null;
        }

        // The current category and page survive the reload; CreateExec clamps the page if the list
        // has shrunk.
        CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);

        // Refills the detail window for a selection kept across the reload.
        if (m_SelectBag.HasValue)
        {
            m_DetailWindow.SetInfo(m_SelectBag.Value);
        }

        // 生成完了
        CommonUtilBase.DeleteConnectDialog();

        // Registers the rebuilt bars with the main focus component; CreateExec's own refresh
        // passes false instead.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /// <summary>
    /// Rebuilds the bars for one page of the given list, using m_NumPage and MAX_BAR_COUNT, and
    /// refreshes the page label and focus list.
    /// </summary>
    void CreateExec(List<InventoryListResponsePacket.Bag> items)
    {
        GameObject newObject;

        // ウィンドウ横幅の半分のサイズ
        float windowHalfSize = 200;

        int pageNum;

        // 既存のバーを破棄
        DeleteBar();

        // 最大ページ数の算出
        m_PageMax = items.Count / MAX_BAR_COUNT;
        if (items.Count % MAX_BAR_COUNT > 0)
        {
            ++m_PageMax;
        }
        if (m_PageMax == 0)
        {
            ++m_PageMax;
        }

        // A discard can shrink the list, so the current page is pulled back to the last page that
        // still exists.
        if (m_NumPage > m_PageMax)
        {
            m_NumPage = m_PageMax;
        }

        PageLabelUpdate();

        // アイテム数が0だった場合の処理
        if (items.Count <= 0)
        {
            // An empty category shows one bar in off mode, which is added to m_BarList so that the
            // next DeleteBar removes it. This path returns before the focus refresh at the end.
            newObject = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
            var offBar = newObject.GetComponent<ItemInfoBar>();
            offBar.SetOffMode();
            m_BarList.Add(offBar);

            m_BarGrid.Reposition();

            // 詳細ウィンドウは非表示にする
            m_DetailWindow.gameObject.SetActive(false);
            return;
        }

        // The detail window is reactivated here after an empty category or Init's early hide.
        if (!m_DetailWindow.gameObject.activeInHierarchy)
        {
            m_DetailWindow.gameObject.SetActive(true);
        }

        // ページ内アイテムバー情報の生成
        pageNum = (m_NumPage - 1) * MAX_BAR_COUNT;

        // For example, page 3 of 23 items starts at index 20 and leaves 3 bars; a full page is
        // capped at 10.
        int barCount = items.Count - pageNum;

        if (barCount > MAX_BAR_COUNT)
        {
            barCount = MAX_BAR_COUNT;
        }

        // --- アイテム情報バーの生成 ---
        for (int i = pageNum; i < pageNum + barCount; ++i)
        {
            // A failed instantiation is skipped, and no bar is added for that item.
            newObject = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
            if (newObject == null)
            {
                continue;
            }

            // ドラッグ出来るように登録する
            UIDragPanelContents dragScrollView = newObject.AddComponent<UIDragPanelContents>();
            dragScrollView.draggablePanel = m_DraggablePanel;

            // ItemInfoBarコンポーネント
            var bar = newObject.GetComponent<ItemInfoBar>();
            // Items in these lists already had their item data checked in Init.
            var itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(items[i].itemNo);

            // 半分のサイズを設定
            bar.WindowHalfSize = windowHalfSize;

            // 所持データ設定
            bar.SetBag(items[i]);

            // イベントレシーバー設定
            bar.SetEventReceiver(this.gameObject, SELECT_METHOD_NAME);

            // Weapons and armor get an equip mark and their unique info, which Init's wait loop
            // has already collected.
            if (itemEle.itemKind == 2 || itemEle.itemKind == 3)
            {
                // 装備品の場合は装備中マークを表示する
                bool equipMark = Array.FindIndex(m_EQListPacket.inEquipItemList, id => items[i].itemUniqueNo == id) >= 0;
                bar.IsEquip = equipMark;
                bar.SetEquipMark(equipMark, StringTable.GetStringTable(StringTable.TableData.WEAPON_KIND_4), new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));

                if (itemEle.itemKind == 2)
                {
                    // Looks up the weapon by unique number in the dictionary filled by Init's
                    // coroutines; armor uses the cloth dictionary below.
                    bar.SetWeaponInfo(m_WeaponUniqueInfoList[items[i].itemUniqueNo], true);
                }
                else
                {
                    bar.SetArmorInfo(m_ClothUniqueInfoList[items[i].itemUniqueNo], true);
                }
            }
            else if (itemEle.itemKind == 6 || itemEle.itemKind == 7)
            {
                // アバター装備中かどうか
                bar.SetLabel(itemEle.jpName, string.Empty);
                // Avatar items are marked when their unique number is in the avatar equipment
                // list.
                bool avatarMark = Array.FindIndex(m_EQListPacket.avatarItemList, id => items[i].itemUniqueNo == id) >= 0;
                bar.SetEquipMark(avatarMark, "AVATAR_MARK", new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));
            }
            else if (itemEle.itemKind == 1 && itemEle.isShortCut > 0)
            {
                // ショートカットに設定されているかどうか
                Shortcut shortcut = ShortCutManager.m_inst.myCharaShortcut;
                // Kind 1 items that can be put on a shortcut are marked when the player's shortcut
                // holds this unique number.
                bool isShort = shortcut.IsShortCut(items[i].itemUniqueNo);
                bar.SetLabel(itemEle.jpName, string.Empty);
                bar.SetEquipMark(isShort, "SHORTCUT_MARK", new Color32(0, 200, 255, 255), new Color32(0, 0, 255, 255));
            }
            else
            {
                bar.SetLabel(itemEle.jpName, string.Empty);
                bar.SetEquipMark(false, string.Empty, Color.white, Color.white);
            }

            // The bar is added after the marks are set and before the selection check, which walks
            // m_BarList.
            m_BarList.Add(bar);

            // 選択中のアイテムであれば選択状態にする
            if (m_SelectBag.HasValue && m_SelectBag.Value.itemUniqueNo == items[i].itemUniqueNo)
            {
                // Restores the highlight and the detail window when the stored selection is on
                // this page.
                SelectExec(items[i]);
            }
        }

        // 再配置
        m_BarGrid.Reposition();

        // Passes the new bars to the main focus component.
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    /// <summary>
    /// DestroyImmediate removes the bars at once, so the following grid Reposition does not lay out
    /// bars that are still being destroyed.
    /// </summary>
    private void DeleteBar()
    {
        // ページ内アイテムバー情報の破棄
        if (m_BarList != null)
        {
            for (int i = 0; i < m_BarList.Count; ++i)
            {
                DestroyImmediate(m_BarList[i].gameObject);
            }
            m_BarList.Clear();
        }
    }

    // 選択アイテムが更新された時、表示上の処理
    private void SelectExec(InventoryListResponsePacket.Bag bag)
    {
        // Bars report selection through SELECT_METHOD_NAME on this object; storing the bag here
        // lets CreateExec and Init restore it after a rebuild.
        m_SelectBag = bag;

        m_DetailWindow.SetInfo(bag);

        // 全バーの色を変更する
        foreach (var bar in m_BarList)
        {
            // Each bar compares its own unique number with the selected one to choose its
            // background color.
            bar.BackColorCheck(bag.itemUniqueNo);
        }
    }

    /** ページを変更する */
    void PageUpdate(int in_page)
    {
        // ページが1つしかない場合は何もしない
        if (m_PageMax <= 1)
        {
            // With a single page, the previous and next buttons and the page input do nothing.
            return;
        }

        int page = in_page;

        // Out-of-range requests are clamped: asking for page 0 gives page 1, and asking past the
        // end gives the last page.
        if (page < 1)
        {
            page = 1;
        }
        else if (page > m_PageMax)
        {
            page = m_PageMax;
        }

        m_NumPage = page;
        DraggablePanelReset();
        // A page change drops the selection, so the new page starts with no highlight.
        m_SelectBag = null;
        CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
    }

    /** ページ表記を変更 */
    void PageLabelUpdate()
    {
        // The page input field mirrors the label so it always shows the page being displayed.
        m_PageLabel.text = StringTable.GetStringTable(StringTable.TableData.PAGE_LABEL) + m_NumPage + "/" + m_PageMax;

        // 数字入力欄も変更
        m_PageInput.text = m_NumPage.ToString();
    }

    /** DraggablePanelの位置を初期化 */
    public void DraggablePanelReset()
    {
        // Resets the panel's scroll, then its position and clip range to the default constants.
        m_DraggablePanel.ResetPosition();

        // 位置を初期化
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        // クリップ範囲を初期化
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
    }

    /** DraggablePanelの位置を変更 */
    public void DraggablePanelSet()
    {
        // Scrolls the panel so that the selected bar is in view, moving 100 units per bar index.
        int i = 0;      // ループ用変数
        int selectIndex;

        // 選択中のバー位置にDraggableパネルを移動させる
        if (m_SelectBag.HasValue)
        {
            // 選択中のバーのカウントを取得
            selectIndex = -1;

            // Finds the selected bar's index on the current page; it stays -1 if the selection is
            // on another page.
            for (i = 0; i < m_BarList.Count; i++)
            {
                if (m_SelectBag.Value.itemUniqueNo == m_BarList[i].Bag.itemUniqueNo)
                {
                    selectIndex = i;
                    break;
                }
            }

            // バー10個の中で選択されている場合
            if (MAX_BAR_COUNT - 4 <= selectIndex)
            {
                // 座標の位置を移動
                selectIndex = MAX_BAR_COUNT - 4;
            }

            // マイナスの採番ではないこと
            if (0 <= selectIndex)
            {
                // The index is first capped at MAX_BAR_COUNT - 4, i.e. 6. For example, index 8
                // becomes 6, so the panel moves up 600 and the clip range moves down 600; index 3
                // moves it by 300.
                i = selectIndex;
                m_DraggablePanel.transform.localPosition = new Vector3(DEFAULT_PANEL_POS.x, DEFAULT_PANEL_POS.y + i * 100, 0);

                m_DraggablePanel.panel.clipRange = new Vector4(DEFAULT_PANEL_CLIPRANGE.x, DEFAULT_PANEL_CLIPRANGE.y - i * 100, DEFAULT_PANEL_CLIPRANGE.z, DEFAULT_PANEL_CLIPRANGE.w);
            }
            else
            {
                // The selection is not on this page, so the default view is used.
                DraggablePanelReset();
            }
        }
        else
        {
            DraggablePanelReset();
        }
    }

    /** カテゴリバーの生成 */
    public void CategoryBarCreate()
    {
        int i;

        // Builds one CategoryBar per category name; a bar's CategoryNo is its index in
        // m_CategoryNames.
        GameObject barPrefab = (GameObject)Resources.Load("Prefabs/CategoryBar");

        for (i = 0; i < m_CategoryBarArray.Length; i++)
        {
            m_CategoryBarArray[i] = ChatWindowExec.CreatePreUI(barPrefab, m_CategoryGrid.transform).GetComponent<CategoryBar>();

            // The parent, position and scale are set explicitly so that the grid's Reposition lays
            // out the bars from a known state.
            m_CategoryBarArray[i].transform.parent = m_CategoryGrid.transform;
            m_CategoryBarArray[i].transform.localPosition = Vector3.zero;
            m_CategoryBarArray[i].transform.localScale = Vector3.one;

            m_CategoryBarArray[i].CategoryName = m_CategoryNames[i];
            // CategorySort casts this number to the category index, so it must match the order of
            // m_CategoryNames and of m_ItemInfoList.
            m_CategoryBarArray[i].CategoryNo = i;
            m_CategoryBarArray[i].eventReceiver = this.gameObject;
            m_CategoryBarArray[i].callWhenSelected = EVENT_METHOD_NAME;
        }
        m_CategoryGrid.Reposition();

        // The bars exist only now, so the category focus list is refreshed here.
        m_CatFocusCom.SetParts(GetCatFocusObjList(), true);
    }

    /** カテゴリ変更 */
    private void CategorySort(CategoryBar bar)
    {
        // カテゴリ名を変更する
        m_CategoryButtonLabel.text = bar.CategoryName;

        // カテゴリ番号を変更する
        m_CategoryIndex = (ItemBagUIManager.ItemCategory)bar.CategoryNo;

        // カテゴリバーを開く
        CategoryOpen();

        {
            // フローティングスクロールバーの位置を初期位置に戻す
            DraggablePanelReset();
            // 選択中のバーをリセットする
            m_SelectBag = null;
            // Picking a category goes back to page 1 with no selection and rebuilds from that
            // category's list. The CategoryOpen call above toggles the open list closed again.
            m_NumPage = 1;
            CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
        }
    }

    /** カテゴリボタンを押下時処理 */
    public void CategoryOpen()
    {
        // Each call flips the list between open and closed; the bars are activated first so the
        // tween can show them.
        CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, true);
        m_TweenScale.Toggle();
        if (m_FullCollider.enabled)
        {
            m_FullCollider.enabled = false;
        }
        else
        {
            m_FullCollider.enabled = true;
        }
        // While the list is open, the full-screen collider blocks clicks on the rest of the
        // window, and key focus moves to the category list.
        m_CatFocusCom.enabled = m_FullCollider.enabled;
    }

    // カテゴリ選択　アニメーション終了　コライダーチェック
    public void CategotyTweenEnd()
    {
        // When the list has closed, the category bars are deactivated; while it is open they are
        // left visible.
        if (m_FullCollider.enabled == false)
        {
            foreach (var cat in m_CategoryBarArray)
            {
                CommonUtilBase.SetActiveRecursively(cat.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Dispatches on the clicked object's name; the page buttons are named by the localized OK and
    /// CANCEL strings.
    /// </summary>
    override public void OnChildClick(GameObject component)
    {
        string buttonName = component.name;

        if (buttonName == null)
        {
            return;
        }

        if (buttonName == StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_BUTTON_OK))
        {
            // The OK-named button goes to the previous page, and PageUpdate clamps the value at 1.
            PageUpdate(m_NumPage - 1);
        }
        else if (buttonName == StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_BUTTON_CANCEL))
        {
            // The CANCEL-named button goes to the next page, clamped at m_PageMax.
            PageUpdate(m_NumPage + 1);
        }
        else if (buttonName == "Category_Button")
        {
            // カテゴリ変更ボタンを押した
            CategoryOpen();
        }
        else if (buttonName == "Preview_Button")
        {
            CategoryOpen();
        }
        else if (buttonName == "btn_close")
        {
            // The detail window is a separate object created in Awake, so it is destroyed here
            // along with this window after the callback is invoked.
            m_Result(GameConstants.WindowResult.OK);
            DestroyImmediate(m_DetailWindow.gameObject);
            DestroyImmediate(this.gameObject);
        }
    }

    override public void OnChildSubmit(GameObject component)
    {
        string name = component.name;

        if (StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_BUTTON_INPUT) == name)
        {
            // The typed text is converted with bounds 1 and m_PageMax before the page is reloaded.
            m_NumPage = CommonUtilBase.StringToInt(1, m_PageMax, m_PageInput.text);

            m_PageInput.text = m_NumPage.ToString();

            // 入力されたページにリロード
            PageUpdate(m_NumPage);
        }
    }

    /** Called on back keys */
    override public void OnBackKey()
    {
        // The back key closes the window the same way as the close button.
        m_Result(GameConstants.WindowResult.OK);
        DestroyImmediate(m_DetailWindow.gameObject);
        DestroyImmediate(this.gameObject);
    }

    // ------------------------------------------------------------------------
    #region パケット送受信関数群
    // ------------------------------------------------------------------------
    /// <summary>
    /// 選択しているアイテムをサーバーと通信して棄却する
    /// </summary>
    /// <param name="bag"></param>
    /// <param name="selectNum"></param>
    /// <returns></returns>
    public Coroutine DestroySelect(InventoryListResponsePacket.Bag bag, int selectNum) { return StartCoroutine(destroySelect(bag, selectNum)); }

    /// <summary>
    /// DestroySelectの処理本体
    /// </summary>
    /// <param name="bag"></param>
    /// <param name="selectNum"></param>
    /// <returns></returns>
    public IEnumerator destroySelect(InventoryListResponsePacket.Bag bag, int selectNum)
    {
        // Sends the discard for bag with the count selectNum, then acts on the server's result.
        CommonUtilBase.CreateConnectDialog();

        // TCPインベントリアイテム減
        InventoryDumpResponsePacket inventoryDumpResPacket = null;
        // The count is cast to short to fit the request packet.
        yield return NetManager.inst.ExchangePacket<InventoryDumpResponsePacket>(dst => inventoryDumpResPacket = dst, new InventoryDumpRequestPacket(bag.itemUniqueNo, (short)selectNum));

        CommonUtilBase.DeleteConnectDialog();

        // 通信結果表示
        switch (inventoryDumpResPacket.inResult)
        {
            // On success and on each handled error, an OK dialog is shown, and dismissing it
            // reloads the list through Init.
            case InventoryDumpResponsePacket.Result.SUCCESS:
                OkWindowExec.Create((res) =>
                {
                    StartCoroutine(Init());
                }, StringTable.GetStringTable(StringTable.TableData.BAG_REBUILD_QUESTION), StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_COMPLETE));
                break;
            case InventoryDumpResponsePacket.Result.P_E_IN_BATTLE:
                OkWindowExec.Create((res) =>
                {
                    StartCoroutine(Init());
                }, StringTable.GetStringTable(StringTable.TableData.BAG_REBUILD_QUESTION), StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_ERR9));
                break;
            case InventoryDumpResponsePacket.Result.P_E_TRADE_ITEM:
                OkWindowExec.Create((res) =>
                {
                    StartCoroutine(Init());
                }, StringTable.GetStringTable(StringTable.TableData.BAG_REBUILD_QUESTION), StringTable.GetStringTable(StringTable.TableData.INDIVIDUALITEMDESTROY_ERR16));
                break;
            // The discard succeeded and a revival item is due; the window closes only if the bag
            // can take that item.
            case InventoryDumpResponsePacket.Result.SUCCESS_REVIVAL:
                {
                    // 復活アイテムを受け取れるだけの空きができたか
                    bool isReceivable = false;
                    ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
                    // This compares the bag weight after the discard with the weight at which a
                    // revival item still fits: the player's maximum weight less the revival
                    // item's weight. For example, with maximum weight 20, revival weight 5 and bag
                    // weight 21, discarding 3 items of weight 2 leaves 15 and passes, and
                    // discarding 2 leaves 17 and fails.
                    if (m_Wight - itemEle.weight * selectNum <= PlayerController.inst.playerStatus.maxWeight - m_RevivalItemEle.weight)
                    {
                        // A free frame is needed as well, unless this discard empties the whole
                        // stack, which frees its frame.
                        if (m_Frame < m_FrameMaxCount)
                        {
                            isReceivable = true;
                        }
                        else if (bag.itemCount - selectNum <= 0)
                        {
                            isReceivable = true;
                        }
                    }

                    if (isReceivable)
                    {
                        // CANCEL tells the caller that the revival item can be received.
                        m_Result(GameConstants.WindowResult.CANCEL);

                        DestroyImmediate(m_DetailWindow.gameObject);
                        DestroyImmediate(this.gameObject);
                    }
                    else
                    {
                        // The revival item cannot fit, so the list is reloaded instead of closing.
                        StartCoroutine(Init());
                    }
                }
                break;
        }

        // Result values without a case show nothing and leave the list as it is.
        yield return null;
    }
    #endregion
    // ------------------------------------------------------------------------

    /* フォーカス制御用関数 */
    private void SetFocus()
    {
        // Builds the main focus list from the current objects; Init and CreateExec replace its
        // parts later with SetParts.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.KEY_1OR2, this.gameObject);

        // 送信キー入力動作設定
        // ボタン入力　どのボタンでもこの動作
        m_FocusCom.onSubmitKeyAction = delegate (GameObject obj)
        {
            // 表示切替ボタンを押した場合
            if (obj != null && SELECT_METHOD_NAME == obj.name)
            {
                // Submitting the object named like SELECT_METHOD_NAME hands key focus to the
                // category list.
                m_CatFocusCom.enabled = true;
            }
        };

        // カテゴリ用フォーカスコンポーネント作成
        m_CatFocusCom = UIFocusableComponent.CreateAndSetFocus(GetCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.KEY_1OR2, this.gameObject);

        // 送信キー入力動作設定
        // ボタン入力　どのボタンでもこの動作
        m_CatFocusCom.onSubmitKeyAction = delegate (GameObject obj)
        {
            // Submitting any category bar gives focus back to the main component.
            m_CatFocusCom.enabled = false;
        };

        // The category list starts closed, so its focus component starts disabled.
        m_CatFocusCom.enabled = false;
    }

    /// <summary>
    /// Gives the key navigation order: category button, page bars, previous button, page input,
    /// next button, back button, then the detail window's objects.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> _objList = new List<GameObject>();

        // カテゴリボタン
        _objList.Add(m_CategoryButtonLabel.transform.parent.gameObject);

        // バー
        foreach (var _bar in m_BarList)
        {
            _objList.Add(_bar.gameObject);
        }

        // 前ページボタン
        _objList.Add(this.transform.Find(StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_BUTTON_OK)).gameObject);

        // ページボタン
        _objList.Add(m_PageInput.gameObject);
        _objList.Add(this.transform.Find(StringTable.GetStringTable(StringTable.TableData.COMMON_WINDOW_BUTTON_CANCEL)).gameObject);

        // 戻るボタン
        _objList.Add(m_BackButtonLabel.transform.parent.gameObject);

        // GetFocusObjList is also called from SetFocus, so the null check covers the case where
        // the detail window does not exist.
        if (m_DetailWindow != null)
        {
            _objList.AddRange(m_DetailWindow.GetFocusObjList());
        }

        return _objList;
    }

    private List<GameObject> GetCatFocusObjList()
    {
        List<GameObject> _objList = new List<GameObject>();

        foreach (var _catBar in m_CategoryBarArray)
        {
            // Before CategoryBarCreate runs, the array entries are still null, so the list is
            // empty at that point.
            if (_catBar != null)
            {
                _objList.Add(_catBar.gameObject);
            }
        }

        return _objList;
    }
}
