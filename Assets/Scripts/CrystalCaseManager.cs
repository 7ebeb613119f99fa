/*
 * Runs the crystal case screens as one Unity component that loads server data, keeps it in lists
 * and switches between three menus. CreateNPC or CreateMainMenu builds the UI object, destroys any
 * earlier instance and records the mode and the first state. Start then runs Init, which checks
 * the unlock, fetches the case contents, bag and warehouse candidates, bonus totals, character
 * stats and item status, and creates the menus once. ChangeState shows one menu or reruns Init for
 * a reload. Close and UseItemClose destroy the object, and OnDestroy removes the menus and reports
 * m_return to m_Result when that callback is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * クリスタケース 管理
 */
public class CrystalCaseManager : MonoBehaviour
{
    /// <summary>
    /// Singleton slot. The Create methods overwrite it and OnDestroy clears it. Callbacks from Init
    /// reach the instance through this field, not through this.
    /// </summary>
    public static CrystalCaseManager inst;

    /// <summary>
    /// The three menus are created once by Init and destroyed in OnDestroy. ChangeState only
    /// toggles their active flags, so their state carries over between screens.
    /// </summary>
    private CrystalCaseSelectMenu m_CrystalCaseSelectMenu;
    private CrystalCaseItemSelectMenu m_CrystalCaseItemSelectMenu;
    private CrystalCaseItemRestoreMenu m_CrystalCaseItemRestoreMenu;
    /// <summary>
    /// Set from the capacity argument of the ListupCrystalCaseStart callback on each Init. It keeps
    /// its old value if the callback never runs.
    /// </summary>
    private int m_crystalItemListCapacity;
    /// <summary>
    /// Each of these three packets is replaced on every Init pass. Until the first pass stores them
    /// they are null, and the string builders below read m_addStatusPacket without a check.
    /// </summary>
    private ChrStatResponsePacket m_chrStatPacket;
    private GetItemStatusInfoListResponse m_itemStatusListPacket;
    private CrystalCaseGetAddStatusResponse m_addStatusPacket;
    /// <summary>
    /// Set by the Create method. It decides whether Init hides the main UI, which dialog
    /// ReleaseCheck shows, and whether OnDestroy shows the main UI again.
    /// </summary>
    private CreateMode m_createMode;
    /// <summary>
    /// The state that Init's completion callback enters. The Create methods set it, and the ReInit
    /// cases of ChangeState overwrite it before they start Init.
    /// </summary>
    private State m_initAfterState;
    /// <summary>
    /// The NPC whose texts and name ReleaseCheck shows. CreateMainMenu sets it to 0, which skips
    /// the NPC windows.
    /// </summary>
    private int m_npcNo;
    /// <summary>
    /// Filled by the callback passed to CrystalCaseSelectMenu.Create. It stays null until the
    /// select menu reports a choice.
    /// </summary>
    private CrystalItemInfo m_selectCrystalItem;
    /// <summary>
    /// Invoked once from OnDestroy with m_return.
    /// </summary>
    private Action<bool> m_Result;
    private InventoryListResponsePacket.Bag m_costBag;
    /// <summary>
    /// Read once in Awake from the crystal-case sort/filter switch and exposed through
    /// IsUseNewFilterSort.
    /// </summary>
    private bool m_useNewFilterSort;
    private CompactDictionary<PullDownCategory, string> m_CatNameDic;
    /// <summary>
    /// Init waits until three seconds after this time before it closes the connect dialog. The
    /// default value lies far in the past, so no wait happens until the setter is used.
    /// </summary>
    private DateTime m_expandItemUseTime;
    /// <summary>
    /// These two flags are set by the ReInit item-select states and cleared right after the
    /// matching menu receives them, so each one affects a single InitInfo call.
    /// </summary>
    private bool isReInitCrystal;
    private bool isReInitRestore;
    /// <summary>
    /// All three lists are cleared and rebuilt on every Init pass. Their Index values start at 1
    /// and count only the entries that pass the filters.
    /// </summary>
    private List<CostItemInfo> m_bagCostItemList = new List<CostItemInfo>();
    private List<CostItemInfo> m_warehouseCostItemList = new List<CostItemInfo>();
    private List<CrystalItemInfo> m_crystalItemList = new List<CrystalItemInfo>();
    /// <summary>
    /// Starts as true, so OnDestroy reports true unless ChangeState(State.Close) set it to false
    /// first.
    /// </summary>
    private bool m_return = true;
    /// <summary>
    /// These two values are passed as the text kind to npcTextData.GetText in ReleaseCheck: the
    /// first when the feature is locked, the second when it is open.
    /// </summary>
    private readonly byte TEXT_LOCK_UI = 1;
    private readonly byte TEXT_UNLOCK_UI = 2;
    /// <summary>
    /// Prefix of the PlayerPrefs key that OpenMessageCheck uses to remember the first-open message
    /// per player.
    /// </summary>
    private readonly string CRYSTALCASE_OPEN_MSG = Module.gwp<string>(3394420720u);

    public static int DISP_MAX = 5;

    /// <summary>
    /// Each of these three getters builds a new array on every read. A caller can reorder or change
    /// the array without touching the stored list, but each read allocates.
    /// </summary>
    public CostItemInfo[] BagCostItemList
    {
        get { return m_bagCostItemList.ToArray(); }
    }

    public CostItemInfo[] WareHouseCostItemList
    {
        get { return m_warehouseCostItemList.ToArray(); }
    }

    public CrystalItemInfo[] CrystalItemList
    {
        get { return m_crystalItemList.ToArray(); }
    }

    public int CrystalItemListCapacity
    {
        get { return m_crystalItemListCapacity; }
    }

    public ChrStatResponsePacket ChrStatPacket
    {
        get { return m_chrStatPacket; }
    }

    public GetItemStatusInfoListResponse ItemStatusListPacket
    {
        get { return m_itemStatusListPacket; }
    }

    /// <summary>
    /// Returns itemUniqueNo from the stored m_costBag struct.
    /// </summary>
    public long CostItemUniqueID
    {
        get { return m_costBag.itemUniqueNo; }
    }

    public CrystalItemInfo SelectCrystalItem
    {
        get { return m_selectCrystalItem; }
    }

    public bool IsUseNewFilterSort
    {
        get { return m_useNewFilterSort; }
    }

    public CompactDictionary<PullDownCategory, string> CatNameDic
    {
        get { return m_CatNameDic; }
    }

    /// <summary>
    /// Writable from outside so that a caller can record when an expansion item was used. Init
    /// reads it to decide how long to wait.
    /// </summary>
    public DateTime ExpandItemUseTime
    {
        get { return m_expandItemUseTime; }
        set { m_expandItemUseTime = value; }
    }

    /// <summary>
    /// The old instance is destroyed first, then the UI object is created and its component takes
    /// the static slot. The mode, target state and NPC number are set in the same call, before
    /// Unity runs Start on a later frame, so Init sees them.
    /// </summary>
    public static CrystalCaseManager CreateNPC(int npcNo)
    {
        if (inst != null)
        {
            Destroy(inst);
        }

        // GetComponent returns the CrystalCaseManager on the created object. If the object does
        // not carry one, inst is null and the next line throws.
        var managerObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwm<string>(3044619270u));
        inst = managerObject.GetComponent<CrystalCaseManager>();

        inst.m_createMode = CreateMode.CretateNpc;
        inst.m_initAfterState = State.NpcMain;
        inst.m_npcNo = npcNo;
        return inst;
    }

    /// <summary>
    /// Same steps as CreateNPC, but in main-menu mode, with MainMenuMain as the first state and NPC
    /// number 0.
    /// </summary>
    public static CrystalCaseManager CreateMainMenu()
    {
        if (inst != null)
        {
            Destroy(inst);
        }

        var managerObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwp<string>(4194461065u));
        inst = managerObject.GetComponent<CrystalCaseManager>();

        inst.m_createMode = CreateMode.CretateMain;
        inst.m_initAfterState = State.MainMenuMain;
        inst.m_npcNo = 0;
        return inst;
    }

    /// <summary>
    /// Awake sets only values that do not depend on the create mode: the filter flag, the category
    /// names and the expansion time.
    /// </summary>
    void Awake()
    {
        m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_CRYSTAL_CASE);
        m_CatNameDic = new CompactDictionary<PullDownCategory, string>();
        // Four categories, each named from its own string table entry. ALL, WEAPON and ARMOR are
        // the item kinds, and SORT_FILTER is the entry for the sort/filter setting.
        GenericDictionaryExtention.Add(m_CatNameDic, PullDownCategory.ALL, StringTable.GetStringTable((StringTable.TableData)199));
        GenericDictionaryExtention.Add(m_CatNameDic, PullDownCategory.WEAPON, StringTable.GetStringTable((StringTable.TableData)201));
        GenericDictionaryExtention.Add(m_CatNameDic, PullDownCategory.ARMOR, StringTable.GetStringTable((StringTable.TableData)202));
        GenericDictionaryExtention.Add(m_CatNameDic, PullDownCategory.SORT_FILTER, StringTable.GetStringTable((StringTable.TableData)4589));
        // A default DateTime makes the Init wait negative, so no wait occurs.
        m_expandItemUseTime = default(DateTime);
    }

    void Start()
    {
        // Start runs the full first load with the unlock check enabled. The state chosen by
        // CreateNPC or CreateMainMenu is applied only after every server request and the menu
        // creation have finished.
        StartCoroutine(Init(() => { inst.ChangeState(m_initAfterState); }, true));
    }

    void OnDestroy()
    {
        // The static slot is cleared first if it still holds this instance. A later Create call
        // then sees null and does not destroy this instance a second time.
        if (inst == this)
        {
            inst = null;
        }

        // Each menu is destroyed through its own gameObject. A null check skips a menu that Init
        // never created, for example when the unlock check closed the manager before any menu
        // existed.
        if (m_CrystalCaseSelectMenu != null)
        {
            Destroy(m_CrystalCaseSelectMenu.gameObject);
        }
        if (m_CrystalCaseItemSelectMenu != null)
        {
            Destroy(m_CrystalCaseItemSelectMenu.gameObject);
        }
        if (m_CrystalCaseItemRestoreMenu != null)
        {
            Destroy(m_CrystalCaseItemRestoreMenu.gameObject);
        }

        // Only the main-menu mode hid the main UI in Init, so only that mode shows it again here.
        if (m_createMode == CreateMode.CretateMain)
        {
            UIManager.MainUIVisible = true;
        }

        // The close callback gets m_return. It is false after State.Close and true after
        // UseItemClose, or if the object is destroyed without going through ChangeState.
        if (m_Result != null)
        {
            m_Result(m_return);
        }
    }

    /// <summary>
    /// 初期化（サーバからの情報取得とメニュー生成）
    /// </summary>
    private IEnumerator Init(Action dst, bool release_check)
    {
        // The main UI is hidden before any request runs, so it stays hidden during the lock dialog
        // too. OnDestroy shows it again for this mode.
        if (m_createMode == CreateMode.CretateMain)
        {
            UIManager.MainUIVisible = false;
        }

        // Only Start passes true. ReInit passes from ChangeState skip both the unlock dialog and
        // the first-open message.
        if (release_check)
        {
            bool release = false;
            yield return ReleaseCheck((ret) => { release = ret; });
            if (!release)
            {
                // When the feature is locked, the manager closes itself through State.Close. No
                // menus are created and dst is never called.
                ChangeState(State.Close);
                yield break;
            }
        }

        // The connect dialog covers the whole fetch sequence and is removed below only after the
        // optional wait.
        CommonUtilBase.CreateConnectDialog();
        // The case list is fetched first because OpenMessageCheck reads CrystalItemList to decide
        // whether to show its window.
        yield return GetCrystallizeItemList();

        // The connect dialog is taken down while the first-open window may be showing, and put
        // back for the requests that follow.
        if (release_check)
        {
            CommonUtilBase.DeleteConnectDialog();
            yield return OpenMessageCheck();
            CommonUtilBase.CreateConnectDialog();
        }

        // The requests run one after another. Each yield return waits for the previous exchange to
        // finish and its callback to store the result before the next one starts.
        yield return GetCostItemList();
        yield return GetCostItemListInWareHouse();
        yield return CommonApi.CrystalCaseGetAddStatusStart((addStatus) => { m_addStatusPacket = addStatus; });
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((chrStat) => { m_chrStatPacket = chrStat; }, new ChrStatRequestPacket());
        yield return NetManager.inst.ExchangePacket<GetItemStatusInfoListResponse>((itemStatusList) => { m_itemStatusListPacket = itemStatusList; }, new GetItemStatusListRequest());

        // 拡張アイテム使用直後は反映待ち
        TimeSpan waitTime = m_expandItemUseTime.AddSeconds(3d) - DateTime.Now;
        if (waitTime.TotalSeconds > 0d)
        {
            // The wait is capped at 3 seconds, even if ExpandItemUseTime was set to a time in the
            // future.
            float waitSeconds = Mathf.Min(3f, (float)waitTime.TotalSeconds);
            yield return new WaitForSeconds(waitSeconds);
        }

        // The dialog comes down before the menus are created and before dst changes state.
        CommonUtilBase.DeleteConnectDialog();

        // The menus are created only once. Re-init passes refill the data but reuse the existing
        // menu objects.
        if (m_CrystalCaseSelectMenu == null)
        {
            // The select menu reports the chosen case item through this callback. It is stored for
            // SelectCrystalItem.
            m_CrystalCaseSelectMenu = CrystalCaseSelectMenu.Create((selectedItem) => { m_selectCrystalItem = selectedItem; });
        }
        if (m_CrystalCaseItemSelectMenu == null)
        {
            m_CrystalCaseItemSelectMenu = CrystalCaseItemSelectMenu.Create();
        }
        if (m_CrystalCaseItemRestoreMenu == null)
        {
            m_CrystalCaseItemRestoreMenu = CrystalCaseItemRestoreMenu.Create();
        }

        // dst runs only when Init reaches its end. Every caller passes a lambda that enters
        // m_initAfterState through inst.
        dst();
    }

    /// <summary>
    /// 手持ちのクリスタライズ可能アイテム取得
    /// </summary>
    private IEnumerator GetCostItemList()
    {
        // The list is cleared before the requests, so it is empty while they run and is rebuilt
        // from scratch.
        m_bagCostItemList.Clear();

        InventoryListResponsePacket.Bag[] bagItemList = null;
        // Only the inBag array of the inventory response is kept. The equip list is fetched next
        // so that equipped items can be excluded.
        yield return CommonApi.GetInventoryItemListStart((inventory) => { bagItemList = inventory.inBag; });

        EquipListResponsePacket eqListPacket = null;
        yield return CommonUtil.GetEquipList((equipList) => { eqListPacket = equipList; });

        // index counts only the accepted items. Example: of four bag items, if the second is
        // locked the other three get indices 1, 2 and 3.
        int index = 1;
        // bagItemList is read without a null check, unlike the case list in
        // GetCrystallizeItemList.
        foreach (var bag in bagItemList)
        {
            // An item is a candidate only if it is unlocked, known to the item table, equippable,
            // neither an avatar nor a jewel, not equipped, and not above the crystal case level
            // limit.
            if (bag.locked) { continue; }

            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            if (item == null) { continue; }
            if (!item.isEquipItem) { continue; }
            if (item.isAvatar) { continue; }
            if (item.isJewel) { continue; }

            // 装備中のものは除外
            bool isEquip = Array.FindIndex(eqListPacket.inEquipItemList, (equippedUniqueNo) => equippedUniqueNo == bag.itemUniqueNo) >= 0;
            if (isEquip) { continue; }

            // The level limit is fetched again for each item. Items at exactly the limit are
            // accepted.
            if (item.equipLv > CrystalCaseUtil.GetCrystalCaseLimitEquipLv()) { continue; }

            // The weapon and cloth detail packets are left null here, so the entry holds only the
            // item and its bag record.
            m_bagCostItemList.Add(new CostItemInfo(index, item, bag, null, null));
            index++;
        }
    }

    /// <summary>
    /// 倉庫のクリスタライズ可能アイテム取得
    /// </summary>
    private IEnumerator GetCostItemListInWareHouse()
    {
        // Builds the warehouse candidate list the same way as GetCostItemList, with the same
        // filters except the equipped check.
        m_warehouseCostItemList.Clear();

        InventoryListResponsePacket.Bag[] warehouseList = null;
        // The garage size argument of the callback is ignored. Only the item array is kept.
        yield return CommonApi.ListupGarageStart((garageItems, garageMax) => { warehouseList = garageItems; });

        int index = 1;
        foreach (var bag in warehouseList)
        {
            if (bag.locked) { continue; }

            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            if (item == null) { continue; }
            if (!item.isEquipItem) { continue; }
            if (item.isAvatar) { continue; }
            if (item.isJewel) { continue; }
            if (item.equipLv > CrystalCaseUtil.GetCrystalCaseLimitEquipLv()) { continue; }

            m_warehouseCostItemList.Add(new CostItemInfo(index, item, bag, null, null));
            index++;
        }
    }

    /// <summary>
    /// クリスタケース内のアイテム取得
    /// </summary>
    private IEnumerator GetCrystallizeItemList()
    {
        // Rebuilds the case contents. Unlike the cost lists, there is no lock or item-kind filter:
        // any entry found in the item table is kept.
        m_crystalItemList.Clear();

        InventoryListResponsePacket.Bag[] itemList = null;
        yield return CommonApi.ListupCrystalCaseStart((caseItems, cap) =>
        {
            itemList = caseItems;
            m_crystalItemListCapacity = cap;
        });

        // With no list from the server, the case list stays empty after the Clear above, and the
        // capacity is whatever the callback stored.
        if (itemList == null) { yield break; }

        int index = 1;
        foreach (var bag in itemList)
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            if (item == null) { continue; }

            // The item number is stored alongside the shared data and the 1-based index. The
            // detail packets start as null.
            m_crystalItemList.Add(new CrystalItemInfo(bag.itemNo, index, item, bag, null, null));
            index++;
        }
    }

    /// <summary>
    /// Fetches weapon or armor detail from the server. result is true only for weapons, and for
    /// armor that is not a jewel. For any other item, and when ele cannot be resolved, dst gets
    /// false and two nulls.
    /// </summary>
    public IEnumerator GetItemUniqueInfo(Action<bool, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> dst, InventoryListResponsePacket.Bag bag, ItemElement ele = null)
    {
        bool result = false;
        ItemInfoWeaponResponsePacket weaponInfo = null;
        ItemInfoClothingResponsePacket clothInfo = null;

        // The item table is searched only when the caller did not pass the element.
        if (ele == null)
        {
            ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
        }

        if (ele != null)
        {
            // Weapon is tested first, so an element flagged as both weapon and armor takes the
            // weapon request.
            if (ele.isWeapon)
            {
                result = true;
                // The unique number passed back to the callback is ignored. Only the packet is
                // kept.
                yield return CommonUtil.GetWeaponUniqueInfo(bag.itemUniqueNo, (uniID, wepPacket) => { weaponInfo = wepPacket; });
            }
            else if (ele.isArmor && !ele.isJewel)
            {
                result = true;
                yield return CommonUtil.GetClothUniqueInfo(bag.itemUniqueNo, (uniID, clothPacket) => { clothInfo = clothPacket; });
            }
        }

        // dst is called exactly once, after any request has completed. A packet stays null if its
        // request never called back.
        dst(result, weaponInfo, clothInfo);
    }

    /// <summary>
    /// Same contract as GetItemUniqueInfo, but the packets are built locally from bag with no
    /// server round trip.
    /// </summary>
    public void GetItemUniqueInfoNotServer(Action<bool, ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> dst, InventoryListResponsePacket.Bag bag, ItemElement ele = null)
    {
        bool result = false;
        ItemInfoWeaponResponsePacket weaponInfo = null;
        ItemInfoClothingResponsePacket clothInfo = null;

        // Same element lookup as GetItemUniqueInfo, with no server round trip.
        if (ele == null)
        {
            ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
        }

        if (ele != null)
        {
            if (ele.isWeapon)
            {
                result = true;
                // bag is this method's own copy of the struct, so anything the helper writes
                // through ref reaches only that copy and not the caller's value.
                weaponInfo = CommonUtil.GetDisguiseWeaponUniquePacket(ref bag);
            }
            else if (ele.isArmor && !ele.isJewel)
            {
                result = true;
                clothInfo = CommonUtil.GetDisguiseClothUniquePacket(bag);
            }
        }

        dst(result, weaponInfo, clothInfo);
    }

    /// <summary>
    /// 機能解放チェック
    /// </summary>
    public IEnumerator ReleaseCheck(Action<bool> dst)
    {
        // result becomes false only when the enable check fails. Whatever the mode, a locked
        // feature reports false after its dialog closes.
        bool result = true;
        // In main-menu mode m_npcNo is 0, which names no NPC: the name is used for an NPC only.
        string npcName = GlobalResources.GLOBAL_RESOURCES.npcData.find(m_npcNo)?.name;

        if (!CrystalCaseUtil.CrystalCaseEnableCheck())
        {
            result = false;
            if (m_createMode == CreateMode.CretateNpc)
            {
                // A locked NPC open with NPC number 0 shows no window and reports false at once.
                if (m_npcNo > 0)
                {
                    var lockWindow = UGUI.PagedMessageWindow.Create(null, 0f);
                    lockWindow.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_npcNo, TEXT_LOCK_UI), npcName);
                    // The coroutine waits until the window destroys itself. Unity's overloaded
                    // null test turns true once the object is gone.
                    while (lockWindow != null)
                    {
                        yield return null;
                    }
                }
            }
            else if (m_createMode == CreateMode.CretateMain)
            {
                // The window text is filled with the release level from CrystalCaseUtil. The empty
                // callback ignores the button result, and the coroutine only waits for the window
                // to disappear.
                OkWindowExec okWindow = OkWindowExec.Create((res) => { }, StringTable.GetStringTable((StringTable.TableData)4403), string.Format(StringTable.GetStringTable((StringTable.TableData)4416), CrystalCaseUtil.GetCrystalCaseReleaseLv()));
                while (okWindow != null)
                {
                    yield return null;
                }
            }
            else if (m_createMode == CreateMode.CretateItemUse)
            {
                // The item-use message is built from three parts: a string table text, a separator
                // string and the same release-level text that main-menu mode uses.
                string message = string.Empty;
                message += StringTable.GetStringTable((StringTable.TableData)4417);
                message += Module.gwm<string>(4157182505u);
                message += string.Format(StringTable.GetStringTable((StringTable.TableData)4416), CrystalCaseUtil.GetCrystalCaseReleaseLv());

                OkWindowExec okWindow = OkWindowExec.Create((res) => { }, StringTable.GetStringTable((StringTable.TableData)260), message);
                while (okWindow != null)
                {
                    yield return null;
                }
            }
        }
        else if (m_createMode == CreateMode.CretateNpc)
        {
            if (m_npcNo > 0)
            {
                var unlockWindow = UGUI.PagedMessageWindow.Create(null, 0f);
                unlockWindow.SetMessageInfo(GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(m_npcNo, TEXT_UNLOCK_UI), npcName);
                while (unlockWindow != null)
                {
                    yield return null;
                }
            }
        }

        // Called after any window has closed, so Init continues only once the player has dismissed
        // it.
        dst(result);
    }

    /// <summary>
    /// 初回オープン時の説明表示
    /// </summary>
    public IEnumerator OpenMessageCheck()
    {
        // The key ends with the player number, so each character has its own first-open flag.
        string key = string.Concat(CRYSTALCASE_OPEN_MSG, PlayerController.inst.fieldPlayer.playerNo);
        // Any stored value counts as already shown. -1 is only the default for a missing key.
        if (PlayerPrefs.GetInt(key, -1) != -1)
        {
            yield break;
        }

        // The flag is written before the empty-case test. Example: a player whose case already
        // holds items on the first open gets no window, and will never get one later.
        PlayerPrefs.SetInt(key, 1);

        // Reads the list that Init fetched just before this call. The explanation appears only
        // when the case is empty.
        if (CrystalItemList.Length > 0)
        {
            yield break;
        }

        // The window body is one string with the explanation text in the middle. The coroutine
        // waits until the window is gone.
        OkWindowExec window = OkWindowExec.CreateLabelScrollMenu((res) => { }, StringTable.GetStringTable((StringTable.TableData)4418), Module.gwo<string>(1283031023u) + StringTable.GetStringTable((StringTable.TableData)4419) + Module.gwl<string>(3890426273u));
        while (window != null)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Builds the status-bonus text. The base stats (HP, SP, attack, magic attack, defence) are
    /// always listed. The five attributes are appended only when they are above 0, and a fallback
    /// line is added when none of them is.
    /// </summary>
    public string GetTotalAddStatusString()
    {
        // The joined format string gets nine arguments in this order: the heading, max HP, max SP,
        // minimum and maximum attack, minimum and maximum magic attack, defence and magic defence.
        string text = string.Format(string.Concat(new string[]
        {
            Module.gwp<string>(2594380375u), StringTable.GetStringTable((StringTable.TableData)1287),
            Module.gwl<string>(4122982035u), StringTable.GetStringTable((StringTable.TableData)1288),
            Module.gwn<string>(1610977942u), StringTable.GetStringTable((StringTable.TableData)1267),
            Module.gwn<string>(4292099115u), StringTable.GetStringTable((StringTable.TableData)1268),
            Module.gwp<string>(2027564036u), StringTable.GetStringTable((StringTable.TableData)1269),
            Module.gwn<string>(2713863139u), StringTable.GetStringTable((StringTable.TableData)1270),
            Module.gwn<string>(1811533716u)
        }), new object[]
        {
            StringTable.GetStringTable((StringTable.TableData)4420),
            m_addStatusPacket.add_mhp, m_addStatusPacket.add_msp,
            m_addStatusPacket.add_min_atk, m_addStatusPacket.add_max_atk,
            m_addStatusPacket.add_min_matk, m_addStatusPacket.add_max_matk,
            m_addStatusPacket.add_def, m_addStatusPacket.add_mdef
        });

        // isEmpty tracks only the five attributes below. The base values above do not affect it.
        bool isEmpty = true;
        // Each attribute is added only when it is above 0, so a negative bonus is left out and
        // counts as empty. Example: add_str 5 with the rest 0 gives one line and no fallback.
        if (m_addStatusPacket.add_str > 0)
        {
            text += string.Format(StringTable.GetStringTable((StringTable.TableData)1262) + Module.gwn<string>(197687593u), m_addStatusPacket.add_str);
            isEmpty = false;
        }
        if (m_addStatusPacket.add_vit > 0)
        {
            text += string.Format(StringTable.GetStringTable((StringTable.TableData)1264) + Module.gwm<string>(3511836063u), m_addStatusPacket.add_vit);
            isEmpty = false;
        }
        if (m_addStatusPacket.add_int > 0)
        {
            text += string.Format(StringTable.GetStringTable((StringTable.TableData)1263) + Module.gwl<string>(1874530759u), m_addStatusPacket.add_int);
            isEmpty = false;
        }
        if (m_addStatusPacket.add_men > 0)
        {
            text += string.Format(StringTable.GetStringTable((StringTable.TableData)1265) + Module.gwn<string>(197687593u), m_addStatusPacket.add_men);
            isEmpty = false;
        }
        if (m_addStatusPacket.add_dex > 0)
        {
            text += string.Format(StringTable.GetStringTable((StringTable.TableData)1266) + Module.gwp<string>(2396813426u), m_addStatusPacket.add_dex);
            isEmpty = false;
        }

        if (isEmpty)
        {
            text += Module.gwp<string>(1975004718u);
        }

        return text;
    }

    /// <summary>
    /// Builds the soul-gem bonus text. The five attributes are always listed and do not affect
    /// isEmpty. Only the rate and limit lines do, and each of those appears only when it is
    /// non-zero.
    /// </summary>
    public string GetSoulGemTotalAddStatusString()
    {
        // Starts with the heading line. The same leading format string is used as in
        // GetTotalAddStatusString.
        string text = string.Format(Module.gwp<string>(2594380375u), StringTable.GetStringTable((StringTable.TableData)4423));
        bool isEmpty = true;

        // Each attribute value is turned to text with its own format string before it is inserted.
        text += string.Format(StringTable.GetStringTable((StringTable.TableData)1262) + Module.gwm<string>(2134479071u), m_addStatusPacket.soulgem_add_str.ToString(Module.gwo<string>(288939240u)));
        text += string.Format(StringTable.GetStringTable((StringTable.TableData)1264) + Module.gwo<string>(4156968003u), m_addStatusPacket.soulgem_add_vit.ToString(Module.gwl<string>(3574250284u)));
        text += string.Format(StringTable.GetStringTable((StringTable.TableData)1263) + Module.gwl<string>(1582585735u), m_addStatusPacket.soulgem_add_int.ToString(Module.gwo<string>(288939240u)));
        text += string.Format(StringTable.GetStringTable((StringTable.TableData)1265) + Module.gwo<string>(4156968003u), m_addStatusPacket.soulgem_add_men.ToString(Module.gwo<string>(288939240u)));
        text += string.Format(StringTable.GetStringTable((StringTable.TableData)1266) + Module.gwp<string>(2907373874u), m_addStatusPacket.soulgem_add_dex.ToString(Module.gwp<string>(2335271861u)));

        // These lines use != 0 rather than > 0, so negative rates are shown too. Example: a drop
        // rate of 0.5 alone adds only the drop line and clears isEmpty.
        if (m_addStatusPacket.soulgem_add_weapon_critical != 0f)
        {
            text += string.Format(Module.gwo<string>(275912197u), StringTable.GetStringTable((StringTable.TableData)4424), m_addStatusPacket.soulgem_add_weapon_critical.ToString(Module.gwl<string>(741384409u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_protector_critical != 0f)
        {
            text += string.Format(Module.gwp<string>(1289592124u), StringTable.GetStringTable((StringTable.TableData)4425), m_addStatusPacket.soulgem_add_protector_critical.ToString(Module.gwo<string>(1133353053u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_gem_dmg_player_rate != 0f)
        {
            text += string.Format(Module.gwn<string>(939736783u), StringTable.GetStringTable((StringTable.TableData)4426), m_addStatusPacket.soulgem_add_gem_dmg_player_rate.ToString(Module.gwo<string>(1133353053u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_gem_dmg_mob_rate != 0f)
        {
            text += string.Format(Module.gwn<string>(939736783u), StringTable.GetStringTable((StringTable.TableData)4427), m_addStatusPacket.soulgem_add_gem_dmg_mob_rate.ToString(Module.gwn<string>(553445943u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_move_speed_rate != 0f)
        {
            text += string.Format(Module.gwp<string>(1289592124u), StringTable.GetStringTable((StringTable.TableData)4428), m_addStatusPacket.soulgem_add_move_speed_rate.ToString(Module.gwn<string>(553445943u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_cool_speed_rate != 0f)
        {
            text += string.Format(Module.gwn<string>(939736783u), StringTable.GetStringTable((StringTable.TableData)4429), m_addStatusPacket.soulgem_add_cool_speed_rate.ToString(Module.gwo<string>(1133353053u)));
            isEmpty = false;
        }
        // The bag weight limit is compared with the integer 0, whereas the other lines are
        // compared with 0f.
        if (m_addStatusPacket.soulgem_add_bag_weight_limit != 0)
        {
            text += string.Format(Module.gwn<string>(939736783u), StringTable.GetStringTable((StringTable.TableData)4430), m_addStatusPacket.soulgem_add_bag_weight_limit.ToString(Module.gwp<string>(2335271861u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_exp_rate != 0f)
        {
            text += string.Format(Module.gwo<string>(275912197u), StringTable.GetStringTable((StringTable.TableData)4431), m_addStatusPacket.soulgem_add_exp_rate.ToString(Module.gwp<string>(1042898996u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_jexp_rate != 0f)
        {
            text += string.Format(Module.gwl<string>(3290300097u), StringTable.GetStringTable((StringTable.TableData)4432), m_addStatusPacket.soulgem_add_jexp_rate.ToString(Module.gwp<string>(1042898996u)));
            isEmpty = false;
        }
        if (m_addStatusPacket.soulgem_add_drop_rate != 0f)
        {
            text += string.Format(Module.gwm<string>(3358154889u), StringTable.GetStringTable((StringTable.TableData)4433), m_addStatusPacket.soulgem_add_drop_rate.ToString(Module.gwm<string>(4094048321u)));
            isEmpty = false;
        }

        // The fallback is appended only when every rate and limit value is zero.
        if (isEmpty)
        {
            text += Module.gwo<string>(1283031023u);
        }

        return text;
    }

    /// <summary>
    /// Returns a new array of the bag or warehouse list, filtered by item kind and sorted by the
    /// settings. The stored list is never reordered. isBag false selects the warehouse.
    /// </summary>
    public CostItemInfo[] CreateBagCostItemFilterList(ItemSortFilterWindow.SortFilterSettings settings, bool isBag)
    {
        // The filter works on a copy, so RemoveAll and the later Clear do not touch the stored
        // list.
        var list = new List<CostItemInfo>(isBag ? m_bagCostItemList : m_warehouseCostItemList);
        // Removes the entries whose element the settings' item-kind filter rejects.
        list.RemoveAll((info) => !settings.isEnableItemKindFilter(info.ItemElement));

        var sortList = new List<SortFilterUtil.SortItemInfo>();
        foreach (var info in list)
        {
            // Each sort entry carries the entry's 1-based index, its element and the entry itself
            // as metaData, which the loop below uses to recover it.
            sortList.Add(new SortFilterUtil.SortItemInfo(info.Index, info.ItemElement, info));
        }

        // The sort receives the list by ref and may reorder or replace it. Only the result it
        // leaves in sortList is read.
        SortFilterUtil.ExecItemSort(ref sortList, settings.SortMode);

        list.Clear();
        // Entries whose metaData is not a CostItemInfo are dropped. Every entry added above
        // carries one.
        foreach (var sortInfo in sortList)
        {
            var info = sortInfo.metaData as CostItemInfo;
            if (info != null)
            {
                list.Add(info);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Same steps as CreateBagCostItemFilterList, applied to a copy of the case contents and
    /// unwrapped back to CrystalItemInfo.
    /// </summary>
    public CrystalItemInfo[] CreateCrystalItemFilterList(ItemSortFilterWindow.SortFilterSettings settings)
    {
        var list = new List<CrystalItemInfo>(m_crystalItemList);
        list.RemoveAll((info) => !settings.isEnableItemKindFilter(info.ItemElement));

        var sortList = new List<SortFilterUtil.SortItemInfo>();
        foreach (var info in list)
        {
            sortList.Add(new SortFilterUtil.SortItemInfo(info.Index, info.ItemElement, info));
        }

        SortFilterUtil.ExecItemSort(ref sortList, settings.SortMode);

        list.Clear();
        foreach (var sortInfo in sortList)
        {
            var info = sortInfo.metaData as CrystalItemInfo;
            if (info != null)
            {
                list.Add(info);
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Switches the visible menu or restarts loading. The ReInit states refetch all data without
    /// the unlock check, then enter the matching non-ReInit state through m_initAfterState. The
    /// menus must already exist. Calling a showing state before the first Init has finished meets
    /// null menu fields.
    /// </summary>
    public void ChangeState(State state)
    {
        switch (state)
        {
            // None hides all three menus without destroying any of them.
            case State.None:
                m_CrystalCaseSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemRestoreMenu.gameObject.SetActive(false);
                break;

            // Both main states show the select menu and hide the other two. The menu's InitInfo
            // runs as a coroutine on this manager, with the mode matching the state.
            case State.NpcMain:
            case State.MainMenuMain:
                m_CrystalCaseSelectMenu.gameObject.SetActive(true);
                m_CrystalCaseItemRestoreMenu.gameObject.SetActive(false);
                m_CrystalCaseItemSelectMenu.gameObject.SetActive(false);
                if (state == State.NpcMain)
                {
                    StartCoroutine(m_CrystalCaseSelectMenu.InitInfo(CrystalCaseSelectMenu.MenuMode.Npc));
                }
                else if (state == State.MainMenuMain)
                {
                    StartCoroutine(m_CrystalCaseSelectMenu.InitInfo(CrystalCaseSelectMenu.MenuMode.Main));
                }
                break;

            case State.NpcCrystallizeItemSelect:
                m_CrystalCaseSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemRestoreMenu.gameObject.SetActive(false);
                m_CrystalCaseItemSelectMenu.gameObject.SetActive(true);
                // The flag set by ReInitNpcCrystallizeItemSelect is passed to the menu. A plain
                // entry passes false.
                StartCoroutine(m_CrystalCaseItemSelectMenu.InitInfo(isReInitCrystal));
                // The re-init flag is consumed on use, so a later plain entry to this menu does
                // not re-init again.
                isReInitCrystal = false;
                break;

            // These two states change no visibility, so the current menu stays on screen while
            // Init reloads, unlike the ReInit main states below, which hide all menus first.
            case State.ReInitNpcCrystallizeItemSelect:
            case State.ReInitNpcRestoreItemSelect:
                if (state == State.ReInitNpcCrystallizeItemSelect)
                {
                    // The flag is set before Init. It is then passed to the item menu when Init
                    // completes and enters NpcCrystallizeItemSelect.
                    isReInitCrystal = true;
                    m_initAfterState = State.NpcCrystallizeItemSelect;
                }
                else if (state == State.ReInitNpcRestoreItemSelect)
                {
                    isReInitRestore = true;
                    m_initAfterState = State.NpcRestoreItemSelect;
                }
                // The lambda reads m_initAfterState when Init finishes, not when it is created, so
                // it enters the value set just above.
                StartCoroutine(Init(() => { inst.ChangeState(m_initAfterState); }, false));
                break;

            case State.NpcRestoreItemSelect:
                m_CrystalCaseSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemRestoreMenu.gameObject.SetActive(true);
                // Same flag handling as the crystallize case: the restore menu gets the re-init
                // flag once, and then the flag is cleared.
                StartCoroutine(m_CrystalCaseItemRestoreMenu.InitInfo(isReInitRestore));
                isReInitRestore = false;
                break;

            case State.ReInitNpcMain:
            case State.ReInitMainMenuMain:
                // All menus are hidden during the reload. The main state chosen below shows the
                // select menu again when Init completes.
                m_CrystalCaseSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemSelectMenu.gameObject.SetActive(false);
                m_CrystalCaseItemRestoreMenu.gameObject.SetActive(false);
                if (state == State.ReInitNpcMain)
                {
                    m_initAfterState = State.NpcMain;
                }
                else if (state == State.ReInitMainMenuMain)
                {
                    m_initAfterState = State.MainMenuMain;
                }
                StartCoroutine(Init(() => { inst.ChangeState(m_initAfterState); }, false));
                break;

            case State.Close:
                // A user close sends the inspection notify and reports false to the result
                // callback. UseItemClose skips both.
                CommonApi.ActionInspectionNotifyStart();
                m_return = false;
                // Unity destroys the object at the end of the frame. OnDestroy then reports
                // m_return, which is already false.
                Destroy(gameObject);
                break;

            case State.UseItemClose:
                // The object is destroyed without the inspection notify, and OnDestroy reports
                // true.
                m_return = true;
                Destroy(gameObject);
                break;
        }
    }

    /// <summary>
    /// Shared item data for bag, warehouse and case entries. It counts as empty only when all four
    /// parts are null or absent.
    /// </summary>
    public class CrystalCaseItemInfo
    {
        /// <summary>
        /// With all four parts null, isEmpty is true.
        /// </summary>
        public CrystalCaseItemInfo()
        {
            this.ItemElement = null;
            Bag = null;
            WeaponInfo = null;
            ClothInfo = null;
        }

        public CrystalCaseItemInfo(ItemElement itemElement, InventoryListResponsePacket.Bag? Bag, ItemInfoWeaponResponsePacket WeaponInfo, ItemInfoClothingResponsePacket ClothInfo)
        {
            this.ItemElement = itemElement;
            this.Bag = Bag;
            this.WeaponInfo = WeaponInfo;
            this.ClothInfo = ClothInfo;
        }

        public bool isEmpty
        {
            get
            {
                // The check requires all four parts to be absent. A wrapper with only a bag, or
                // only an element, is not empty.
                return this.ItemElement == null && !Bag.HasValue && WeaponInfo == null && ClothInfo == null;
            }
        }

        public ItemElement ItemElement { get; set; }
        public InventoryListResponsePacket.Bag? Bag { get; set; }
        public ItemInfoWeaponResponsePacket WeaponInfo { get; set; }
        public ItemInfoClothingResponsePacket ClothInfo { get; set; }

        /// <summary>
        /// Bag must have a value, or Value throws. The build, slot and element fields come from the
        /// weapon info when it is present, otherwise from the cloth info. With neither, they keep
        /// FullItemInfo's defaults.
        /// </summary>
        public FullItemInfo ToFullItem()
        {
            FullItemInfo info = new FullItemInfo(Bag.Value);
            // arousal_count is copied from the bag again after construction.
            info.arousal_count = Bag.Value.arousal_count;

            // Weapon info takes precedence: if both packets are present, the cloth packet is
            // ignored.
            if (WeaponInfo != null)
            {
                info.build_exp = WeaponInfo.Exp;
                info.build_lv = WeaponInfo.inUpgradeCount;
                info.slot_amount = WeaponInfo.slot_cnt;
                info.slot_capcity = WeaponInfo.slot_cap;
                info.extend_item_noS = WeaponInfo.slot_item_no;
                info.element_item_no = WeaponInfo.element_no;
            }
            else if (ClothInfo != null)
            {
                info.build_exp = ClothInfo.Exp;
                info.build_lv = ClothInfo.inUpgradeCount;
                info.slot_amount = ClothInfo.slot_cnt;
                info.slot_capcity = ClothInfo.slot_cap;
                info.extend_item_noS = ClothInfo.slot_item_no;
                info.element_item_no = ClothInfo.element_no;
            }

            return info;
        }
    }

    /// <summary>
    /// Wraps a CrystalCaseItemInfo for one bag or warehouse candidate and adds its 1-based index in
    /// the fetched list. The properties read and write the wrapped object, so a setter here changes
    /// the shared instance.
    /// </summary>
    public class CostItemInfo
    {
        /// <summary>
        /// The default entry has Index 0 and is empty.
        /// </summary>
        public CostItemInfo()
        {
            this.CrystalCaseItemInfo = new CrystalCaseItemInfo();
            Index = 0;
        }

        public CostItemInfo(int index, ItemElement item, InventoryListResponsePacket.Bag? bag, ItemInfoWeaponResponsePacket wep, ItemInfoClothingResponsePacket cloth)
        {
            this.CrystalCaseItemInfo = new CrystalCaseItemInfo(item, bag, wep, cloth);
            Index = index;
        }

        public CrystalCaseItemInfo CrystalCaseItemInfo { get; set; }
        public int Index { get; set; }

        public bool isEmpty
        {
            get { return this.CrystalCaseItemInfo.isEmpty; }
        }

        public ItemElement ItemElement
        {
            get { return this.CrystalCaseItemInfo.ItemElement; }
            set { this.CrystalCaseItemInfo.ItemElement = value; }
        }

        public InventoryListResponsePacket.Bag? Bag
        {
            get { return this.CrystalCaseItemInfo.Bag; }
            set { this.CrystalCaseItemInfo.Bag = value; }
        }

        public ItemInfoWeaponResponsePacket WeaponInfo
        {
            get { return this.CrystalCaseItemInfo.WeaponInfo; }
            set { this.CrystalCaseItemInfo.WeaponInfo = value; }
        }

        public ItemInfoClothingResponsePacket ClothInfo
        {
            get { return this.CrystalCaseItemInfo.ClothInfo; }
            set { this.CrystalCaseItemInfo.ClothInfo = value; }
        }

        public FullItemInfo ToFullItem()
        {
            return this.CrystalCaseItemInfo.ToFullItem();
        }
    }

    /// <summary>
    /// Wraps a CrystalCaseItemInfo for one item in the case and adds the item number and the
    /// 1-based index. Its properties forward to the wrapped object, as in CostItemInfo.
    /// </summary>
    public class CrystalItemInfo
    {
        public CrystalItemInfo()
        {
            this.CrystalCaseItemInfo = new CrystalCaseItemInfo();
            ItemNo = 0;
            Index = 0;
        }

        /// <summary>
        /// itemNo is stored separately from the element. GetCrystallizeItemList passes the bag's
        /// itemNo here.
        /// </summary>
        public CrystalItemInfo(int itemNo, int index, ItemElement item, InventoryListResponsePacket.Bag? bag, ItemInfoWeaponResponsePacket wep, ItemInfoClothingResponsePacket cloth)
        {
            this.CrystalCaseItemInfo = new CrystalCaseItemInfo(item, bag, wep, cloth);
            ItemNo = itemNo;
            Index = index;
        }

        public CrystalCaseItemInfo CrystalCaseItemInfo { get; set; }
        public int Index { get; set; }
        public int ItemNo { get; set; }

        /// <summary>
        /// Differs from CostItemInfo.isEmpty. Here only the two detail packets are checked,
        /// whatever the item or bag.
        /// </summary>
        public bool isEmptyItemInfo
        {
            get { return WeaponInfo == null && ClothInfo == null; }
        }

        public ItemElement ItemElement
        {
            get { return this.CrystalCaseItemInfo.ItemElement; }
            set { this.CrystalCaseItemInfo.ItemElement = value; }
        }

        public InventoryListResponsePacket.Bag? Bag
        {
            get { return this.CrystalCaseItemInfo.Bag; }
            set { this.CrystalCaseItemInfo.Bag = value; }
        }

        public ItemInfoWeaponResponsePacket WeaponInfo
        {
            get { return this.CrystalCaseItemInfo.WeaponInfo; }
            set { this.CrystalCaseItemInfo.WeaponInfo = value; }
        }

        public ItemInfoClothingResponsePacket ClothInfo
        {
            get { return this.CrystalCaseItemInfo.ClothInfo; }
            set { this.CrystalCaseItemInfo.ClothInfo = value; }
        }

        /// <summary>
        /// Returns 0 when the entry has no bag.
        /// </summary>
        public long itemUniqueNo
        {
            get
            {
                if (Bag.HasValue)
                {
                    return Bag.Value.itemUniqueNo;
                }
                return 0L;
            }
        }

        /// <summary>
        /// Forwards to the wrapped object, so Bag must hold a value.
        /// </summary>
        public FullItemInfo ToFullItem()
        {
            return this.CrystalCaseItemInfo.ToFullItem();
        }
    }

    /// <summary>
    /// The two Create methods set CretateNpc and CretateMain. ReleaseCheck has a dialog branch for
    /// each of the three values.
    /// </summary>
    public enum CreateMode
    {
        CretateNpc = 0,
        CretateMain = 1,
        CretateItemUse = 2,
    }

    /// <summary>
    /// Keys of CatNameDic. Each one maps to the display name that Awake loads from the string
    /// table.
    /// </summary>
    public enum PullDownCategory
    {
        ALL = 0,
        WEAPON = 1,
        ARMOR = 2,
        SORT_FILTER = 3,
    }

    /// <summary>
    /// The ReInit values rerun Init and then enter their non-ReInit target. Close and UseItemClose
    /// destroy the manager and differ only in the inspection notify and the reported result.
    /// </summary>
    public enum State
    {
        None = 0,
        NpcMain = 1,
        NpcCrystallizeItemSelect = 2,
        ReInitNpcCrystallizeItemSelect = 3,
        NpcRestoreItemSelect = 4,
        ReInitNpcRestoreItemSelect = 5,
        ReInitNpcMain = 6,
        MainMenuMain = 7,
        ReInitMainMenuMain = 8,
        Close = 9,
        UseItemClose = 10,
    }
}
