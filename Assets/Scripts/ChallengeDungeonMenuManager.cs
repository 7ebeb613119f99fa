/*
 * Drives the challenge-dungeon menu and keeps its state: the dungeon-point (DP) count and the time
 * until it is fully repaired, the player's bag and garage items, the cleared-dungeon list and the
 * server time. Start shows a connecting dialog, loads the try state, the pet-box amounts and the
 * clear list in that order, then opens the main window and destroys this object once that window
 * closes. Other menus reach the manager through the static inst. They use it to check whether a
 * dungeon may be entered (IsTryDungeon), to confirm key items and to open the DP repair windows.
 * GetBagItem must run before the key-item and repair-item checks, and GetNowTime must run before
 * IsTryDungeon, because those checks read the lists and time those coroutines fill.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ChallengeDungeonMenuManager : MonoBehaviour
{
    /// <summary>
    /// Value of Time.unscaledTime when the last try-state response arrived; TimeUpdate subtracts it
    /// to count down m_RepairTime locally between server syncs.
    /// </summary>
    private float m_PrevSyncTime;
    /// <summary>
    /// Time left until DP is fully repaired, as of m_PrevSyncTime.
    /// </summary>
    private TimeSpan m_RepairTime;

    private int m_TryNum;
    private int m_MaxDP;
    private int m_DPRepairTime;
    private DateTime m_NowTime;

    /// <summary>
    /// True while a try-state request is in flight, so TimeUpdate does not start a second one.
    /// </summary>
    private bool m_UpdateInfoNow;

    private List<InventoryListResponsePacket.Bag> m_BagItemList;

    private DungeonClearInfo[] m_ClearDungeonInfoArray;

    private ChallengeDungeonTryFailMenu DPRepairMenu;
    private EvolutionDungeonItemSelectMenu DPRepairItemSelectMenu;

    public static ChallengeDungeonMenuManager inst;

    /// <summary>
    /// GetRoomName indexes into this array, so the order of these five entries is the numbering the
    /// room-name index strings use.
    /// </summary>
    public readonly string[] PopupStrings = new string[]
    {
        StringTable.GetStringTable(StringTable.TableData.EVO_DUN_START_POPUP_0),
        StringTable.GetStringTable(StringTable.TableData.EVO_DUN_START_POPUP_1),
        StringTable.GetStringTable(StringTable.TableData.EVO_DUN_START_POPUP_2),
        StringTable.GetStringTable(StringTable.TableData.EVO_DUN_START_POPUP_3),
        StringTable.GetStringTable(StringTable.TableData.EVO_DUN_MATCHING_ROOM_NAME_DRAGON)
    };

    private int m_pet_cur_amount;
    private int m_pet_max_amount;

    /// <summary>
    /// Interval in seconds of the remaining repair time at which TimeUpdate asks the server again.
    /// </summary>
    private readonly float SYNC_TIME = 30f;

    // Use this for initialization
    void Awake()
    {
        // The singleton is set before any other script's Start can reach it through inst.
        inst = this;
        m_BagItemList = new List<InventoryListResponsePacket.Bag>();
        m_ClearDungeonInfoArray = new DungeonClearInfo[0];
        m_PrevSyncTime = 0.0f;
        // Both constants are parsed from the first value of their const entries; int.Parse throws
        // if that value is not an integer.
        m_MaxDP = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX).value[0]);
        m_DPRepairTime = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_REPAIR_TIME).value[0]);
    }

    IEnumerator Start()
    {
        CommonUtilBase.CreateConnectDialog();

        // The try state is fetched first, then the pet box, then the clear list, each waited on in
        // turn, so the main window opens only after all three responses arrive.
        yield return StartCoroutine(GetNowTryState());

        yield return CommonApi.PetGetBoxAmountStart((now, max) =>
        {
            m_pet_cur_amount = now;
            m_pet_max_amount = max;
        });

        yield return CommonApi.ChallengeDungeonGetClearListStart(clearInfos => m_ClearDungeonInfoArray = clearInfos);

        CommonUtilBase.DeleteConnectDialog();

        bool isEvoDunBlockLang = GameConstants.CheckEvolutionDungeonBlockLang(StringTable.languageType);

        // A CANCEL result, when the language does not block the dungeon, opens the dungeon select
        // menu and passes on the NPC. Any other result, or a blocked language, closes the menu.
        ChallengeDungeonMainMenuWindow.Create(res =>
        {
            if (!isEvoDunBlockLang && res == GameConstants.WindowResult.CANCEL)
            {
                DungeonSelectMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "menu/DungeonSelect").GetComponent<DungeonSelectMenu>();
                menu.npcElement = this.npcElement;
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                // Once a room is entered (OK), or when the language blocks the dungeon select, the
                // main UI is restored and the singleton is cleared before the object goes away.
                SceneManager.invalidGamePlay = false;
                UIManager.MainUIVisible = true;
                ChallengeDungeonMenuManager.inst = null;
                UnityEngine.Object.Destroy(this.gameObject);
            }
        });
    }

    public int TryNum
    {
        get
        {
            return this.m_TryNum;
        }
    }

    public List<InventoryListResponsePacket.Bag> BagItemList
    {
        get
        {
            return this.m_BagItemList;
        }
    }

    public bool isPetBoxEmpty
    {
        get
        {
            // True while the current pet amount is below the maximum; with both at 0 it is false.
            return m_pet_cur_amount < m_pet_max_amount;
        }
    }

    public virtual NPCElement npcElement
    {
        get;
        set;
    }

    public DateTime NowTime
    {
        get
        {
            return this.m_NowTime;
        }
    }

    /// <summary>
    /// The string is parsed as an int and used as a direct index, so a non-numeric value throws
    /// FormatException and anything outside 0 to 4 throws IndexOutOfRangeException.
    /// </summary>
    public string GetRoomName(string index_string)
    {
        var index = int.Parse(index_string);

        return this.PopupStrings[index];
    }

    public IEnumerator GetNowTryState()
    {
        ChrStatRequestPacket request = new ChrStatRequestPacket();

        // Marks the request as pending until the response callback clears the flag.
        this.m_UpdateInfoNow = true;

        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((chrStat) =>
        {
            this.m_TryNum = chrStat.inAdventurePoint;

            int alltime = 0;

            // The full repair time is the server's heal span plus one repair interval for each
            // missing point beyond one. For example, with a max DP of 5, 2 tries and 60 minutes
            // per point, (5 - 1 - 2) * 60 = 120 minutes are added. At or above max - 1 tries the
            // product is clamped to 0.
            alltime = (this.m_MaxDP - 1 - this.m_TryNum) * this.m_DPRepairTime;

            if (alltime < 0)
                alltime = 0;

            this.m_RepairTime = chrStat.inAdventureHealTime.Add(TimeSpan.FromMinutes(alltime));
            this.m_UpdateInfoNow = false;
            // Resets the local countdown base, so TimeUpdate measures elapsed time from this
            // response.
            this.m_PrevSyncTime = Time.unscaledTime;
        }, request);
    }

    /// <summary>
    /// Fills the try-count label and the remaining-time label through the ref strings. It is meant
    /// to be called repeatedly; it never changes m_RepairTime and instead subtracts the seconds
    /// since the last sync each time.
    /// </summary>
    public void TimeUpdate(ref string cnt, ref string time)
    {
        TimeSpan time_span = this.m_RepairTime;

        float diff_sec = Time.unscaledTime - this.m_PrevSyncTime;

        // At max DP the synced span is shown unchanged; below max it counts down and stops at zero
        // rather than going negative.
        if (this.m_TryNum < m_MaxDP)
        {
            if (0.0 > (time_span.TotalSeconds - diff_sec))
            {
                time_span = new TimeSpan();
            }
            else
            {
                // Elapsed seconds are truncated to whole seconds, so the span changes only once
                // per second.
                time_span = time_span.Subtract(new TimeSpan(0, 0, 0, (int)diff_sec));
            }
        }

        cnt = string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_TRY_NUM_LABEL), this.m_TryNum);
        time = string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_RESERVE_TIME_LABEL) + "前回：{0}", string.Empty + time_span.Hours
                                                                                                 , time_span.Minutes
                                                                                                 , time_span.Seconds);

        // A resync starts only below max DP, with no request pending, at least half a second after
        // the last sync, and when the remaining seconds are an exact multiple of 30 or the
        // countdown has reached zero. The half-second gap keeps the zero case from firing again
        // right after a response.
        if (this.m_TryNum < m_MaxDP && !this.m_UpdateInfoNow && 0.5 <= diff_sec &&
            (0 == time_span.TotalSeconds % SYNC_TIME || 0.0 >= time_span.TotalSeconds))
        {
            StartCoroutine(GetNowTryState());
        }
    }

    /// <summary>
    /// Refills BagItemList from both the garage and the inventory. The two requests start together,
    /// and the loop then waits on each one in turn, so the coroutine ends only after both callbacks
    /// have added their items.
    /// </summary>
    public IEnumerator GetBagItem()
    {
        // The list is cleared first, so repeated calls do not stack duplicate entries.
        this.m_BagItemList.Clear();

        List<UnityEngine.Coroutine> coroutineList = new List<Coroutine>();

        coroutineList.Add(CommonApi.ListupGarageStart((garageItems, garageMax) => {
            this.m_BagItemList.AddRange(garageItems);
        }));

        coroutineList.Add(CommonApi.GetInventoryItemListStart((inventory) => {
            this.m_BagItemList.AddRange(inventory.inBag);
        }));

        for (int i = 0; i < coroutineList.Count; i++)
        {
            object coroutine = coroutineList[i];
            yield return coroutine;
        }
    }

    /// <summary>
    /// Returns whether a dungeon entry may be entered now. It rejects the entry when it is hidden,
    /// when the level or reincarnation limit is not met, when the shop does not match the current
    /// NPC, or when the locale is not permitted. It also requires every key dungeon to be cleared
    /// and the current day and time to fall within the entry's window.
    /// </summary>
    public bool IsTryDungeon(ChallengeDungeonElement ele)
    {
        if (!ele.show)
        {
            return false;
        }
        if (ele.hide == 1)
        {
            return false;
        }

        PlayerStatus player_status = PlayerController.inst.playerStatus;

        if (ele.lv_limit > 0 && player_status.level < ele.lv_limit)
        {
            return false;
        }
        if (player_status.reincarnationCount < ele.limit_reincarnation_count_min)
        {
            return false;
        }
        // The shop filter applies only when the NPC has a shop number; entries with shop_no 0 pass
        // for any NPC.
        if (this.npcElement != null && this.npcElement.shopNo != 0)
        {
            if (ele.shop_no != 0 && !this.npcElement.ContainShopNo(ele.shop_no))
            {
                return false;
            }
        }
        if (!ele.isPermitLocale)
        {
            return false;
        }

        //Dungeon Initialize
        var key_dungeon_list = ele.key_dungeon_id;

        // Every non-zero key dungeon id must appear as a mission_no in the clear list. While that
        // list is still the empty array set in Awake, any entry with a non-zero key fails.
        foreach (var key_element in key_dungeon_list)
        {
            int key_dungeon_id = key_element;
            if (key_dungeon_id == 0) continue;

            bool isCleared = false;
            var dungeonList = m_ClearDungeonInfoArray;
            for (int i = 0; i < dungeonList.Length; i++)
            {
                DungeonClearInfo key_dungeon_info = dungeonList[i];
                if (key_dungeon_info.mission_no == key_dungeon_id)
                {
                    isCleared = true;
                }
            }

            if (!isCleared)
            {
                return false;
            }
        }

        // DayOfWeek counts Sunday as 0, so adding 1 shifts the day into the Week enum's numbering;
        // a week of 0 allows any day.
        var now = (ChallengeDungeonElement.Week)((int)this.m_NowTime.DayOfWeek + 1);
        if (ele.week != 0 && ele.week != now)
        {
            return false;
        }

        DateTime start_time = new DateTime();
        DateTime end_time = new DateTime();
        bool check_start = true;
        bool check_end = true;

        // A start date without a time defaults to 00:00; a time alone is placed on the current
        // server date. Both formats need hour and minute, and ParseExact throws on any other
        // shape.
        if (!string.IsNullOrEmpty(ele.start_time))
        {
            string start_time_hm = string.IsNullOrEmpty(ele.start_time_hm) ? "00:00" : ele.start_time_hm;
            start_time = DateTime.ParseExact(ele.start_time + " " + start_time_hm, "yyyy-M-d HH:mm", null);
        }
        else if (!string.IsNullOrEmpty(ele.start_time_hm))
        {
            var start_time_format = string.Format("{0}-{1}-{2} {3}:00", this.m_NowTime.Year, this.m_NowTime.Month, this.m_NowTime.Day, ele.start_time_hm);
            start_time = DateTime.ParseExact(start_time_format, "yyyy-M-d HH:mm:ss", null);
        }
        else
        {
            check_start = false;
        }

        // An end date without a time defaults to 23:59:59. Unlike the start, an end time given
        // alone must include seconds, because it is parsed with H:mm:ss and no seconds are
        // appended.
        if (!string.IsNullOrEmpty(ele.end_time))
        {
            string end_time_hm = string.IsNullOrEmpty(ele.end_time_hm) ? "23:59:59" : ele.end_time_hm;
            end_time = DateTime.ParseExact(ele.end_time + " " + end_time_hm, "yyyy-M-d H:mm:ss", null);
        }
        else if (!string.IsNullOrEmpty(ele.end_time_hm))
        {
            var end_time_format = string.Format("{0}-{1}-{2} {3}", this.m_NowTime.Year, this.m_NowTime.Month, this.m_NowTime.Day, ele.end_time_hm);
            end_time = DateTime.ParseExact(end_time_format, "yyyy-M-d H:mm:ss", null);
        }
        else
        {
            check_end = false;
        }

        // The start bound is inclusive and the end bound exclusive: an end time equal to now
        // already rejects the entry.
        if (check_start && start_time > this.m_NowTime)
        {
            return false;
        }
        if (check_end && end_time <= this.m_NowTime)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sets m_NowTime from the server clock, converted through OfficialPvMenuManager; IsTryDungeon
    /// compares against this value and never reads the device clock.
    /// </summary>
    public IEnumerator GetNowTime()
    {
        yield return CommonApi.GetServerTime(serverTime =>
        {
            this.m_NowTime = OfficialPvMenuManager.GetServerTime(serverTime);
        });
    }

    /// <summary>
    /// Reports through res whether entry may go ahead with respect to the key item. It passes at
    /// once when no key is needed, or when a DP-consuming dungeon is entered by recruiting.
    /// Otherwise it looks for the key in BagItemList and asks the player, or tells them the key is
    /// missing.
    /// </summary>
    public IEnumerator CheckHaveKeyItem(Action<bool> res, ChallengeDungeonElement dungeonInfo, bool isRecruit)
    {
        ItemElement itemInfo;

        if (dungeonInfo.key_item_no == 0 ||
            (dungeonInfo.consumeType == ChallengeDungeonElement.ConsumeType.DP && isRecruit))
        {
            res(true);
            yield break;
        }

        //Dungeon Challenge Ticket
        itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(dungeonInfo.key_item_no);

        bool hasKeyItem = false;
        var cur_inventory_bag = this.BagItemList;
        for (int i = 0; i < cur_inventory_bag.Count; i++)
        {
            var invenBag = cur_inventory_bag[i];
            if (invenBag.itemNo == dungeonInfo.key_item_no)
            {
                hasKeyItem = true;
                break;
            }
        }

        if (hasKeyItem)
        {
            bool useKey = false;
            YesNoExec yesNoWindow = YesNoExec.Create((accepted) => { useKey = accepted; }, StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_USE_KEY_TITLE)
                                                                                , string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_USE_KEY_CONTENT), itemInfo.jpName));
            // The loop polls each frame until the yes/no window object is destroyed, since Unity's
            // overloaded bool test is false for a destroyed object; only then is the player's
            // answer reported.
            do
            {
                yield return null;
            } while (yesNoWindow);

            res(useKey);
        }
        else
        {
            OkWindowExec okWindow = OkWindowExec.Create((arg1) => { }, StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_RECRUIT_NEED_KEY_TITLE)
                                                                                , string.Format(StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_RECRUIT_NEED_KEY_CONTENT), itemInfo.jpName));
            do
            {
                yield return null;
            } while (okWindow != null);

            // A missing key always reports false after the notice is dismissed.
            res(false);
        }
    }

    /// <summary>
    /// Hides the calling window, then opens the DP repair flow. With a repair item in the bag it
    /// opens the repair window directly. Without one it shows a notice and, unless the platform or
    /// AC shop manager ignores the AC shop, offers a purchase. A successful purchase opens the
    /// repair window with the bought item; a cancelled one shows the calling window again.
    /// </summary>
    public IEnumerator CreateRepairWindow(GameObject preWindow, bool isFailInDP)
    {
        preWindow.SetActive(false);

        if (!ChallengeDungeonMenuManager.inst.IsHaveRepairItem())
        {
            yield return OkWindowExec.Create(flag =>
            {
                var setting = AvabelSetting.Instance.GetDataOnPlatform();
                if (!setting.IgnoreACShop && !AcShopManager.ignore_ac_shop)
                {
                    AcShopItemBuyMenu.Create((_res, _bag) =>
                    {
                        if (_res)
                        {
                            ChallengeDungeonMenuManager.inst.CreateDPRepairWindow_UseItem(preWindow, _bag);
                        }
                        else
                        {
                            preWindow.SetActive(true);
                        }
                    }, setting.ACShopItemIdDungeonPoint, IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair, StringTable.GetStringTable(StringTable.TableData.EVOLUTION_DUNGEON_POINT_REPAIR_TITLE));
                }
            }, StringTable.GetStringTable(StringTable.TableData.EVOLUTION_DUNGEON_POINT_REPAIR_TITLE), StringTable.GetStringTable(StringTable.TableData.EVOLUTION_DUNGEON_POINT_REPAIR_CONTENT));
        }
        else
        {
            ChallengeDungeonMenuManager.inst.CreateDPRepairWindow(preWindow, isFailInDP);
        }
    }

    /// <summary>
    /// Collects item numbers from the first value of each repair-item const entry, skipping null
    /// values, and returns true when any bag item matches one of them. It depends on BagItemList
    /// having been filled by GetBagItem.
    /// </summary>
    private bool IsHaveRepairItem()
    {
        List<ConstElement> repairItemConsts = null;

        repairItemConsts = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.DUNGEON_POINT_REPAIR_ITEM);

        List<int> itemNumberList = new List<int>();
        if (repairItemConsts != null)
        {
            for (int i = 0; i < repairItemConsts.Count; i++)
            {
                if (repairItemConsts[i].value[0] == null)
                {
                    continue;
                }
                itemNumberList.Add(int.Parse(repairItemConsts[i].value[0]));
            }
        }

        foreach (InventoryListResponsePacket.Bag bag in BagItemList)
        {
            foreach (int itemNumber in itemNumberList)
            {
                if (itemNumber == bag.itemNo)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Creates both the repair menu and the item-select menu; only the repair menu starts visible,
    /// and it starts with an empty Bag, so no item is preselected. The calling window is stored as
    /// PreWindow so DeleteDPRepairWindow can show it again.
    /// </summary>
    private void CreateDPRepairWindow(GameObject preWindow, bool isFailInDP)
    {
        preWindow.SetActive(false);
        DPRepairMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Challenge_dungeon/Challenge_dungeon_try_fail_menu").GetComponent<ChallengeDungeonTryFailMenu>();
        this.DPRepairItemSelectMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Challenge_dungeon/Challenge_dungeon_itemselect_menu").GetComponent<EvolutionDungeonItemSelectMenu>();

        this.DPRepairItemSelectMenu.gameObject.SetActive(false);
        this.DPRepairMenu.transform.SetLocalPosZ(0);
        this.DPRepairItemSelectMenu.transform.SetLocalPosZ(0);
        this.DPRepairMenu.Init(new InventoryListResponsePacket.Bag(), isFailInDP);
        this.DPRepairMenu.PreWindow = preWindow;
    }

    /// <summary>
    /// Same window pair as CreateDPRepairWindow, but the repair menu starts with the given bag
    /// item, as after a shop purchase.
    /// </summary>
    public void CreateDPRepairWindow_UseItem(GameObject obj, InventoryListResponsePacket.Bag bag)
    {
        obj.SetActive(false);
        DPRepairMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Challenge_dungeon/Challenge_dungeon_try_fail_menu").GetComponent<ChallengeDungeonTryFailMenu>();
        this.DPRepairItemSelectMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Challenge_dungeon/Challenge_dungeon_itemselect_menu").GetComponent<EvolutionDungeonItemSelectMenu>();

        this.DPRepairItemSelectMenu.gameObject.SetActive(false);
        this.DPRepairItemSelectMenu.transform.SetLocalPosZ(0);
        this.DPRepairMenu.transform.SetLocalPosZ(0);
        this.DPRepairMenu.PreWindow = obj;
        this.DPRepairMenu.Init_UseItem(bag);
    }

    /// <summary>
    /// Shows the stored calling window again and destroys both repair windows. It needs a repair
    /// window pair to have been created, since it reads DPRepairMenu without a check.
    /// </summary>
    public void DeleteDPRepairWindow()
    {
        DPRepairMenu.PreWindow.SetActive(true);
        UnityEngine.Object.Destroy(DPRepairMenu.gameObject);
        UnityEngine.Object.Destroy(this.DPRepairItemSelectMenu.gameObject);
        DPRepairMenu = null;
        this.DPRepairItemSelectMenu = null;
    }

    /// <summary>
    /// Returns from item selection to the repair menu, initializing it with the chosen item.
    /// </summary>
    public void ChangeDPReparMenu(InventoryListResponsePacket.Bag item, bool isFailInDP)
    {
        this.DPRepairItemSelectMenu.gameObject.SetActive(false);
        DPRepairMenu.gameObject.SetActive(true);
        DPRepairMenu.Init(item, isFailInDP);
    }

    /// <summary>
    /// Switches from the repair menu to the item-select menu; only one of the two is visible at a
    /// time.
    /// </summary>
    public void ChangeDPItemSelectWindow(bool isFailInDp)
    {
        DPRepairMenu.gameObject.SetActive(false);
        this.DPRepairItemSelectMenu.gameObject.SetActive(true);
        this.DPRepairItemSelectMenu.Init(isFailInDp);
    }

    /// <summary>
    /// Maps a category to its display label; categories not listed here give an empty string.
    /// </summary>
    public string GetCategoryDispMessage(ChallengeDungeonElement.Category category)
    {
        switch (category)
        {
            case ChallengeDungeonElement.Category.SOLO:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_SOLO);
                }
            case ChallengeDungeonElement.Category.COOP:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_COOP);
                }
            case ChallengeDungeonElement.Category.VS:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_VS);
                }
            case ChallengeDungeonElement.Category.TWOONE:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_TWOONE);
                }
            case ChallengeDungeonElement.Category.EVENT:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_EVENT);
                }
            case ChallengeDungeonElement.Category.RAID:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_RAID);
                }
            case ChallengeDungeonElement.Category.DRAGON:
                {
                    return StringTable.GetStringTable(StringTable.TableData.EVO_DUN_CATEGORY_DISP_DRAGON);
                }
        }
        return string.Empty;
    }
}
