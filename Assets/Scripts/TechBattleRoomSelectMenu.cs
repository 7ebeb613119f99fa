/*
 * A room selection menu for the tech battle mode. It loads the player's bag items, try state and
 * open rooms through TechBattleManager coroutines. It keeps only the rooms whose level and
 * reincarnation limits fit the player, and shows them BAR_MAX at a time on reusable bars paged by
 * BarPageControl. It also keeps the DP display and repair button current. Clicking a button or bar
 * hides this panel and opens a sub-menu, whose result callback either closes the whole mode or
 * shows this panel again and calls Init(true). Each list or page refresh rebuilds the controller
 * focus links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRoomSelectMenu : UiPanelControl
{
	/// <summary>
	/// Prefab path of the room bar, passed to CreateAndSetBar to build each bar.
	/// </summary>
	private const string BAR_PATH = "ui/TechBattle/TechBattleRoomBar";

    [SerializeField]
    private ScrollBarPanel_lambda m_BarPanel;
    [SerializeField]
    private BarPageControl m_PageCtrl;
    [SerializeField]
    private UILabel m_MenuTitleLabel;
    [SerializeField]
    private UILabel m_CreateLabel;
    [SerializeField]
    private UILabel m_RankingLabel;
    [SerializeField]
    private UILabel m_RankingRewardLabel;
    [SerializeField]
    private UILabel m_CloseLabel;
    [SerializeField]
    private UILabel m_DungeonPointLabel;
    [SerializeField]
    private UILabel m_DPRepairValLabel;
    [SerializeField]
    private UILabel m_DPRepairButtonLabel;
    [SerializeField]
    private UISprite m_DPRepairButtonSprite;
    [SerializeField]
    private Collider m_DpRepairButtonCollider;
    [SerializeField]
    private GameObject m_helpBookButton;
    [SerializeField]
    private UILabel m_ListTitleLabel;
    [SerializeField]
    private UILabel m_UpdateLabel;
    /// <summary>
    /// Reusable bar objects, filled once by CreateBar. UpdateBar and UpdateLinks index element 0,
    /// so the list must not be empty when they run.
    /// </summary>
    private List<TechBattleRoomBar> m_BarList;
    /// <summary>
    /// Rooms that passed the level and reincarnation filter in GetRoomList. It is cleared only when
    /// the list is fetched again.
    /// </summary>
    private List<PvpRoomInfo> m_RoomList;
    private UIFocusableComponent m_FocusCom = null;
    /// <summary>
    /// Number of bars per page. It is both the bar count created and the page size given to
    /// CalcMaxPage.
    /// </summary>
    private readonly int BAR_MAX = 10;

    /// <summary>
    /// Number of bars currently shown, set by UpdateBar and used by UpdateLinks to find the last
    /// visible bar.
    /// </summary>
    private int dispRoomCount;
    /// <summary>
    /// When true, InitTask keeps the current page and cached rooms instead of refetching. It is
    /// also passed to the focus component as its reset flag.
    /// </summary>
    private bool reset;
    private HelpBookElement m_helpBookElement = null;

    /// <summary>
    /// Instantiates the menu prefab under the UI root and sets its local Z to 0. Callers then call
    /// Init to load data.
    /// </summary>
    public static TechBattleRoomSelectMenu Create()
    {
        TechBattleRoomSelectMenu selectMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT, false).GetComponent<TechBattleRoomSelectMenu>();
        selectMenu.transform.SetLocalPosZ(0);
        return selectMenu;
    }

    protected override void Awake()
    {
        base.Awake();

        m_MenuTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_LOTTERY);
        m_CreateLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_BTN_CREATE);
        m_DPRepairValLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_DPREPAIR_TIME);
        m_DPRepairButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_BTN_DPREPAIR);
        m_RankingLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_BTN_RANKING);
        m_RankingRewardLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_RANKING_REWARD);
        m_CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_BTN_CLOSE);
        // DP shows as 0 until the first Update tick fills in the real value.
        m_DungeonPointLabel.text = GetDungeonPointLabelText(0);
        m_ListTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_LIST_TITLE);
        m_UpdateLabel.text = StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_BTN_LIST_UPDATE);

        SetHelpBookElement();

        m_BarList = new List<TechBattleRoomBar>();
        m_RoomList = new List<PvpRoomInfo>();

        m_BarPanel.BarClickFunc = (barObject) =>
        {
            BarClick(barObject);
        };

        // A page change only redraws the cached rooms. It clears reset so the focus rebuild in
        // UpdateBar is not treated as a reset.
        m_PageCtrl.UpdateFunc = (idx) => {  reset = false; UpdateBar(); };

        SetFocus();
    }

    /// <summary>
    /// Appends the DP value, formatted through the point string and wrapped in a fixed color tag,
    /// to the point caption.
    /// </summary>
    string GetDungeonPointLabelText(int dungeonPoint)
    {
        return StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_UIPARTS_DUNGEON_POINT) + "<color=#8df8ff>" + string.Format(StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_DUNGEON_POINT), dungeonPoint) + "</color>";
    }

    /// <summary>
    /// Hides the help button when there is no invite data for this window, when that data is
    /// disabled, or when its help book id has no entry. In those cases m_helpBookElement stays
    /// null, and OnClickHelpBook then does nothing.
    /// </summary>
    void SetHelpBookElement() {
        var contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.TECHNICALMISSON_SELECT);
        if (contentInviteData == null || !contentInviteData.Value.isEnable) {
            m_helpBookButton.SetActive(false);
        } else {
            m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteData.Value.help_book_id);
            if (m_helpBookElement == null) {
                m_helpBookButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs the load on the manager's coroutine host rather than this component. Sub-menus
    /// deactivate this GameObject, and a coroutine on it would stop.
    /// </summary>
    public void Init(bool isReset)
    {
        this.reset = isReset;
        TechBattleManager.Inst.StartCoroutine(InitTask());
    }

    /// <summary>
    /// Order matters here. Bag and try state load first so the DP values read by isRepairButton are
    /// current. The page count is computed from the room list before UpdateBar reads NowPageAsIdx.
    /// </summary>
    IEnumerator InitTask()
    {
        CommonUtilBase.CreateConnectDialog();
        yield return TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.GetBagItem());
        yield return TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.GetNowTryState());
        // A full reload (reset false) returns to page 1 and fetches rooms again. A reset reload,
        // used after returning from a sub-menu, redraws the cached rooms on the current page.
        if (!reset)
        {
            m_PageCtrl.NowPage = 1;
            yield return TechBattleManager.Inst.StartCoroutine(GetRoomList());
        }
        m_PageCtrl.CalcMaxPage(m_RoomList.Count, BAR_MAX);
        // Bars are created only on the first load and reused afterwards.
        if (m_BarList.Count == 0)
            CreateBar();
        UpdateBar();

        isRepairButton();
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Greys out and disables the DP repair button when DP is already at or above max, and restores
    /// it otherwise. The enabled check makes repeated calls from Update skip the color writes when
    /// nothing changes.
    /// </summary>
    private void isRepairButton()
    {
        if (TechBattleManager.Inst.NowDP >= TechBattleManager.Inst.MaxDP)
        {
            if(m_DpRepairButtonCollider.enabled)
            {
                m_DPRepairButtonLabel.color = Color.gray;
                m_DPRepairButtonSprite.color = Color.gray;
                m_DPRepairButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
            }
        }
        else
        {
            if (!m_DpRepairButtonCollider.enabled)
            {
                m_DPRepairButtonLabel.color = Color.white;
                m_DPRepairButtonSprite.color = Color.white;
                m_DPRepairButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Collects rooms from two list calls (flag false, then true), then asks for details of each
    /// room one at a time. A room is dropped if its mission number has no battle data, if the
    /// details come back null, or if the player is outside its limits.
    /// </summary>
    IEnumerator GetRoomList()
    {
        CommonUtilBase.CreateConnectDialog();
        m_RoomList.Clear();
        List<PvpRoomInfo> pvpRoomInfoList = new List<PvpRoomInfo>();
        List<long> uidList = new List<long>();
        int myPlayerrReincarnationCount = PlayerInfoUtil.Player_Reincarnation_Count;
        int playerLevel = PlayerInfoUtil.Player_Level;
        yield return WebAPI.TechnicalGetPvpRoomInfoList(false, delegate (long id, PvpRoomInfo[] infos)
        {
            pvpRoomInfoList.AddRange(infos);
        });
        yield return WebAPI.TechnicalGetPvpRoomInfoList(true, delegate (long id, PvpRoomInfo[] infos)
        {
            pvpRoomInfoList.AddRange(infos);
        });

        foreach (PvpRoomInfo info in pvpRoomInfoList)
        {
            TechnicalBattleElement technicalBattleElement = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(info.mission_no);
            if (technicalBattleElement == null)
                continue;

            yield return TechBattleManager.Inst.StartCoroutine(WebAPI.TechnicalGetPvpRoomDetailInfo(info.room_uid, technicalBattleElement.courses, technicalBattleElement.type, delegate (PvpRoomDetailInfo? res){
                if (res == null)
                    return;

                var resData = res.Value;
                // The limits are inclusive. With limit_lv_min 10 and limit_lv_max 20, a level 20
                // player passes and a level 21 player is skipped.
                if (resData.limit_lv_min > playerLevel || resData.limit_lv_max < playerLevel)
                {
                    return;
                }
                if (resData.limit_reincarnation_count_min > myPlayerrReincarnationCount || resData.limit_reincarnation_count_max < myPlayerrReincarnationCount)
                {
                    return;
                }

                // Rooms are added in the order the two lists returned them, so the display order
                // follows the server order.
                m_RoomList.Add(info);
                uidList.Add(info.room_uid);
            }));
        }

        CommonUtilBase.DeleteConnectDialog();
    }

    private void CreateBar()
    {
        // The per-bar setup callback is empty. Bar contents are written later by UpdateBar through
        // SetInfo.
        m_BarPanel.CreateAndSetBar<TechBattleRoomBar>((TechBattleRoomBar bar, int idx) =>
        {

        }, (list) =>
        {
            m_BarList = list;
        }, BAR_MAX, BAR_PATH);
    }

    /// <summary>
    /// Hides every bar, then fills visible bars from the page offset. For example, with 25 rooms,
    /// page index 2 gives offset 20, so bars 0 to 4 show rooms 20 to 24 and dispRoomCount becomes
    /// 5.
    /// </summary>
    private void UpdateBar()
    {
        dispRoomCount = 0;
        int pageIdx = m_PageCtrl.NowPageAsIdx * BAR_MAX;
        for (int i = 0; i < m_BarList.Count; ++i)
        {
            // デフォルトは非表示にしておく
            m_BarList[i].gameObject.SetActive(false);
        }

        // An empty room list still shows one bar, so dispRoomCount stays at least 1 and
        // UpdateLinks has a bar to link focus to.
        if (m_RoomList.Count == 0)
        {
            // 1個も登録されていないなら空のテキストを出す
            m_BarList[0].SetInfo(null, null);
            m_BarList[0].gameObject.SetActive(true);
            dispRoomCount = 1;
        }
        else
        {
            for (int i = 0; i < m_BarList.Count; ++i)
            {
                // 個数以上は登録しない
                if (pageIdx + i >= m_RoomList.Count)
                    break;
                // 表示するものは登録して表示
                dispRoomCount++;
                // Each bar also receives the battle data for its mission, looked up again from the
                // global table.
                m_BarList[i].SetInfo(m_RoomList[pageIdx + i], GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(m_RoomList[pageIdx + i].mission_no));
                m_BarList[i].gameObject.SetActive(true);
            }
        }

        m_BarPanel.ScrollReset();
        // Focus links depend on which bars are visible, so they are rebuilt after every redraw.
        UpdateLinks(reset);
    }

    /// <summary>
    /// The DP text and repair button refresh at most every 0.1 seconds of unscaled time, so the
    /// countdown keeps moving even when the time scale is 0.
    /// </summary>
    const float DP_TEXT_UPDATE_INTERVAL = 0.1f;
    float prevDPTextUpdateTime;
    void Update()
    {
        if (Time.unscaledTime - prevDPTextUpdateTime >= DP_TEXT_UPDATE_INTERVAL)
        {
            isRepairButton();

            var fullDPTimeString = string.Empty;
            var nextDPTimeString = string.Empty;
            var nowDP = 0;

            TimeSpan nextDPTime = new TimeSpan();

            // TimeUpdate fills the current DP and the time left until the next DP point through
            // the ref arguments. Only those two values are used here.
            TechBattleManager.Inst.TimeUpdate(ref nextDPTimeString, ref fullDPTimeString, ref nowDP, ref nextDPTime);
            m_DungeonPointLabel.text = GetDungeonPointLabelText(nowDP);
            m_DPRepairValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TECHNICAL_MISSON_DPREPAIR_TIME), "時:" + nextDPTime.Hours, nextDPTime.Minutes, nextDPTime.Seconds);
            prevDPTextUpdateTime = Time.unscaledTime;
        }
    }

    /// <summary>
    /// Buttons are identified by their GameObject name, mapped to a case number. Names not in the
    /// table are ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        Dictionary<string, int> dic = new Dictionary<string, int>(7)
        {
            { "backBtn", 0 },
            { "updateBtn", 1 },
            { "createBtn", 2 },
            { "rankingBtn", 3 },
            { "rankingRewardBtn", 4 },
            { "dpRepairBtn", 5 },
            {"helpBook", 6},
        };

        if(name != null)
        { 
            int buttonType;
            if (dic.TryGetValue(name, out buttonType))
            {
                switch (buttonType)
                {
                    // 通常ボタン
                    case 0:
                        TechBattleManager.Inst.Close();
                        break;
                    case 1:
                        Init(false);
                        break;
                    case 2:
                        // The create menu's result decides what happens next. CLOSE leaves the
                        // whole mode. BUTTON1 leaves this panel hidden. Any other result shows
                        // this panel again and reloads it without refetching.
                        TechBattleRoomCreateMenu.Create((res) => {
                            if (res == GameConstants.WindowResult.CLOSE)
                            {
                                TechBattleManager.Inst.Close();
                            }
                            else if (res != GameConstants.WindowResult.BUTTON1)
                            {
                                gameObject.SetActive(true);
                                Init(true);
                            }
                        }, TechBattleRoomCreateMenu.MenuMode.Create);
                        gameObject.SetActive(false);
                        break;
                    // ランキングボタン
                    case 3:
                        // Unlike the create case, every non-CLOSE result from the ranking view
                        // brings this panel back.
                        TechBattleRoomCreateMenu.Create((res) => {
                            if (res == GameConstants.WindowResult.CLOSE)
                            {
                                TechBattleManager.Inst.Close();
                            }
                            else
                            {
                                gameObject.SetActive(true);
                                Init(true);
                            }
                        }, TechBattleRoomCreateMenu.MenuMode.Ranking, TechBattleRoomCreateMenu.RankingMode.Now);
                        gameObject.SetActive(false);
                        break;
                    case 4:
                        TechBattleRankRewardSelectMenu.Create((result) =>
                        {
                            if (result == GameConstants.WindowResult.CLOSE)
                            {
                                TechBattleManager.Inst.Close();
                            }
                            else
                            {
                                gameObject.SetActive(true);
                                Init(true);
                            }
                        }, TechnicalBattleElement.Course.NORMAL, TechnicalBattleElement.Type.EVERYTIME);
                        gameObject.SetActive(false);
                        break;
                     //DP回復ボタン
                    case 5:
                        // The repair window gets this GameObject and, when it finishes, refreshes
                        // the repair button, since DP may have changed.
                        TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.CreateDPRepairWindow(this.gameObject, false, () => {
                            isRepairButton();
                        }));
                        gameObject.SetActive(false);
                        break;
                    //ヘルプ本ボタン
                    case 6:
                        OnClickHelpBook();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The back key is ignored while a connecting dialog exists, so the mode cannot close in the
    /// middle of a request.
    /// </summary>
    public override void OnBackKey()
    {
        if (ConnectingDialogBase.Inst != null)
            return;
        TechBattleManager.Inst.Close();
    }

    private void OnClickHelpBook() {
        if (m_helpBookElement == null) {//ヘルプ本要素がなかったら何もしない
            return;
        }
        gameObject.SetActive(false);
        var helpContentExec = HelpContentExec.Create(res => {
                gameObject.SetActive(true);
            }, m_helpBookElement);
    }

    /// <summary>
    /// The empty placeholder bar has no RoomInfo, so clicking it does nothing.
    /// </summary>
    private void BarClick(GameObject barObject)
    {
        PvpRoomInfo? info = barObject.GetComponent<TechBattleRoomBar>().RoomInfo;
        if (info == null)
        {
            return;
        }
        else
        {
            PvpRoomInfo data = barObject.GetComponent<TechBattleRoomBar>().RoomInfo.Value;
            gameObject.SetActive(false);
            var detailMenu = TechBattleRoomDetailMenu.Create((res) =>
            {
            }, data);
            // The detail menu's back result decides the flow. CLOSE leaves the mode. BUTTON1 opens
            // the DP repair window over the detail menu and keeps this panel hidden. Anything else
            // returns here and reloads from cache.
            detailMenu.BackFunc = delegate (GameConstants.WindowResult res)
            {
                if (res == GameConstants.WindowResult.CLOSE)
                {
                    TechBattleManager.Inst.Close();
                    return;
                }
                else if(res == GameConstants.WindowResult.BUTTON1)
                {
                    CommonUtilBase.StartCoroutine(TechBattleManager.Inst.CreateDPRepairWindow(detailMenu.gameObject, true,()=> { }));
                    return;
                }

                gameObject.SetActive(true);
                Init(true);
            };
        }
    }

    /// <summary>
    /// Created once in Awake with every focusable object. The Close button is registered as the
    /// cancel target.
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
        m_FocusCom.disableDefaultLRMove = true;
        m_FocusCom.SetCancelButtonChange(m_CloseLabel.transform.parent.gameObject);
    }

    /// <summary>
    /// Replaces the focus parts and links with the current layout. Only the first visible bar links
    /// back to the update button, and the page controls link to the last visible bar, so both
    /// depend on dispRoomCount being at least 1.
    /// </summary>
    private void UpdateLinks(bool isReset)
    {
        m_FocusCom.SetParts(GetFocusObjList(), isReset);
        m_FocusCom.ResetItemLinkElem();

        GameObject dungeonPointFocusObj = m_DPRepairButtonLabel.transform.parent.gameObject;
        GameObject createFocusObj = m_CreateLabel.transform.parent.gameObject;
        GameObject rankingFocusObj = m_RankingLabel.transform.parent.gameObject;
        GameObject rankingReturnFocusObj = m_RankingRewardLabel.transform.parent.gameObject;
        GameObject closeFocusObj = m_CloseLabel.transform.parent.gameObject;
        GameObject listUpdateFocusObj = m_UpdateLabel.transform.parent.gameObject;
        GameObject viewBar = m_BarList[0].gameObject;
        GameObject lastBar = m_BarList[dispRoomCount - 1].gameObject;

        GameObject leftArrowObj = m_PageCtrl.LeftArrowObject;
        GameObject pageInputObj = m_PageCtrl.PageInputObject;
        GameObject rightArrowObj = m_PageCtrl.RightArrowObject;

        // If the repair button's collider is disabled, the Create button and the bars link to
        // Close or Create instead. This keeps focus from landing on the disabled button.
        bool isRepair = dungeonPointFocusObj.GetComponent<Collider>().enabled;
        GameObject createUpFocusObj = isRepair ? dungeonPointFocusObj : closeFocusObj;
        GameObject sideFocusObj = isRepair ? dungeonPointFocusObj : createFocusObj;

        List<UIFocusableItemLinkElem> itemLinkList = new List<UIFocusableItemLinkElem>();
        itemLinkList.Add(new UIFocusableItemLinkElem(dungeonPointFocusObj, closeFocusObj, createFocusObj, listUpdateFocusObj, null));
        itemLinkList.Add(new UIFocusableItemLinkElem(createFocusObj, createUpFocusObj, rankingFocusObj, listUpdateFocusObj, null));
        itemLinkList.Add(new UIFocusableItemLinkElem(rankingFocusObj, createFocusObj, rankingReturnFocusObj, listUpdateFocusObj, null));
        itemLinkList.Add(new UIFocusableItemLinkElem(rankingReturnFocusObj, rankingFocusObj, closeFocusObj, listUpdateFocusObj, null));
        itemLinkList.Add(new UIFocusableItemLinkElem(closeFocusObj, rankingReturnFocusObj, sideFocusObj, leftArrowObj, null));

        itemLinkList.Add(new UIFocusableItemLinkElem(listUpdateFocusObj, leftArrowObj, viewBar, null, sideFocusObj));

        itemLinkList.Add(new UIFocusableItemLinkElem(leftArrowObj, lastBar, listUpdateFocusObj, pageInputObj, closeFocusObj));
        itemLinkList.Add(new UIFocusableItemLinkElem(pageInputObj, lastBar, listUpdateFocusObj, rightArrowObj, leftArrowObj));
        itemLinkList.Add(new UIFocusableItemLinkElem(rightArrowObj, lastBar, listUpdateFocusObj, null, pageInputObj));

        for (int i = 0; i < dispRoomCount; ++i)
            itemLinkList.Add(new UIFocusableItemLinkElem(m_BarList[i].gameObject, i == 0 ? listUpdateFocusObj : null, null, null, sideFocusObj));

        for (int i = 0; i < itemLinkList.Count; ++i)
            m_FocusCom.AddItemLinkElem(itemLinkList[i]);
    }
    /// <summary>
    /// Order is the fixed buttons, then all bars including hidden ones, then the page controls.
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        List<GameObject> goList = new List<GameObject>();
        goList.Add(m_DPRepairButtonLabel.transform.parent.gameObject);
        goList.Add(m_CreateLabel.transform.parent.gameObject);
        goList.Add(m_RankingLabel.transform.parent.gameObject);
        goList.Add(m_RankingRewardLabel.transform.parent.gameObject);
        goList.Add(m_CloseLabel.transform.parent.gameObject);
        goList.Add(m_UpdateLabel.transform.parent.gameObject);
        foreach (var bar in m_BarList)
            goList.Add(bar.gameObject);
        goList.AddRange(m_PageCtrl.GetFocusObjList());
        return goList;
    }
}
