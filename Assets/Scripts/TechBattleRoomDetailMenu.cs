/*
 * Shows the details of one technical-battle PvP room and lets the player join it or leave. Create
 * builds the panel, stores the callback and room summary, and starts InitTask, which fetches the
 * room detail, resolves mission and campaign data, then fills the player bars, page control and
 * labels. Joining checks the key item, then the DP cost with any campaign discount, re-fetches the
 * room, asks for confirmation, and reserves and enters the map. Every exit reports a WindowResult
 * through BackFunc; all of them except LowDP also destroy the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRoomDetailMenu : UiPanelControl
{
    /// <summary>
    /// Number of player bars created, and also the page size used by InitBarPageControl.
    /// </summary>
    private const int MAX_BAR = 10;

    [SerializeField]
    private UILabel m_LeftTitleLabel = null;

    [SerializeField]
    private UILabel m_RightTitleLabel = null;

    [SerializeField]
    private UILabel m_RuleLabel = null;

    [SerializeField]
    private UILabel m_TargetScoreLabel = null;

    [SerializeField]
    private UILabel m_BestScoreLabel = null;

    [SerializeField]
    private UILabel m_DPLabel = null;

    [SerializeField]
    private UILabel m_KeyItemLabel = null;

    [SerializeField]
    private UILabel m_WaitTimeLabel = null;


    [SerializeField]
    private UILabel m_RuleNameLabel = null;

    [SerializeField]
    private UILabel m_TargetScoreNameLabel = null;

    [SerializeField]
    private UILabel m_BestScoreNameLabel = null;

    [SerializeField]
    private UILabel m_DPNameLabel = null;

    [SerializeField]
    private UILabel m_KeyItemNameLabel = null;

    [SerializeField]
    private UILabel m_WaitTimeNameLabel = null;


    [SerializeField]
    private UILabel m_BackButtonLabel = null;

    [SerializeField]
    private UILabel m_JoinButtonLabel = null;


    [SerializeField]
    private ScrollBarPanel_lambda m_BarPanel = null;

    [SerializeField]
    private BarPageControl m_barPageControl = null;


    /// <summary>
    /// Set in InitTask from the room's mission number; SetText and JoinTask read it afterwards.
    /// </summary>
    private TechnicalBattleElement m_DungeonInfo;
    private PvpRoomDetailInfo m_RoomDetailInfo;
    /// <summary>
    /// Null when the room has no positive campaign_id; JoinTask then charges the plain cost_dp.
    /// </summary>
    private RoutineCampaignElement campaignElement { get; set; }

    /// <summary>
    /// Seconds left before the room stops waiting. FixedUpdate only rewrites the label while this
    /// is positive, so the last shown value stays once it reaches zero.
    /// </summary>
    private float m_WaitTime;

    /// <summary>
    /// Replaced by the list that CreateAndSetBar returns. UpdateLinks indexes its first and last
    /// entries, so it needs at least one bar.
    /// </summary>
    private List<TechBattleRoomBar> m_BarList;

    public PvpRoomInfo PvPRoomInfo { get; set; }
    /// <summary>
    /// Called on every exit path. Create assigns it before Init, so it is already set when any of
    /// those paths run.
    /// </summary>
    public Action<GameConstants.WindowResult> BackFunc { get; set; }



    private UIFocusableComponent m_FocusCom = null;


    /// <summary>
    /// Clears the value labels so prefab text is not shown before InitTask fills them, and sets the
    /// fixed captions.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<TechBattleRoomBar>();

        m_LeftTitleLabel.text = string.Empty;
        m_RuleLabel.text = string.Empty;
        m_TargetScoreLabel.text = string.Empty;
        m_BestScoreLabel.text = string.Empty;
        m_DPLabel.text = string.Empty;
        m_RightTitleLabel.text = string.Empty;
        m_WaitTimeLabel.text = string.Empty;

        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_001_JAPANESE_PLACE);
        m_JoinButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_608_BATTLE_CAMPAIGN_BUTTON_JOIN);

        m_RuleNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_3759_BATTLE_CAMPAIGN_RULE) + StringTable.Get(STRING_CATEGORY.COMMON, 101);
        m_BestScoreNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2320_TECH_BATTLE_ROOM_DETAIL_BEST_SCORE);
        m_DPNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2930_PVP_ADVENTURE_POINT) + StringTable.Get(STRING_CATEGORY.COMMON, 101);
        m_KeyItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2896_KEY_ITEM);
        m_WaitTimeNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2066_CHANNEL_SELECT_TIME) + StringTable.Get(STRING_CATEGORY.COMMON, 103);

        m_WaitTime = 0.0f;

        // m_BarList is still empty here, so the first focus set holds only the Back and Join
        // buttons. UpdateLinks later registers the bars.
        SetFocus();
    }

    /// <summary>
    /// Needs m_DungeonInfo and m_RoomDetailInfo, so InitTask calls it last.
    /// </summary>
    private void SetText()
    {
        int targetScoerDB, targetScore;

        TechnicalBattleElement.Type missionType = (TechnicalBattleElement.Type)m_DungeonInfo.type;

        m_LeftTitleLabel.text = m_DungeonInfo.name;
        m_RuleLabel.text = TechBattleManager.GetRuleNameText(missionType);

        targetScore = TechBattleManager.GetTargetScore(m_DungeonInfo.id);
        // TotalDamage and TotalHeal missions get the campaign target caption. Every other type
        // uses the room target-score string for both the caption and the format.
        if (missionType == TechnicalBattleElement.Type.TotalDamage || missionType == TechnicalBattleElement.Type.TotalHeal)
        {
            m_TargetScoreNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_3760_BATTLE_CAMPAIGN_TARGET) + StringTable.Get(STRING_CATEGORY.COMMON, 103);
            m_TargetScoreLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TD_2320_TECH_BATTLE_ROOM_DETAIL_BEST_SCORE), TechBattleManager.GetTargetScoreText(missionType, targetScore));
        }
        else
        {
            m_TargetScoreNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2319_TECH_BATTLE_ROOM_DETAIL_TARGET_SCORE);
            m_TargetScoreLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TD_2319_TECH_BATTLE_ROOM_DETAIL_TARGET_SCORE), TechBattleManager.GetTargetScoreText(missionType, targetScore));
        }

        targetScoerDB = TechBattleManager.Inst.GetMyBestScore(m_DungeonInfo.id);
        m_BestScoreLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TD_2320_TECH_BATTLE_ROOM_DETAIL_BEST_SCORE), TechBattleManager.GetBestScoreText(missionType, targetScoerDB));
        // The campaign may be null here; the DP text then comes from cost_dp and campaignElement
        // as RoutineCampaignUtil formats them.
        m_DPLabel.text = RoutineCampaignUtil.GetDPValueWithArrow(m_DungeonInfo.cost_dp, campaignElement) + StringTable.Get(STRING_CATEGORY.COMMON, 101);

        m_KeyItemLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_2897_KEY_ITEM_NON);
        // A key item name is shown only when key_Item is nonzero and the consumption type is
        // Agreement. Otherwise the "none" text set just above stays.
        if (m_DungeonInfo.key_Item != 0 && m_DungeonInfo.consumeType == TechnicalBattleElement.ConsumeType.Agreement)
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DungeonInfo.key_Item);
            m_KeyItemLabel.text = item.jpName;
        }

        // Shows the current player count against the room's maximum, for example 3 and 4.
        m_RightTitleLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.TD_2324_RACE_MISSION_ROOM_DETAIL_NAME_COUNT),
                                                m_RoomDetailInfo.playerInfoS.Length, m_RoomDetailInfo.maximum_join);
    }





    /// <summary>
    /// Instantiates the prefab under the UI root. BackFunc and PvPRoomInfo must be set before Init,
    /// because InitTask reads PvPRoomInfo.room_uid.
    /// </summary>
    public static TechBattleRoomDetailMenu Create(Action<GameConstants.WindowResult> backFunc, PvpRoomInfo roomInfo)
    {
        GameObject tmp = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Wizard.STRING_UI.TECH_BATTLE_ROOM_DETAIL_MENU);

        TechBattleRoomDetailMenu tmpCom = tmp.GetComponent<TechBattleRoomDetailMenu>();

        tmpCom.BackFunc = backFunc;
        tmpCom.PvPRoomInfo = roomInfo;
        tmpCom.Init();

        return tmpCom;
    }

    private void Init() => StartCoroutine(InitTask());

    private IEnumerator InitTask()
    {
        CommonUtilBase.CreateConnectDialog();

        // Stays null unless the fetch callback runs. m_RoomDetailInfo is only overwritten when the
        // callback brings a value.
        PvpRoomDetailInfo? roomDetInfo = null;
        yield return CommonApi.PvpGetRoomDetailStart((info) =>
        {
            roomDetInfo = info;
            if (info.HasValue)
            {
                m_RoomDetailInfo = info.Value;
            }
        },
        PvPRoomInfo.room_uid);

        CommonUtilBase.DeleteConnectDialog();

        // On failure the panel is hidden and an OK window is shown. Its callback reports Back and
        // destroys the panel.
        if (roomDetInfo.HasValue == false)
        {
            OkWindowExec exec = OkWindowExec.Create((result) => { BackFunc.Invoke(GameConstants.WindowResult.Back); Destroy(gameObject); }, StringTable.GetStringTable(StringTable.TableData.TD_3594_NOT_EXIST_DUNGEON_INFO), StringTable.GetStringTable(StringTable.TableData.TD_3775_SORRY_FOR_SOME_ERROR));
            gameObject.SetActive(false);
            yield break;
        }

        // A mission number of 0 in the detail falls back to the one from the room list entry.
        if (m_RoomDetailInfo.mission_no == 0)
        {
            m_RoomDetailInfo.mission_no = PvPRoomInfo.mission_no;
        }

        m_DungeonInfo = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(m_RoomDetailInfo.mission_no);
        // The campaign is looked up only for a positive campaign_id.
        campaignElement = PvPRoomInfo.campaign_id > 0 ? GlobalResources.GLOBAL_RESOURCES.routineCampaignData.Find(PvPRoomInfo.campaign_id) : null;

        // Order matters: CreateBar fills m_BarList and links focus, the page control needs the
        // player count, UpdateBar writes the names, and SetText fills the labels.
        m_WaitTime = m_RoomDetailInfo.waitTime_sec;
        CreateBar();
        InitBarPageControl();
        UpdateBar();
        SetText();
    }

    /// <summary>
    /// Counts down by the fixed timestep. The int cast truncates, so 59.98 seconds is shown as 59.
    /// </summary>
    private void FixedUpdate()
    {
        if (m_WaitTime > 0.0f)
        {
            m_WaitTime -= Time.fixedDeltaTime;
            m_WaitTimeLabel.text = DungeonControllerSuperClass.GetCountTimeMinutesText((int)m_WaitTime, false);
        }
    }


    private void CreateBar()
    {
        // The per-bar callback does nothing; only the finished list is kept.
        m_BarPanel.CreateAndSetBar<TechBattleRoomBar>((bar, idx) =>
        {
            return;
        },
        (list) =>
        {
            m_BarList = list;
            return;
        }, MAX_BAR, "TechBattleRoomBar");

        // The page index is not passed on. UpdateBar always fills the bars from the start of
        // playerInfoS.
        m_barPageControl.UpdateFunc = (nowIdx) =>
        {
            UpdateBar();
        };


        // Must run after the bars exist, since the focus links point at them.
        UpdateLinks();
    }

    /// <summary>
    /// Bar i shows player i as "Lv{level} {name} {short job name}". Bars past the player count are
    /// deactivated, and nothing here activates them again.
    /// </summary>
    private void UpdateBar()
    {
        string jobName = default;

        for (int i = 0; i < m_BarList.Count; i++)
        {
            if (i < m_RoomDetailInfo.playerInfoS.Length)
            {
                jobName = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_RoomDetailInfo.playerInfoS[i].feature_no);
                m_BarList[i].SetTextAsRoomDetailBar($"Lv{m_RoomDetailInfo.playerInfoS[i].base_lv} {m_RoomDetailInfo.playerInfoS[i].name} {jobName}");
            }
            else
            {
                m_BarList[i].gameObject.SetActive(false);
            }
        }
    }

    private void InitBarPageControl()
    {
        // Integer division: 4 players gives 1 page, 10 gives 2, and 0 gives 1.
        m_barPageControl.MaxPage = (m_RoomDetailInfo.playerInfoS.Length / MAX_BAR) + 1;
        m_barPageControl.NowPage = 1;
    }


    /// <summary>
    /// Dispatches on the clicked object's name. Names other than "Back" and "Join" are ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string buttonName = component.name;

        if (buttonName == "Back")
        {
            ClickBackButton();
        }
        else if (buttonName == "Join")
        {
            ClickJoinButton();
        }
    }

    #region コード分割



    private void ClickJoinButton()
    {
        StartCoroutine(JoinTask());
    }


    private IEnumerator JoinTask()
    {
        bool isPossibleTry = false;
        // Stops quietly when the key-item check reports false.
        yield return TechBattleManager.Inst.CheckHaveKeyItem((res) => isPossibleTry = res, m_DungeonInfo, true);

        if (isPossibleTry == false)
        {
            yield break;
        }

        // Stays 0 if the status callback does not assign it, so any positive cost then goes to
        // LowDP.
        int nowDP = 0;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.GetCharaStatusStart((obj) => nowDP = obj.inAdventurePoint);
        CommonUtilBase.DeleteConnectDialog();

        // A cost of 15 with magnification 0.5 gives FloorToInt(7.5) = 7.
        var campaignDPValue =
            campaignElement == null
            ? m_DungeonInfo.cost_dp
            : Mathf.FloorToInt(m_DungeonInfo.cost_dp * campaignElement.dpMagnification);
        if (nowDP < campaignDPValue)
        {
            LowDP();
            yield break;
        }

        // Re-fetches the room to confirm it still exists and is still waiting; a wait time of 0 or
        // less means the join window has closed.
        PvpRoomDetailInfo? detInfo = null;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.PvpGetRoomDetailStart((roomDetail) => detInfo = roomDetail, PvPRoomInfo.room_uid);
        CommonUtilBase.DeleteConnectDialog();

        if (detInfo.HasValue == false)
        {
            // Runs on the manager because RoomJoinFail deactivates this panel, and a coroutine on
            // an inactive GameObject stops.
            TechBattleManager.Inst.StartCoroutine(RoomJoinFail());
            yield break;
        }

        if (detInfo.Value.waitTime_sec <= 0)
        {
            TechBattleManager.Inst.StartCoroutine(RoomJoinFail());
            yield break;
        }

        // Yes starts RoomJoin on the manager; No shows the panel again. The panel is hidden while
        // the dialog is open.
        YesNoExec exec = YesNoExec.Create((res) =>
        {
            if (res)
            {
                TechBattleManager.Inst.StartCoroutine(RoomJoin());
                return;
            }

            gameObject.SetActive(true);
        },
        StringTable.GetStringTable(StringTable.TableData.TD_3787_JOIN_PVP_ROOM_QUESTION),
        StringTable.GetStringTable(StringTable.TableData.TD_3777_ACTION_AFTER_DECLINED));

        gameObject.SetActive(false);
    }

    private IEnumerator RoomJoin()
    {
        // Starts as Success, so if the callback never assigns it the join carries on as
        // successful.
        ServerApiResult result = ServerApiResult.Success;

        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.PvpReserveStart((obj) => result = obj, m_RoomDetailInfo.room_uid);
        CommonUtilBase.DeleteConnectDialog();

        // AlreadyEntered skips PvpEnterMap but still finishes as an entry. Any other result except
        // Success fails.
        if (result != ServerApiResult.AlreadyEntered)
        {
            if (result != ServerApiResult.Success)
            {
                TechBattleManager.Inst.StartCoroutine(RoomJoinFail());
                yield break;
            }

            CommonApi.PvpEnterMap(m_RoomDetailInfo.room_uid);
        }

        // Records the current channel field as the last one entered before reporting Enter.
        NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;

        BackFunc(GameConstants.WindowResult.Enter);

        Destroy(gameObject);
    }

    /// <summary>
    /// Reports Shortage and only hides the panel; unlike the other exits, the object is not
    /// destroyed.
    /// </summary>
    private void LowDP()
    {
        BackFunc(GameConstants.WindowResult.Shortage);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the panel, waits for the OK window on the manager, then reports Back and destroys the
    /// panel.
    /// </summary>
    private IEnumerator RoomJoinFail()
    {
        gameObject.SetActive(false);

        yield return TechBattleManager.Inst.StartCoroutine(GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.TD_2331_ALREADY_STARTED_BATTLE_CAMPAIGN_BY_OTHER_PERSON), StringTable.GetStringTable(StringTable.TableData.TD_2083_PVP_RESIGN_FAILURE)));

        BackFunc.Invoke(GameConstants.WindowResult.Back);
        Destroy(gameObject);
    }

    private void ClickBackButton()
    {
        BackFunc(GameConstants.WindowResult.Back);
        Destroy(gameObject);
    }

    /// <summary>
    /// Ignored while a connecting dialog exists, so the panel cannot close during a server request.
    /// </summary>
    public override void OnBackKey()
    {
        if (ConnectingDialogBase.IsExist == true)
        {
            return;
        }

        ClickBackButton();
    }

    private void SetFocus()
    {
        // The buttons are the parents of their labels. Back's parent is also set as the cancel
        // target.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Not, gameObject);
        m_FocusCom.disableDefaultMove = true;
        m_FocusCom.SetCancelButtonChange(m_BackButtonLabel.transform.parent.gameObject);
    }

    /// <summary>
    /// Rebuilds focus as a vertical loop: Join, bar0 through the last bar, then Join again. Cancel
    /// from any bar or from Join goes to Back.
    /// </summary>
    private void UpdateLinks()
    {
        m_FocusCom.SetParts(GetFocusObjList(), false);

        m_FocusCom.ResetItemLinkElem();

        GameObject cancelLinkObj = m_BackButtonLabel.transform.parent.gameObject;
        List<UIFocusableItemLinkElem> itemLinkElemList = new List<UIFocusableItemLinkElem>();
        for (int i = 0; i < m_BarList.Count; i++)
        {
            // With 3 bars: bar0 goes up to Join and down to bar1, and bar2 goes down to Join.
            GameObject upLinkObj;
            if (i == 0)
            {
                upLinkObj = m_JoinButtonLabel.transform.parent.gameObject;
            }
            else
            {
                upLinkObj = m_BarList[i - 1].gameObject;
            }

            GameObject downLinkObj;
            if (i < m_BarList.Count - 1)
            {
                downLinkObj = m_BarList[i + 1].gameObject;
            }
            else
            {
                downLinkObj= m_JoinButtonLabel.transform.parent.gameObject;;
            }

            itemLinkElemList.Add(new UIFocusableItemLinkElem(
                                            m_BarList[i].gameObject,
                                            upLinkObj,
                                            downLinkObj,
                                            null,
                                            cancelLinkObj));
        }
        // Back goes up to the first bar; its fourth slot, filled only here, points at Join.
        itemLinkElemList.Add(new UIFocusableItemLinkElem(
                                        m_BackButtonLabel.transform.parent.gameObject,
                                        m_BarList[0].gameObject,
                                        null,
                                        m_JoinButtonLabel.transform.parent.gameObject,
                                        null));
        // Join goes up to the last bar and down to the first bar, closing the loop.
        itemLinkElemList.Add(new UIFocusableItemLinkElem(
                                        m_JoinButtonLabel.transform.parent.gameObject,
                                        m_BarList[m_BarList.Count - 1].gameObject,
                                        m_BarList[0].gameObject,
                                        null,
                                        cancelLinkObj));

        for (int i = 0; i < itemLinkElemList.Count; i++)
        {
            m_FocusCom.AddItemLinkElem(itemLinkElemList[i]);
        }
    }

    /// <summary>
    /// Order is Back, then each bar, then Join. SetFocus and UpdateLinks both use this list.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> retList = new List<GameObject>();

        retList.Add(m_BackButtonLabel.transform.parent.gameObject);

        foreach (TechBattleRoomBar bar in m_BarList)
        {
            retList.Add(bar.gameObject);
        }

        retList.Add(m_JoinButtonLabel.transform.parent.gameObject);

        return retList;
    }
    #endregion

}
