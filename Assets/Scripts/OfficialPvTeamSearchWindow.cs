/*
 * Shows the team list for an official PvP tournament, fetched from the server either as recruiting
 * teams or as friends' teams, and lets the player pick one to join. Create instantiates the prefab
 * and stores the callback, tournament number and rules. Awake sets the labels and focus, and Start
 * loads the recruiting list. Each mode switch or refresh destroys the current bars, resets the
 * scroll panel, fetches data, rebuilds the bars and then the focus list. Choosing a team hides
 * this window behind a join window; the caller's callback gets OK or cancel before this window
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OfficialPvTeamSearchWindow : UiPanelControl
{
    [SerializeField]
    UILabel LeftTitleLabel;

    [SerializeField]
    UILabel RightTitleLabel;

    [SerializeField]
    UILabel RecruitListButtonLabel;

    [SerializeField]
    UILabel FriendReqruitButtonLabel;

    [SerializeField]
    UILabel UpdateButtonLabel;

    [SerializeField]
    UILabel CloseButtonLabel;

    [SerializeField]
    UISlicedSprite RecruitListButtonBack;

    [SerializeField]
    UISlicedSprite FriendReqruitButtonBack;

    [SerializeField]
    UIGrid Grid;

    [SerializeField]
    UIDraggablePanel ParentDraggablePanel;

    List<OfficialPvRecruitingBar> barList;

    enum Mode
    {
        RecruitTeam,
        FriendTeam,
    }

    /// <summary>
    /// Must match the name of SelectExec below, because each bar receives the method only as this
    /// string.
    /// </summary>
    readonly string SELECT_METHOD_NAME = "SelectExec";

    /// <summary>
    /// This position and the clip range below are reapplied before every rebuild, so a list rebuilt
    /// after scrolling starts from the same view.
    /// </summary>
    readonly Vector3 DEFAULT_PANEL_POS = new Vector3(445f, -70f, -1f);

    readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 480f, 420f);

    readonly Color32 BUTTON_SELECT_COLOR = new Color32(153, 255, 51, 255);

    GameObject barPrefab;
    /// <summary>
    /// Set by Init, which Create calls right after instantiating and before Start runs, so the
    /// first fetch already has the tournament number and rules.
    /// </summary>
    int PvInSessionNo;
    OfficialPvRulesElement PvInSessionRuleEle;

    UIFocusableComponent m_FocusCom;

    System.Action<GameConstants.WindowResult> result;
    Mode selectMode;

    public static OfficialPvTeamSearchWindow Create(System.Action<GameConstants.WindowResult> res, int tournament_no, OfficialPvRulesElement rule)
    {
        OfficialPvTeamSearchWindow comp = CommonApiBase.CreateUi("Prefabs/Ui/OfficialPv/OfficialPvTeamSearchWindow", "OfficialPvTeamSearchWindow").GetComponent<OfficialPvTeamSearchWindow>();
        comp.Init(res, tournament_no, rule);
        return comp;
    }

    void Init(System.Action<GameConstants.WindowResult> res, int tournament_no, OfficialPvRulesElement rule)
    {
        result = res;
        PvInSessionNo = tournament_no;
        PvInSessionRuleEle = rule;
    }

    protected override void Awake()
    {
        base.Awake();
        barList = new List<OfficialPvRecruitingBar>();
        barPrefab = (GameObject)Resources.Load("Prefabs/Ui/OfficialPv/OfficialPvRecruitingBar");
        LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_TEAM_RECRUITING_TITLE_LABEL);
        RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_MY_RECRUITING_TITLE_LABEL);
        RecruitListButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_RECRUITING_LIST_BUTTON);
        FriendReqruitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_FRIENDREQRUITING_BUTTON);
        UpdateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_REFRESH);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_CLOSE);

        SetFocus();
    }

    IEnumerator Start()
    {
        yield return SetMode(Mode.RecruitTeam);
    }

    /// <summary>
    /// Sets the selection first, so the update button can later repeat the same fetch by passing
    /// selectMode back in.
    /// </summary>
    IEnumerator SetMode(Mode mode)
    {
        CommonUtilBase.CreateConnectDialog();
        selectMode = mode;
        // The highlighted button tab and the right-hand title follow the mode, and only then is
        // the matching list fetched.
        switch (selectMode)
        {
            case Mode.RecruitTeam:
                RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_MY_RECRUITING_TITLE_LABEL);
                RecruitListButtonBack.color = BUTTON_SELECT_COLOR;
                FriendReqruitButtonBack.color = Color.white;
                yield return UpdateRecruitTeamInfos();
                break;
            case Mode.FriendTeam:
                RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OFFICIALPV_MY_ADD_TITLE_LABEL);
                RecruitListButtonBack.color = Color.white;
                FriendReqruitButtonBack.color = BUTTON_SELECT_COLOR;
                yield return UpdateFriendTeamInfos();
                break;
        }
        CommonUtilBase.DeleteConnectDialog();
    }

    IEnumerator UpdateRecruitTeamInfos()
    {
        CommonUtilBase.CreateConnectDialog();
        // Old bars are removed and the panel reset before the request, so the previous list is not
        // shown while waiting.
        DeleteBar();
        PanelPosInit();
        // Starts as an empty array, so if the callback never assigns a result, BarCreateExec
        // creates no bars and the list stays empty.
        OfficialPvpTeamdata[] RecruitDatas = new OfficialPvpTeamdata[] { };
        yield return CommonApi.OPvPGetCallForJob(dst => RecruitDatas = dst, PvInSessionNo);
        BarCreateExec(RecruitDatas);
        CommonUtilBase.DeleteConnectDialog();
    }

    IEnumerator UpdateFriendTeamInfos()
    {
        CommonUtilBase.CreateConnectDialog();
        DeleteBar();
        PanelPosInit();
        OfficialPvpTeamdata[] RecruitDatas = new OfficialPvpTeamdata[] { };
        yield return CommonApi.OPvPFriendTeaminfo(dst => RecruitDatas = dst, PvInSessionNo);
        BarCreateExec(RecruitDatas);
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Builds one bar per entry under the grid and makes each draggable with the scroll panel. Only
    /// successfully created bars go into barList, which DeleteBar and the focus list rely on.
    /// </summary>
    void BarCreateExec(OfficialPvpTeamdata[] datas)
    {
        GameObject BarObj;
        OfficialPvRecruitingBar Bar;
        for(int i = 0; i < datas.Length; i++)
        {
            BarObj = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
            if (BarObj != null)
            {
                UIDragPanelContents dragCon = BarObj.AddComponent<UIDragPanelContents>();
                dragCon.draggablePanel = ParentDraggablePanel;
                Bar = BarObj.GetComponent<OfficialPvRecruitingBar>();
                Bar.SetInfo(gameObject, SELECT_METHOD_NAME, datas[i], PvInSessionRuleEle.team_max_num, 420f);
                barList.Add(Bar);
            }
        }
        // Laid out once after all bars are added. The focus list is then rebuilt so the new bars
        // can be reached by key navigation.
        Grid.Reposition();
        ResetFocud();
    }

    void DeleteBar()
    {
        if(barList != null)
        {
            for (int i = 0; i < barList.Count; i++)
            {
                // Removes the objects at once rather than at the end of the frame, so they are no
                // longer children of the grid when it repositions the new bars.
                GameObject.DestroyImmediate(barList[i].gameObject);
            }
            barList.Clear();
        }
    }

    void PanelPosInit()
    {
        ParentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        if(ParentDraggablePanel.panel != null)
        {
            ParentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
        }
    }

    /// <summary>
    /// Hides this window while the join window is open. Any result other than OK shows it again. OK
    /// passes OK on to this window's caller and destroys this window.
    /// </summary>
    void SelectExec(OfficialPvpTeamdata data)
    {
        gameObject.SetActive(false);
        OfficialPvJoinFormalitiesWindow.Create(res =>
        {
            if(res != GameConstants.WindowResult.RESULTOK)
            {
                gameObject.SetActive(true);
                return;
            }
            result(GameConstants.WindowResult.RESULTOK);
            Destroy(gameObject);

        },
        data,
        PvInSessionNo,
        (int)PvInSessionRuleEle.team_max_num);
    }

    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine because the mode buttons wait on server requests.
        StartCoroutine(OnClickTask(component));
    }

    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        string name = component.name;
        if (name == "RecruitingListButton")
        {
            yield return SetMode(Mode.RecruitTeam);
        }
        else if (name == "FriendRecruitingButton")
        {
            yield return SetMode(Mode.FriendTeam);
        }
        else if (name == "OfficialPvUpdateButton")
        {
            // The update button re-fetches the list for whichever mode is currently selected.
            yield return SetMode(selectMode);
        }
        else if (name == "CloseButton")
        {
            result(GameConstants.WindowResult.RESULTCANCEL);
            Destroy(gameObject);
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists, so it does not close this window
        // underneath that overlay.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }
        result(GameConstants.WindowResult.RESULTCANCEL);
        Destroy(gameObject);
    }

    void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Neighboring, gameObject);
    }

    void ResetFocud()
    {
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    /// <summary>
    /// The focus order is the recruit, friend and update buttons, then every bar in list order,
    /// then close. When called from Awake, barList is still empty, so only the four buttons are
    /// included.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();
        focusObjs.Add(RecruitListButtonLabel.transform.parent.gameObject);
        focusObjs.Add(FriendReqruitButtonLabel.transform.parent.gameObject);
        focusObjs.Add(UpdateButtonLabel.transform.parent.gameObject);
        foreach (var bar in barList)
        {
            focusObjs.Add(bar.gameObject);
        }
        focusObjs.Add(CloseButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
