/*
 * Shows the ranking detail for one defense element: ten pooled team bars per page, a fixed
 * top-team bar and own-team bar, and a pooled list of member bars for a chosen team. Awake builds
 * the page bars and wires every bar's click into the window's public events. The owner decides
 * what a click does and calls back into SetSelectTeamBar or SetMemberInfos. SetElement fills
 * everything from a ranking packet, and SetRankings and the page control then drive
 * UpdateRankingPage. After each content change, SetFocus rebuilds the left-right focus order from
 * the current bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DefenseRankingDetailWindow : UiPanelControl
{
    /// <summary>
    /// Team bars shown per page; it is also the index in teamBars where the two fixed bars start.
    /// </summary>
    private const int MaxBarCount = 10;

    [SerializeField]
    private UILabel _leftTitleLabel;
    [SerializeField]
    private UILabel _rightTitleLabel;
    [SerializeField]
    private UILabel _closeButtonLabel;
    [SerializeField]
    private UILabel _rewardButtonLabel;
    [SerializeField]
    private GameObject _rewardButton;
    [SerializeField]
    private GameObject _closeButton;
    [SerializeField]
    private UIGrid _rankerBarRoot;
    [SerializeField]
    private BarPageControl _pageInput;
    [SerializeField]
    private UIDraggablePanel _rankerDragPanel;
    [SerializeField]
    private UIGrid _memberBarRoot;
    [SerializeField]
    private UIDraggablePanel _memberDragPanel;

    [SerializeField]
    private DefenseRankingTeamBar _topTeamBar;
    [SerializeField]
    private DefenseRankingTeamBar _myTeamBar;

    private UILabel leftTitleLabel
    {
        get
        {
            return this._leftTitleLabel;
        }
    }

    private UILabel rightTitleLabel
    {
        get
        {
            return this._rightTitleLabel;
        }
    }

    private UILabel closeButtonLabel
    {
        get 
        {
            return this._closeButtonLabel;
        }
    }

    private UILabel rewardButtonLabel
    {
        get
        {
            return this._rewardButtonLabel;
        }
    }

    private GameObject rewardButton
    {
        get
        {
            return this._rewardButton;
        }
    }

    private GameObject closeButton
    {
        get
        {
            return this._closeButton;
        }
    }

    /// <summary>
    /// Parameterless event raised for the close and reward buttons and for the back key.
    /// </summary>
    public class ClickEvent : UnityEvent
    {

    }

    /// <summary>
    /// Carries the DefenseRanking of the clicked team bar, whether it is a page bar or the top or
    /// own bar.
    /// </summary>
    public class TeamBarClickEvent : UnityEvent<DefenseRanking>
    {

    }

    /// <summary>
    /// Carries the CharaInfo of the clicked member bar.
    /// </summary>
    public class MemberBarClickEvent : UnityEvent<DefenseRanking.CharaInfo>
    {

    }

    private ClickEvent _onClickClose = new ClickEvent();

    public ClickEvent onClickClose
    {
        get
        {
            return this._onClickClose;
        }
    }

    private ClickEvent _onClickReward = new ClickEvent();

    public ClickEvent onClickReward
    {
        get
        {
            return this._onClickReward;
        }
    }

    private TeamBarClickEvent _onClickTeamBar = new TeamBarClickEvent();

    public TeamBarClickEvent onClickTeamBar
    {
        get
        {
            return this._onClickTeamBar;
        }
    }

    private MemberBarClickEvent _onClickMemberBar = new MemberBarClickEvent();

    public MemberBarClickEvent onClickMemberBar
    {
        get
        {
            return this._onClickMemberBar;
        }
    }

    private UIGrid rankerBarRoot
    {
        get
        {
            return this._rankerBarRoot;
        }
    }

    private BarPageControl pageInput
    {
        get
        {
            return this._pageInput;
        }
    }

    private UIDraggablePanel rankerDragPanel
    {
        get
        {
            return this._rankerDragPanel;
        }
    }

    private UIGrid memberBarRoot
    {
        get
        {
            return this._memberBarRoot;
        }
    }

    private UIDraggablePanel memberDragPanel
    {
        get
        {
            return this._memberDragPanel;
        }
    }

    private DefenseRankingTeamBar topTeamBar
    {
        get
        {
            return this._topTeamBar;
        }
    }

    private DefenseRankingTeamBar myTeamBar
    {
        get
        {
            return this._myTeamBar;
        }
    }

    /// <summary>
    /// Holds the ten pooled page bars at indexes 0-9, then topTeamBar at 10 and myTeamBar at 11, so
    /// selection colouring reaches all twelve.
    /// </summary>
    private DefenseRankingTeamBar[] teamBars { get; set; }
    /// <summary>
    /// This pool only grows; bars that are not needed are hidden, not destroyed.
    /// </summary>
    private List<DefenseRankingMemberBar> memberBarList { get; set; }

    /// <summary>
    /// Full ranking list from the last SetRankings call, which UpdateRankingPage slices into pages.
    /// </summary>
    private DefenseRanking[] allRankingTeams { get; set; }
    /// <summary>
    /// Last team passed to SetSelectTeamBar; it is kept across page changes and reapplied to each
    /// new page.
    /// </summary>
    private DefenseRanking selectData { get; set; }

    protected override void Awake()
    {
        base.Awake();

        rightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5673);
        closeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);
        rewardButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5660);

        // Must exist before any SetFocus call, because GetFocusObjList reads it.
        memberBarList = new List<DefenseRankingMemberBar>();
        CreateTeamBar();

        // CreateTeamBar only wires the page bars, so the two fixed bars are wired here.
        topTeamBar.onClick.AddListener(onClickTeamBar.Invoke);
        myTeamBar.onClick.AddListener(onClickTeamBar.Invoke);

        // The page control calls UpdateRankingPage through this delegate with the chosen page
        // index.
        pageInput.UpdateFunc = UpdateRankingPage;
    }

    /// <summary>
    /// Only the close and reward buttons raise events; clicks on other children are ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (component == closeButton)
        {
            onClickClose.Invoke();
        }
        else if (component == rewardButton)
        {
            onClickReward.Invoke();
        }
    }

    public override void OnBackKey()
    {
        onClickClose.Invoke();
    }

    /// <summary>
    /// Entry 0 of dataS goes to the fixed top bar, or an empty DefenseRanking when the list is
    /// empty. UpdateRankingPage then hides that entry on page 1 so it is not shown twice.
    /// </summary>
    public void SetElement(DefenseElement element, DefenseRankingResponsePacket packet)
    {
        leftTitleLabel.text = element.name;
        // Top
        topTeamBar.element = packet.dataS.Length > 0 ? packet.dataS[0] : new DefenseRanking();
        // My
        myTeamBar.element = packet.myRankData;
        // A positive own rank score wins; otherwise bestScore is shown. For example, score 0 with
        // bestScore 1200 shows 1200.
        myTeamBar.SetBestLabel(packet.myRankData.score > 0 ? packet.myRankData.score : packet.bestScore);

        // An empty array hides all pooled member bars until a team is chosen.
        SetMemberInfos(new DefenseRanking.CharaInfo[0]);
        SetRankings(packet.dataS);
        SetAllDeselectTeamBar();
        SetFocus();
    }

    public void SetAllDeselectTeamBar()
    {
        for (int i = 0; i < teamBars.Length; ++i)
        {
            teamBars[i].ChangeColor(false);
        }
    }

    /// <summary>
    /// Stores the selection and colours every bar whose element has the same dataNo, which can
    /// include the top or own bar as well as a page bar.
    /// </summary>
    public void SetSelectTeamBar(DefenseRanking element)
    {
        selectData = element;
        for (int i = 0; i < teamBars.Length; ++i)
        {
            teamBars[i].ChangeColor(element.dataNo == teamBars[i].element.dataNo);
        }
    }

    /// <summary>
    /// Grows the member bar pool to match members and never shrinks it. For example, with 3 pooled
    /// bars, 5 members create 2 new bars. A later call with 2 members hides bars 2 to 4 and resets
    /// their elements.
    /// </summary>
    public void SetMemberInfos(DefenseRanking.CharaInfo[] members)
    {
        int diff = members.Length - memberBarList.Count;

        if (diff > 0)
        {
            GameObject asset = (GameObject)Resources.Load(
                "DefenseRanking/MemberInfomation"
            );
            for(int i = 0; i < diff; ++i)
            {
                DefenseRankingMemberBar memberBar = CommonApiBase.CreatePreUI(asset, memberBarRoot.transform).GetComponent<DefenseRankingMemberBar>();
                // Each new bar forwards its clicks to this window's onClickMemberBar.
                memberBar.onClick.AddListener(onClickMemberBar.Invoke);
                memberBarList.Add(memberBar);
            }
        }

        for(int i = 0; i < memberBarList.Count; ++i)
        {
            bool isActive = members.Length > i;
            memberBarList[i].gameObject.SetActive(isActive);
            if (isActive)
            {
                memberBarList[i].element = members[i];
            }
            else
            {
                memberBarList[i].element = new DefenseRanking.CharaInfo();
            }
        }
        // Asks the grid to lay out again and scrolls the panel back to its start, so hidden bars
        // leave no gaps.
        memberBarRoot.repositionNow = true;
        memberDragPanel.SetDragAmount(0, 0, false);

        SetFocus();
    }

    /// <summary>
    /// Always restarts at page 1; a null array counts as zero teams for the page count.
    /// </summary>
    public void SetRankings(DefenseRanking[] teams)
	{
		allRankingTeams = teams;
		pageInput.NowPage = 1;
		pageInput.CalcMaxPage(allRankingTeams == null ? 0 : allRankingTeams.Length, MaxBarCount);
		UpdateRankingPage(pageInput.NowPage);
	}

    /// <summary>
    /// Runs once from Awake. It instantiates MaxBarCount page bars, hidden until a page fills them,
    /// then appends the two fixed bars.
    /// </summary>
    private void CreateTeamBar()
    {
        GameObject asset = (GameObject)Resources.Load(
            "DefenseRanking/TopPlayerInformation"
        );

        // 12 = MaxBarCount page bars plus topTeamBar and myTeamBar.
        teamBars = new DefenseRankingTeamBar[12];
        for (var i = 0; i < MaxBarCount; ++i)
        {
            teamBars[i] = CommonApiBase.CreatePreUI(asset, rankerBarRoot.transform).GetComponent<DefenseRankingTeamBar>();
            teamBars[i].gameObject.SetActive(false);
            teamBars[i].onClick.AddListener(onClickTeamBar.Invoke);
        }
        teamBars[MaxBarCount] = topTeamBar;
        teamBars[MaxBarCount + 1] = myTeamBar;
    }

    /// <summary>
    /// Shows the 1-based page pageIdx. For example, with 25 teams on page 3, start is 20: bars 0-4
    /// get teams 20-24, and bars 5-9 are blanked and hidden. Only the ten page bars are touched
    /// here, never the two fixed bars.
    /// </summary>
    private void UpdateRankingPage(int pageIdx)
    {
        // With no data, every page bar is cleared and hidden, and the stored selection is not
        // reapplied.
        if(allRankingTeams == null || allRankingTeams.Length == 0)
        {

            for (var i = 0; i < MaxBarCount; ++i)
            {
                teamBars[i].element = new DefenseRanking();
                teamBars[i].ChangeColor(false);
                teamBars[i].gameObject.SetActive(false);
            }
            return;
        }
        int start = (pageIdx - 1) * MaxBarCount;
        for (var j = 0; j < MaxBarCount; ++j)
        {
            int i = start + j;
            if (i < allRankingTeams.Length)
            {
                teamBars[j].element = allRankingTeams[i];
                teamBars[j].gameObject.SetActive(true);
            }
            else
            {
                teamBars[j].element = new DefenseRanking();
                teamBars[j].gameObject.SetActive(false);
            }
            // Every page bar is uncoloured first; the stored selection is coloured again below.
            teamBars[j].ChangeColor(false);
        }

        // On page 1 the first entry is the team SetElement already put in topTeamBar, so its page
        // bar is hidden.
        if (pageIdx == 1)
        {
            teamBars[0].gameObject.SetActive(false);
        }

        rankerBarRoot.repositionNow = true;
        rankerDragPanel.SetDragAmount(0, 0, false);

        // Reapplies the remembered selection to the new page. selectData is null until a team is
        // selected, and the selection is then left unset.
        if (selectData != null)
        {
            SetSelectTeamBar(selectData);
        }
    }
    private UIFocusableComponent currentFocusCom { get; set; }

    /// <summary>
    /// Reuses one focus component; later calls replace its parts with the current list, which
    /// changes as member bars are added.
    /// </summary>
    private void SetFocus()
    {
        if (currentFocusCom)
        {
            currentFocusCom.SetParts(GetFocusObjList(), false);
        }
        else
        {
            currentFocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LeftRight, this.gameObject);
        }
    }

    /// <summary>
    /// Focus order is the top bar, all twelve teamBars, the close button, the page controls, the
    /// reward button, then the member bars. Inactive bars are included.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();
        focusObjs.Add(topTeamBar.gameObject);
        focusObjs.AddRange(Array.ConvertAll(teamBars, bar => bar.gameObject));
        focusObjs.Add(closeButton);
        focusObjs.AddRange(pageInput.GetFocusObjList());
        focusObjs.Add(rewardButton);
        focusObjs.AddRange(memberBarList.ConvertAll(bar => bar.gameObject));
        return focusObjs;
    }
}
