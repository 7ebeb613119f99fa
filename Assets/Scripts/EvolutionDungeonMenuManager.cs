/*
 * Drives the evolution dungeon menu: it builds the menu windows once, loads the player's cleared
 * dungeons, relic bag and pet box counts from the server, and then swaps which single window is
 * visible. When relics are still in the bag, Start shows a notice and the bag window, then closes
 * everything instead of opening the menu. The other windows call back through the static Instance
 * to switch views and to read the shared lists and the dungeon point (DP) counters. Those counters
 * come from GetNowTryState and are counted down locally by TimeUpdate between server syncs.
 * Dungeon filtering in UpdateTryDungeonList depends on m_ClearDungeonInfoList, m_NowTime and
 * npcElement being set first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using static GameDefine;

/// <summary>
/// Only one manager exists at a time: Awake stores it in inst, and AllClose and BackDungeonSelect
/// clear it.
/// </summary>
public class EvolutionDungeonMenuManager : MonoBehaviour
{
    /// <summary>
    /// TimeUpdate asks the server for fresh DP state when the remaining recovery time in seconds is
    /// an exact multiple of this value.
    /// </summary>
    private const float SYNC_TIME = 30.0f;
    
    #region Window
    EvolutionDungeonMainMenu m_MainMenu;
    EvolutionDungeonDetailMenu m_DetailMenu;
    EvolutionDungeonRecruitMenu m_RecruitMenu;
    EvolutionDungeonTryFailMenu m_TryFailMenu;
    EvolutionDungeonItemSelectMenu m_RepairItemSelect;
    #endregion

    #region Element
    TimeSpan m_RepairTime;
    float m_PrevSyncTime;
    int m_TryNum;
    /// <summary>
    /// The window shown now; each Change method hides it before showing another, so only one menu
    /// window is visible at a time.
    /// </summary>
    GameObject m_NowWindow;
    /// <summary>
    /// Set only by GetNowTime; IsTryDungeon compares weekday and start and end times against it.
    /// </summary>
    DateTime m_NowTime;
    /// <summary>
    /// True while a GetNowTryState request is running, so TimeUpdate does not start a second one on
    /// top of it.
    /// </summary>
    bool m_UpdateInfoNow;
    /// <summary>
    /// The manager creates these lists in Awake and fills them; the windows read them through the
    /// getters below.
    /// </summary>
    List<PvpRoomInfo> m_RecruitInfoList;
    List<EvolutionDungeonElement> m_TryDungeonInfoList;
    List<InventoryListResponsePacket.Bag> m_BagItemList;
    List<DungeonClearInfo> m_ClearDungeonInfoList;
    #endregion

    #region Const
    public virtual NPCElement npcElement { get; set; }
    int m_MaxDP;
    int m_DPRepairTime;
    #endregion

    public int MaxDP
    {
        get { return m_MaxDP; }
    }

    public int DPRepairTime
    {
        get { return m_DPRepairTime; }
    }

    public List<DungeonClearInfo> ClearDungeonInfoList
    {
        get { return m_ClearDungeonInfoList; }
    }

    public List<PvpRoomInfo> RecruitInfoList
    {
        get { return m_RecruitInfoList; }
    }

    public List<EvolutionDungeonElement> TryDungeonInfoList
    {
        get { return m_TryDungeonInfoList; }
    }

    public List<InventoryListResponsePacket.Bag> BagItemList
    {
        get { return m_BagItemList; }
    }

    public int TryNum
    {
        get { return m_TryNum; }
    }

    public TimeSpan RepairTime
    {
        get { return m_RepairTime; }
    }

    public DateTime NowTime
    {
        get { return m_NowTime; }
    }

    public static EvolutionDungeonMenuManager Instance
    {
        get
        {
            return inst;
        }
    }

    bool m_isDPRepairNow;
    int m_pet_cur_amount = 0;
    int m_pet_max_amount = 0;
    /// <summary>
    /// True while the pet box has room left, e.g. 5 of 10 gives true and 10 of 10 gives false.
    /// </summary>
    public bool isPetBoxEmpty
    {
        get
        {
            return m_pet_cur_amount < m_pet_max_amount;
        }
    }

    // ********** シングルトン用
    static EvolutionDungeonMenuManager inst; 

    /// <summary>
    /// Runs before Start: Start and the window callbacks rely on the lists and DP constants set
    /// here.
    /// </summary>
    void Awake()
    {
        inst = this;
        UIManager.MainUIVisible = false;

        // 各リストをインスタンス化
        m_ClearDungeonInfoList = new List<DungeonClearInfo>();
        m_RecruitInfoList = new List<PvpRoomInfo>();
        m_TryDungeonInfoList = new List<EvolutionDungeonElement>();
        m_BagItemList = new List<InventoryListResponsePacket.Bag>();
        m_PrevSyncTime = 0.0f;
        // The first string value of each constant is parsed; int.Parse throws if it is not a plain
        // integer.
        m_MaxDP = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX).value[0]);
        m_DPRepairTime = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_REPAIR_TIME).value[0]);

        // Set here and cleared only in AllClose, so gameplay stays blocked while the menu is open.
        SceneManager.invalidGamePlay = true;
    }

    /// <summary>
    /// The order matters: windows exist before the data loads, and the cleared list is loaded
    /// before any dungeon filtering.
    /// </summary>
    IEnumerator Start()
    {
        CommonUtilBase.CreateConnectDialog();
        yield return CreateWindow();

        yield return GetClearDungeonList();

        // 遺物が残っているか確認
        bool isTrasureRemain = false;
        // Relic inventory check; any relic left means the menu is not shown this time.
        yield return CommonApi.ListupSubBagStart((in_bags, cap) =>
        {
            isTrasureRemain = !(in_bags.Length == 0);
        }, InventoryType.RELIC_ITEM);

        yield return CommonApi.PetGetBoxAmountStart((now, max) =>
        {
            m_pet_cur_amount = now;
            m_pet_max_amount = max;
        });

        if (isTrasureRemain)
        {
            CommonUtilBase.DeleteConnectDialog();

            GameObject okObj = CommonApiBase.CreateUi("UI_ROOT", "Common/OkWindow");
            OKWindow okWindow = okObj.AddComponent<OKWindow>();
            okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COMMON_OK));
            okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.EVOLUTION_RELIC_REMAIN_TITLE), StringTable.GetStringTable(StringTable.TableData.EVOLUTION_RELIC_REMAIN_MSG));
            okWindow.SetModal();
            // The OK window hides itself when pressed, so the loop waits for the object to become
            // inactive.
            while (okObj.activeSelf)
                yield return null;

            DestroyImmediate(okObj);
            GameObject bagWindow = EvolutionBagWindow.Create((res) => { }).gameObject;
            // After the bag window is destroyed, Unity's overloaded bool conversion makes this
            // false and the loop ends.
            while (bagWindow)
                yield return null;

            // AllClose also restores the global flags, or gameplay and the main UI stay disabled
            // after leaving.
            AllClose();
            yield break;
        }

        yield return GetNowTryState();
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Creates the five windows under UI_ROOT and centres each one; only the main menu stays active
    /// and is awaited through Init.
    /// </summary>
    IEnumerator CreateWindow()
    {
        // メインメニュー作成&初期化
        m_MainMenu = CommonApiBase.CreateUi("UI_ROOT", "Dungeon/EvolutionMainMenu").GetComponent<EvolutionDungeonMainMenu>();
        m_NowWindow = m_MainMenu.gameObject;
        m_MainMenu.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        yield return m_MainMenu.Init();

        // 詳細ウィンドウ作成&初期化
        m_DetailMenu = CommonApiBase.CreateUi("UI_ROOT", "Dungeon/EvolutionDetailWindow").GetComponent<EvolutionDungeonDetailMenu>();
        m_DetailMenu.gameObject.SetActive(false);
        m_DetailMenu.gameObject.transform.localPosition = new Vector3(0, 0, 0);

        // 募集ウィンドウ作成&初期化
        m_RecruitMenu = CommonApiBase.CreateUi("UI_ROOT", "Dungeon/EvolutionRecruitWindow").GetComponent<EvolutionDungeonRecruitMenu>();
        m_RecruitMenu.gameObject.SetActive(false);
        m_RecruitMenu.gameObject.transform.localPosition = new Vector3(0, 0, 0);

        // チャレンジ成否ウィンドウ作成&初期化
        m_TryFailMenu = CommonApiBase.CreateUi("UI_ROOT", "Dungeon/EvolutionTrySuccessWindow").GetComponent<EvolutionDungeonTryFailMenu>();
        m_TryFailMenu.gameObject.SetActive(false);
        m_TryFailMenu.gameObject.transform.localPosition = new Vector3(0, 0, 0);

        // 道具選択ウィンドウ作成&初期化
        m_RepairItemSelect = CommonApiBase.CreateUi("UI_ROOT", "Dungeon/EvolutionItemSelect").GetComponent<EvolutionDungeonItemSelectMenu>();
        m_RepairItemSelect.gameObject.SetActive(false);
        m_RepairItemSelect.gameObject.transform.localPosition = new Vector3(0, 0, 0);
    }
    
    /// <summary>
    /// メイン画面変更処理
    /// </summary>
    /// <param name="isBack"></param>
    public void ChangeMainWindow(bool isBack)
    {
        // isBack true skips re-initialising the main menu and reshows it with its previous
        // content; the repair button state is refreshed either way.
        m_NowWindow.SetActive(false);

        m_MainMenu.gameObject.SetActive(true);
        if (!isBack)
            StartCoroutine(m_MainMenu.Init());
        m_MainMenu.isRepairButton();
        m_NowWindow = m_MainMenu.gameObject;
    }

    /// <summary>
    /// 詳細情報ウィンドウ変更処理
    /// </summary>
    /// <param name="ele"></param>
    public void ChangeDetailWindow(EvolutionDungeonElement ele)
    {
        m_NowWindow.SetActive(false);

        m_DetailMenu.gameObject.SetActive(true);
        m_DetailMenu.Init(ele);
        m_NowWindow = m_DetailMenu.gameObject;
    }

    /// <summary>
    /// 募集画面変更処理
    /// </summary>
    /// <param name="room"></param>
    public void ChangeRecruitWindow(PvpRoomInfo room)
    {
        m_NowWindow.SetActive(false);

        m_RecruitMenu.gameObject.SetActive(true);
        m_RecruitMenu.Init(room);
        m_NowWindow = m_RecruitMenu.gameObject;
    }

    /// <summary>
    /// Shows the result window over prevWindow; bar null passes an empty Bag to Init instead of an
    /// item.
    /// </summary>
    public void ChangeTryFailWindow(EvolutionDungeonItemBar bar, GameObject prevWindow, bool isFailInDP)
    {
        InventoryListResponsePacket.Bag item = default(InventoryListResponsePacket.Bag);
        prevWindow.SetActive(false);
        // When coming from the repair item select window, the earlier return target is kept, so
        // ReturnFailWindow goes back past the select window.
        if (m_NowWindow != m_RepairItemSelect.gameObject)
        {
            m_TryFailMenu.PreWindow = prevWindow;
        }

        m_TryFailMenu.gameObject.SetActive(true);
        if (bar == null)
        {
            item = new InventoryListResponsePacket.Bag();
            m_TryFailMenu.Init(item, isFailInDP);
        }
        else
        {
            m_TryFailMenu.Init(bar.Item, isFailInDP);
        }
        m_NowWindow = m_TryFailMenu.gameObject;
    }

    /// <summary>
    /// Opens the same result window to use a DP repair item, with the window hidden here as its
    /// return target.
    /// </summary>
    public void ChangeDPRepairUseWindow(InventoryListResponsePacket.Bag bag)
    {
        m_NowWindow.SetActive(false);
        m_TryFailMenu.gameObject.SetActive(true);

        m_TryFailMenu.Init_UseItem(bag);
        m_TryFailMenu.PreWindow = m_NowWindow;
        m_NowWindow = m_TryFailMenu.gameObject;
    }

    /// <summary>
    /// Goes back to the window stored in m_TryFailMenu.PreWindow by ChangeTryFailWindow or
    /// ChangeDPRepairUseWindow.
    /// </summary>
    public void ReturnFailWindow()
    {
        m_NowWindow.SetActive(false);
        m_TryFailMenu.PreWindow.SetActive(true);
        m_NowWindow = m_TryFailMenu.PreWindow;
    }

    public void ChangeRepairItemSelect(bool isMsg)
    {
        m_NowWindow.SetActive(false);
        m_NowWindow = m_RepairItemSelect.gameObject;

        m_NowWindow.SetActive(true);
        m_RepairItemSelect.Init(isMsg);
    }

    /// <summary>
    /// Destroys every window and this manager, and restores the main UI and gameplay flags set in
    /// Awake.
    /// </summary>
    public void AllClose()
    {
        Destroy(m_MainMenu.gameObject);
        Destroy(m_DetailMenu.gameObject);
        Destroy(m_RecruitMenu.gameObject);
        Destroy(m_TryFailMenu.gameObject);
        Destroy(m_RepairItemSelect.gameObject);
        inst = null;
        Destroy(gameObject);
        SceneManager.invalidGamePlay = false;
        UIManager.MainUIVisible = true;
    }

    /// <summary>
    /// バッグの一覧を取得
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateBagItem()
    {
        // Both requests start before the first yield, so inventory and garage are loaded at once;
        // the list holds both results only after both coroutines finish.
        m_BagItemList.Clear();
        var waitObjList = new List<Coroutine>();
        waitObjList.Add(CommonApi.GetInventoryItemListStart((arg1) =>
        {
            m_BagItemList.AddRange(arg1.inBag);
        }));
        waitObjList.Add(CommonApi.ListupGarageStart((arg1, arg2) => { 
            m_BagItemList.AddRange(arg1); })); // 欠片
        for (int i = 0; i < waitObjList.Count; i++)
        {
            yield return waitObjList[i];
        }
    }

    /// <summary>
    /// 挑戦中のダンジョンリストを作成
    /// </summary>
    public void UpdateTryDungeonList()
    {
        // Appends dungeons that pass IsTryDungeon without clearing the list first, so each call
        // adds to what is already there.
        var resultEles = GlobalResources.GLOBAL_RESOURCES.evoDungeonData.findList(
            // 挑戦中のダンジョンかどうか.
            (check) =>
            {
                return IsTryDungeon(check);
            });

        m_TryDungeonInfoList.AddRange(resultEles);
    }

    /// <summary>
    /// Returns true when there is no NPC or its shopNo is 0; otherwise a dungeon with shop_no 0
    /// passes, and any other dungeon passes only when the NPC contains its shop number.
    /// </summary>
    private bool CheckShopNo(NPCElement npcElement, EvolutionDungeonElement dataElement)
    {
        if (npcElement == null)
            return true;

        if (npcElement.shopNo != 0)
        {
            if (dataElement.shop_no == 0)
                return true;
            return npcElement.ContainShopNo(dataElement.shop_no);
        }

        return true;
    }

    /// <summary>
    /// 挑戦できるダンジョンかどうか
    /// </summary>
    /// <param name="ele"></param>
    /// <returns></returns>
    private bool IsTryDungeon(EvolutionDungeonElement ele)
    {
        // urlシームのローカル版とかで出す条件をもっている
        if (CheckShopNo(npcElement, ele) == false)
            return false;

        // Checks run cheapest first: shop, locale, offline-only and hidden flags reject at once
        // before the clear list and time checks.
        if (ele.isPermitLocale == false)
            return false;

        if (ele.OfflineOnly == true)
            return false;

        if (ele.hide == 1)
            return false;

        // 必要キーアイテムが指定されているものはクリアリストを検査して該当するものがそろってないものを除外
        bool isclear = false;
        // Every nonzero key dungeon id must match a cleared mission_no, e.g. keys {3, 0, 7} with
        // only 3 cleared fail on 7; zero entries are skipped.
        foreach (var keyitem in ele.key_dungeon_id)
        {
            if (keyitem == 0) continue;
            isclear = false;

            foreach (var clearInfo in m_ClearDungeonInfoList)
            {
                if (clearInfo.mission_no != keyitem) continue;

                isclear = true;
            }

            if (isclear)
                continue;

            return false;
        }

        // 曜日指定があるものは当日のみ
        if (ele.week != EvolutionDungeonElement.Week.None)
        {
            // DayOfWeek counts Sunday as 0, so adding 1 makes Sunday 1 and Saturday 7 before
            // comparing with ele.week.
            EvolutionDungeonElement.Week now = (EvolutionDungeonElement.Week)((int)m_NowTime.DayOfWeek + 1);
            if (now != ele.week)
                return false;
        }

        // These stay at their default values when no limit is set; isStartTime and isEndTime stop
        // them from being compared.
        DateTime dtStart = new DateTime();
        DateTime dtEnd = new DateTime();
        bool isStartTime = true;
        bool isEndTime = true;

        if (!string.IsNullOrEmpty(ele.start_time))
        {
            // A start date without a time of day starts at 0:00:00 on that date.
            string start = string.IsNullOrEmpty(ele.start_time_hm) ? "0:00:00" : ele.start_time_hm;
            dtStart = DateTime.ParseExact(ele.start_time + " " + start, "yyyyMMdd H:mm:ss", null);
        }
        else if (!string.IsNullOrEmpty(ele.start_time_hm))
        {
            // A time of day without a date applies to the day of m_NowTime, so the dungeon opens
            // at that time every day.
            dtStart = DateTime.ParseExact(string.Format("{0}/{1}/{2}", m_NowTime.Year, m_NowTime.Month, m_NowTime.Day) + " " + ele.start_time_hm, "yyyy/M/d H:mm:ss", null);
        }
        else
        {
            isStartTime = false;
        }

        if (!string.IsNullOrEmpty(ele.end_time))
        {
            // An end date without a time of day ends at 23:59:59 on that date.
            string end = string.IsNullOrEmpty(ele.end_time_hm) ? "23:59:59" : ele.end_time_hm;
            dtEnd = DateTime.ParseExact(ele.end_time + " " + end, "yyyyMMdd H:mm:ss", null);
        }
        else if (!string.IsNullOrEmpty(ele.end_time_hm))
        {
            // A daily end time such as 18:00:00 means the dungeon is hidden from 18:00:00 on.
            dtEnd = DateTime.ParseExact(string.Format("{0}/{1}/{2}", m_NowTime.Year, m_NowTime.Month, m_NowTime.Day) + " " + ele.end_time_hm, "yyyy/M/d H:mm:ss", null);
        }
        else
        {
            isEndTime = false;
        }

        // 制限条件にはまったやつも除外
        if (isStartTime && dtStart > m_NowTime)
            return false;

        // The end is exclusive: at exactly dtEnd the dungeon is already rejected, while at exactly
        // dtStart it is allowed.
        if (isEndTime && dtEnd <= m_NowTime)
            return false;

        // Reads the player's reincarnation count from PlayerController.inst, which must exist when
        // this filter runs.
        if (ele.limit_reincarnation_count_min > PlayerController.inst.playerStatus.reincarnationCount)
            return false;

        return true;
    }

    // ********** 挑戦回数取得
    public IEnumerator GetNowTryState()
    {
        // Set before the request and cleared inside the callback, so it stays true until the
        // server answers.
        m_UpdateInfoNow = true;
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((obj) =>
        {
            m_TryNum = obj.inAdventurePoint;
            // Time to full DP is the server's time to the next point plus the repair time for each
            // point after it, e.g. MaxDP 5, TryNum 2, 60 minutes each gives (5-1-2)*60 = 120 extra
            // minutes; at or above MaxDP-1 nothing is added.
            int healMin = (MaxDP - 1 - m_TryNum) * m_DPRepairTime;
            if (healMin < 0)
                healMin = 0;

            m_RepairTime = obj.inAdventureHealTime + TimeSpan.FromMinutes(healMin);
            // The baseline for TimeUpdate, which counts down from m_RepairTime using time elapsed
            // since this sync.
            m_PrevSyncTime = Time.unscaledTime;
            m_UpdateInfoNow = false;
        }, new ChrStatRequestPacket());
    }

    /// <summary>
    /// 時間経過処理
    /// </summary>
    /// <param name="cnt"></param>
    /// <param name="time"></param>
    public void TimeUpdate(ref string cnt, ref string time)
    {
        // Fills cnt and time for display; result is m_RepairTime minus whole seconds since the
        // last sync, held at zero.
        TimeSpan result = m_RepairTime;
        float diffTime = Time.unscaledTime - m_PrevSyncTime;

        // At full DP the time is left uncounted and no resync is requested.
        if (m_TryNum < MaxDP)
        {
            if (result.TotalSeconds - diffTime >= 0)
                result = result.Subtract(new TimeSpan(0, 0, 0, (int)diffTime));
            else
                result = new TimeSpan();
        }

        cnt = string.Format(StringTable.GetStringTable(StringTable.TableData.EVOLUTION_CHALLENGE_CNT), m_TryNum);
        // The time part is hours, minutes and seconds of the remaining span, with no zero padding.
        time = string.Format(StringTable.GetStringTable(StringTable.TableData.EVOLUTION_RESPOON) + "%{0}:{1}:{2}", "" + result.Hours, result.Minutes, result.Seconds);

        if (m_TryNum >= MaxDP)
            return;

        if (!m_UpdateInfoNow && diffTime >= 0.5f)
        {
            // Waiting half a second after a sync avoids asking again at once, e.g. 120 s left hits
            // a multiple of 30 and triggers a refresh, and so does reaching zero.
            if (result.TotalSeconds % SYNC_TIME == 0 || result.TotalSeconds <= 0)
                StartCoroutine(GetNowTryState());
        }
    }

    // ********** 戻る処理
    public void BackDungeonSelect()
    {
        // Opens the dungeon select window for the same NPC, then destroys the five windows and
        // this manager; unlike AllClose it leaves the gameplay and main UI flags as they are.
        GameObject selectWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Dungeon/DungeonSelectWindow");
        var components = selectWindow.GetComponent<DungeonSelectMenu>();
        components.npcElement = npcElement;

        Destroy(m_MainMenu.gameObject);
        Destroy(m_RecruitMenu.gameObject);
        Destroy(m_DetailMenu.gameObject);
        inst = null;
        Destroy(gameObject);
        Destroy(m_TryFailMenu.gameObject);
        Destroy(m_RepairItemSelect.gameObject);
    }

    /// <summary>
    /// 達成条件の人格石を持ってるか監査する
    /// </summary>
    /// <param name="dungeonInfo"></param>
    /// <returns></returns>
    /// 
    public IEnumerator CheckHaveKeyItem(Action<bool> res, EvolutionDungeonElement dungeonInfo, bool isRecruit)
    {
        // Passes the result through res: true when no key item is needed, or when recruiting for a
        // dungeon that consumes nothing.
        if (dungeonInfo.key_item_no == 0)
        {
            res(true);
            yield break;
        }

        if (dungeonInfo.consumeType == EvolutionDungeonElement.ConsumeType.NONE && isRecruit)
        {
            res(true);
            yield break;
        }

        var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(dungeonInfo.key_item_no);
        bool isHave = false;

        // Reads the shared list as filled by UpdateBagItem, so an empty list reports the key item
        // as missing.
        var itemList = EvolutionDungeonMenuManager.Instance.BagItemList; // BagItemListを参照渡しにしている
        for (int i = 0; i < itemList.Count; i++)
        {
            var bagItem = itemList[i];
            if (bagItem.itemNo != dungeonInfo.key_item_no)
                continue;

            isHave = true;
            break;
        }

        if (!isHave)
        {
            var okWindow = OkWindowExec.Create((arg1) => { }, StringTable.GetStringTable(StringTable.TableData.EVOLUTION_NO_KEY_ITEM_TITLE), string.Format(StringTable.GetStringTable(StringTable.TableData.EVOLUTION_NO_KEY_ITEM_MSG), item.jpName));
            // The notice window turns null under Unity's equality once it is destroyed, and the
            // coroutine waits until then.
            while (okWindow != null)
                yield return null;

            res(false);
            yield break;
        }

        // Stays false unless the player answers yes, so closing the dialog any other way counts as
        // refusal.
        bool isConfirmed = false;
        var yesNoWindow = YesNoExec.Create((arg1) =>
        {
            isConfirmed = arg1;
        }, StringTable.GetStringTable(StringTable.TableData.EVOLUTION_USE_KEY_ITEM_TITLE), string.Format(StringTable.GetStringTable(StringTable.TableData.EVOLUTION_USE_KEY_ITEM_MSG), item.jpName));

        while (yesNoWindow)
            yield return null;

        if (!isConfirmed)
        {
            res(false);
            yield break;
        }

        res(true);
    }

    /// <summary>
    /// 回復道具を持っているか
    /// </summary>
    /// <returns></returns>
    public bool IsHaveRepairItem()
    {
        // Repair item numbers come from every DUNGEON_POINT_REPAIR_ITEM constant; entries whose
        // first value is null are skipped.
        var repairItemList = new List<int>();
        var constList = GlobalResources.GLOBAL_RESOURCES.constData.FindList(GameConstants.DUNGEON_POINT_REPAIR_ITEM);
        if (constList != null)
        {
            for (int i = 0; i < constList.Count; i++)
            {
                if (constList[i].value[0] == null)
                    continue;

                repairItemList.Add(int.Parse(constList[i].value[0]));
            }
        }

        // True on the first bag item whose itemNo is in the repair list; an empty bag or empty
        // list gives false.
        foreach (var bagItem in BagItemList)
        {
            foreach (var itemNo in repairItemList)
            {
                if (itemNo == bagItem.itemNo)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Must finish before UpdateTryDungeonList, as IsTryDungeon reads m_NowTime for weekday and
    /// time limits.
    /// </summary>
    public IEnumerator GetNowTime()
    {
        yield return CommonApi.GetServerTime((arg1) => {
            m_NowTime = OfficialPvMenuManager.GetServerTime(arg1);
        });
    }
    
    /// <summary>
    /// クリア済みダンジョンの一覧を取得
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetClearDungeonList()
    {
        // Appends to the list without clearing it; Start calls it once before any dungeon
        // filtering.
        yield return CommonApi.DungeonGetClearListStart((arg1) =>
        {
            for (int i = 0; i < arg1.Length; i++)
            {
                m_ClearDungeonInfoList.Add(arg1[i]);
            }
        });
    }
}
