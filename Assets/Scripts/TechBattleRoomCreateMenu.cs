/*
 * Drives a technical battle menu that lists dungeons either for creating a room or for viewing
 * rankings, filtered by a chosen course and rule. One of the static Create overloads sets the mode
 * and callback, Awake fills the fixed labels and the focus component, and Start, in ranking mode,
 * first refreshes the current or past best-score info before calling Init. Init runs InitTask,
 * which fetches the dungeon list and, if it is empty, walks through other rules, courses and
 * ranking modes until something is found. Then it builds one page of bars and refreshes the
 * labels. The course, rule and span buttons change the shared m_NowCourse, m_NowRule and
 * m_RankingMode fields and rerun Init, while m_isDuringInit blocks clicks until a fetch finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRoomCreateMenu : UiPanelControl
{
    /// <summary>
    /// Number of bars shown per page; it is used both for the page count and for the slice of
    /// m_DispList that CreateBar shows.
    /// </summary>
    private const int PAGE_MAX_BAR = 10;
    public enum MenuMode
    {
        Create = 0,
        Ranking = 1,
    }
    public enum RankingMode
    {
        Past = 0,
        Now,
    }
    /// <summary>
    /// Setting the mode refreshes the labels at once through SetText, so the title and description
    /// match the mode before any data is loaded.
    /// </summary>
    public MenuMode Mode
    { 
        get
        {
            return m_MenuMode;
        }
        set
        {
            m_MenuMode = value;
            SetText();
        }
    }
    /// <summary>
    /// Unlike Mode, setting this does not refresh the labels; the span button text is updated only
    /// when SetText next runs, for example at the end of InitTask.
    /// </summary>
    public RankingMode DispRankMode
    { 
        get
        {
            return m_RankingMode;
        }
        set
        {
            m_RankingMode = value;
        }
    }
    /// <summary>
    /// Called with UI_Back when the menu closes, and with Reload when a room settings window opened
    /// from this menu reports Reload or UI_Forward.
    /// </summary>
    public System.Action<GameConstants.WindowResult> BackFunc { get; set; }

//---------------------------------------------
//SerializeField
    [SerializeField] private ScrollBarPanel_lambda m_BarPanel;
    [SerializeField] private BarPageControl m_PageCtrl;
    [SerializeField] private UILabel m_LeftTitleLabel;
    [SerializeField] private UILabel m_RightTitleLabel;
    [SerializeField] private UILabel m_CourseLabel;
    [SerializeField] private UILabel m_RuleLabel;
    [SerializeField] private UILabel m_SpanLabel;
    [SerializeField] private UILabel m_RuleDescLabel;
    [SerializeField] private UILabel m_CourseButtonLabel;
    [SerializeField] private UILabel m_TypeButtonLabel;
    [SerializeField] private UILabel m_BackButtonLabel;
    [SerializeField] private UILabel m_RoomNameLabel;
    [SerializeField] private UILabel m_BestRecordLabel;
    [SerializeField] private GameObject m_RankResetDescButton;
    [SerializeField] private UILabel m_RankResetDescButtonLabel;
    [SerializeField] private GameObject m_SpanButton;
    [SerializeField] private UILabel m_SpanButtonLabel;

//---------------------------------------------
//フィールド
    private TechnicalBattleElement.Course    m_NowCourse;
    /// <summary>
    /// Course used by the previous completed InitTask. Awake sets it to None, so the first load
    /// always counts as a course change and may advance the course while searching for data.
    /// </summary>
    private TechnicalBattleElement.Course    m_BeforeCourse;
    private TechnicalBattleElement.Type      m_NowRule;
    private MenuMode                m_MenuMode;
    /// <summary>
    /// Dungeons for the current course, rule and ranking mode; bar Idx values index into this list,
    /// so it must not be replaced while bars from an older list are clickable.
    /// </summary>
    private List<TechnicalBattleElement>    m_DispList;
    private List<TechBattleRoomCreateBar>   m_BarList;
    private RankingMode             m_RankingMode;
    /// <summary>
    /// True while InitTask is fetching; bar clicks and child button clicks are ignored during this
    /// time so the fields it is changing are not altered mid-search.
    /// </summary>
    private bool                    m_isDuringInit;
    private UIFocusableComponent    m_FocusCom;

//---------------------------------------------
//関数

    public static TechBattleRoomCreateMenu Create(System.Action<GameConstants.WindowResult> backFunc, MenuMode mode)
    {
        // Instantiates the menu under the UI root and sets Mode first, which also runs SetText;
        // Start later reads the mode to decide whether best-score info must be fetched.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<System.String>(2812655945u), true).GetComponent<TechBattleRoomCreateMenu>();

        window.Mode = mode;
        window.BackFunc = backFunc;
        window.transform.SetLocalPosZ(0.0f);

        return window;
    }

    /// <summary>
    /// Same as the other overload but also sets the ranking period, which Start uses to choose
    /// between current and past best-score refreshes.
    /// </summary>
    public static TechBattleRoomCreateMenu Create(System.Action<GameConstants.WindowResult> backFunc, MenuMode mode, RankingMode rankMode)
    {
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwo<System.String>(3660789453u), true).GetComponent<TechBattleRoomCreateMenu>();

        window.Mode = mode;
        window.DispRankMode = rankMode;
        window.BackFunc = backFunc;
        window.transform.SetLocalPosZ(0.0f);

        return window;
    }

    /// <summary>
    /// Builds the lists that CreateBar and UpdateLinks use, sets the default filter of Easy course
    /// and Time rule, and sets ranking mode to Now.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_DispList = new List<TechnicalBattleElement>();

        m_BarPanel.BarClickFunc = ClickBar;
        // Any page change rebuilds the bars from the already fetched m_DispList without fetching
        // again.
        m_PageCtrl.UpdateFunc = (int idx) => { CreateBar(); };

        m_NowCourse = TechnicalBattleElement.Course.Easy;
        m_BeforeCourse = TechnicalBattleElement.Course.None;
        m_NowRule = TechnicalBattleElement.Type.Time;

        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Time);
        m_CourseLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Course);
        m_RuleLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Rule) + Module.gwm<System.String>(4097245284u);

        m_BarList = new List<TechBattleRoomCreateBar>();

        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Cmn_Back);
        m_RoomNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_RoomName);

        m_SpanLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Span);

        m_RankResetDescButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_DescRankReset);

        m_RankingMode = RankingMode.Now;

        // Kept hidden here; SetText shows it again only in ranking mode.
        m_RankResetDescButton.SetActive(false);

        // フォーカスセット
        SetFocus();
    }

    /// <summary>
    /// Refreshes the mode-dependent texts from the current course, rule and ranking mode; it must
    /// run after these fields change so the buttons show the filter that produced the list.
    /// </summary>
    private void SetText()
    {
        if (m_MenuMode == MenuMode.Create)
        {
            m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_RoomCreate);
        }
        else
        {
            m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Ranking);
        }

        m_CourseButtonLabel.text = TechBattleManager.GetCourseNameText(m_NowCourse);
        m_TypeButtonLabel.text = TechBattleManager.GetRuleNameText(m_NowRule);

        if (m_MenuMode == MenuMode.Ranking)
        {
            m_RuleDescLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Desc_Ranking);
            m_BestRecordLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_BestRecord_Ranking);
            m_RankResetDescButton.SetActive(true);

            if (m_RankingMode == RankingMode.Now)
            {
                m_SpanButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Span_Now);
            }
            else
            {
                m_SpanButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_Span_Past);
            }
        }
        else
        {
            m_RuleDescLabel.text = TechBattleManager.GetRuleDescText(m_NowRule);
            m_BestRecordLabel.text = StringTable.GetStringTable(StringTable.TableData.TechBattle_BestRecord);
            m_RankResetDescButton.SetActive(false);

            // In create mode the span selector is hidden; nothing in this class shows it again.
            m_SpanButton.SetActive(false);
            m_SpanLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// In ranking mode the matching best-score info is fetched before the list is built, so
    /// CreateBar can read the total best scores.
    /// </summary>
    IEnumerator Start()
    {
        if (m_MenuMode == MenuMode.Ranking)
        {
            CommonUtilBase.CreateConnectDialog();
            if (m_RankingMode == RankingMode.Now)
            {
                yield return (TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdateBestScoreInfo()));
            }
            else
            {
                yield return (TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdatePastBestScoreInfo()));
            }
            CommonUtilBase.DeleteConnectDialog();
        }

        Init();
    }

    public void Init()
    {
        StartCoroutine(InitTask());
    }

    /// <summary>
    /// Searches for a non-empty dungeon list, starting from the current filter. Each empty result
    /// moves the rule forward, wrapping from None back to Time. When the course changed since the
    /// last load and the rule cycle returns to its starting rule, the course also moves forward.
    /// Once course and rule are both back where they started, ranking mode tries the other period
    /// once, and every other case stops with an empty list.
    /// </summary>
    IEnumerator InitTask()
    {
        m_isDuringInit = true;

        var startCourse = m_NowCourse;
        var startRule = m_NowRule;
        var startRankingMode = m_RankingMode;

        // change is false when the course is the same as the previous load, for example after a
        // rule click, so only rules are cycled and the course the user picked is kept.
        bool change = (m_NowCourse == m_BeforeCourse) ? false : true;

        CommonUtilBase.CreateConnectDialog();

        while (true)
        {
            // Without a guild the Extreme course shows nothing and is not fetched, so the loop
            // moves on to other rules or courses.
            if (!TechBattleManager.Inst.isGuild && m_NowCourse == TechnicalBattleElement.Course.Extreme)
            {
                m_DispList.Clear();
            }
            else if (m_MenuMode == MenuMode.Ranking)
            {
                if (m_RankingMode == RankingMode.Now)
                {
                    yield return (StartCoroutine(TechBattleManager.Inst.GetCreateDungeonList(
                        list => 
                        {
                            m_DispList = list;
                        }, m_NowCourse, m_NowRule, true, true)));
                }
                else
                {
                    yield return (StartCoroutine(TechBattleManager.Inst.GetPastRankingDungeonList(
                        list => 
                        {
                            m_DispList = list;
                        }, m_NowCourse, m_NowRule)));
                }
            }
            else
            {
                yield return (StartCoroutine(TechBattleManager.Inst.GetCreateDungeonList(
                    list => 
                    {
                        m_DispList = list;
                    }, m_NowCourse, m_NowRule, false, false)));
            }

            // Stops at the first filter that yields data, leaving m_NowCourse, m_NowRule and
            // m_RankingMode set to that filter.
            if (m_DispList.Count > 0) break;

            m_NowRule = (TechnicalBattleElement.Type)(((int)m_NowRule + 1) % 5);
            if (m_NowRule == TechnicalBattleElement.Type.None)
            {
                m_NowRule = TechnicalBattleElement.Type.Time;
            }

            if (change && m_NowRule == startRule)
            {
                m_NowCourse = (TechnicalBattleElement.Course)(((int)m_NowCourse + 1) % 4);
                if (m_NowCourse == TechnicalBattleElement.Course.None)
                {
                    m_NowCourse = TechnicalBattleElement.Course.Easy;
                }
            }

            if (m_NowCourse != startCourse || m_NowRule != startRule) continue;

            // In create mode, or after the other ranking period has already been tried, the whole
            // search failed, and the loop ends with an empty list and whatever filter it stopped
            // on.
            if (m_MenuMode != MenuMode.Ranking || m_RankingMode != startRankingMode) break;

            // Switching the period without refreshing the matching best-score info means the other
            // period's list is fetched with whatever score info is already loaded.
            m_RankingMode = (m_RankingMode == RankingMode.Now) ? RankingMode.Past : RankingMode.Now;
        }

        CommonUtilBase.DeleteConnectDialog();

        // Recording the course that was finally used makes the next load with the same course skip
        // course cycling.
        m_BeforeCourse = m_NowCourse;

        m_PageCtrl.CalcMaxPage(m_DispList.Count, PAGE_MAX_BAR);
        // Each new list starts again on the first page.
        m_PageCtrl.NowPage = 1;

        CreateBar();
        SetText();

        m_isDuringInit = false;
    }

    /// <summary>
    /// Rebuilds the bars for the current page. For example, with 23 dungeons on the page whose
    /// index is 2, sIdx is 20 and createNum is min(10, 3) = 3, so bars 0 to 2 show m_DispList[20]
    /// to m_DispList[22].
    /// </summary>
    void CreateBar()
    {
        m_BarPanel.AllBarDestroy();
        m_BarList.Clear();

        var sIdx = m_PageCtrl.NowPageAsIdx * PAGE_MAX_BAR;
        var createNum = PAGE_MAX_BAR;
        {
            createNum = Mathf.Min(createNum, m_DispList.Count - sIdx);
            
            // An empty page still gets one bar showing the no-data text with Idx -1, which
            // ClickBar ignores, so the focus links in UpdateLinks have a bar to point at.
            if (createNum == 0)
            {
                m_BarPanel.CreateAndSetBar<TechBattleRoomCreateBar>((TechBattleRoomCreateBar bar, int idx)=>
                {
                    if(idx==0)
                    {
                        bar.LeftText = StringTable.GetStringTable(StringTable.TableData.TechBattle_NoData);
                        bar.RightText = string.Empty;
                        bar.Idx = -1;
                    }
                },
                (List<TechBattleRoomCreateBar> list) =>
                {
                    m_BarList = list;
                }, 1, Module.gwm<System.String>(2015833356u));
                UpdateLinks();
                return;
            }
        }

        m_BarPanel.CreateAndSetBar<TechBattleRoomCreateBar>(
        (TechBattleRoomCreateBar bar, int idx) => 
        {
            var dungeon = m_DispList[idx + sIdx];
            bool isData = false;

            // The right text is the player's own best score when creating, and the total best
            // score of the current or past period when ranking.
            if (m_MenuMode == MenuMode.Create)
            {
                var bestScore = TechBattleManager.Inst.GetMyBestScore(dungeon.id);
                bar.RightText = TechBattleManager.GetBestScoreText((TechnicalBattleElement.Type)dungeon.type, bestScore);
            }
            else if (m_MenuMode == MenuMode.Ranking)
            {
                if (m_RankingMode == RankingMode.Now)
                {
                    var totalBestScore = TechBattleManager.Inst.GetTotalBestScore(dungeon.id);
                    bar.RightText = TechBattleManager.GetBestScoreText((TechnicalBattleElement.Type)dungeon.type, totalBestScore);
                }
                else
                {
                    var bestScore = TechBattleManager.Inst.GetPastTotalBestScore(dungeon.id);
                    bar.RightText = TechBattleManager.GetBestScoreText((TechnicalBattleElement.Type)dungeon.type, bestScore);
                }
            }

            // Only in create mode, a dungeon with an active campaign gets an extra marker string
            // put in front of its name.
            isData = (Mode == MenuMode.Create) && (RoutineCampaignUtil.FindActiveCampaign(dungeon) != null);

            bar.LeftText = (isData ? Module.gwp<System.String>(1795121835u) : string.Empty) + dungeon.name;
            // Idx is stored as an absolute index into m_DispList, not the index on the page, so
            // ClickBar can look up the dungeon directly.
            bar.Idx = idx + sIdx;
        },
        (List<TechBattleRoomCreateBar> list) => 
        {
            m_BarList = list;
        },createNum, Module.gwn<System.String>(1232097456u));

        UpdateLinks();
    }

    /// <summary>
    /// Routes button clicks by comparing the clicked object's name with fixed names; clicks are
    /// dropped while a list fetch is running.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        if (m_isDuringInit) return;

        string name = component.name;

        if (name == Module.gwo<System.String>(3733687684u))
        {
            ClickCourseButton();
        }
        else if (name == Module.gwo<System.String>(674761466u))
        {
            ClickRuleButton();
        }
        else if (name == Module.gwm<System.String>(107892755u))
        {
            ClickBackButton();
        }
        else if (name == Module.gwn<System.String>(3955209770u))
        {
            StartCoroutine(ClickSpanButton());
        }
        else if (name == Module.gwo<System.String>(1610270156u))
        {
            ClickRankingResetDescButton();
        }
    }

    /// <summary>
    /// The back key does nothing while a connecting dialog is open, so the menu cannot be closed in
    /// the middle of a request.
    /// </summary>
    public override void OnBackKey()
    {
        if (ConnectingDialogBase.IsExist) return;

        ClickBackButton();
    }

    /// <summary>
    /// Opens the room settings window in create mode, or the ranking window in ranking mode, for
    /// the dungeon behind the clicked bar, and hides this menu until that window calls back.
    /// </summary>
    private void ClickBar(GameObject barObject)
    {
        if (m_isDuringInit) return;

        var bar = barObject.GetComponent<TechBattleRoomCreateBar>();

        var idx = bar.Idx;

        if (idx == -1) return;

        var dungeon = m_DispList[idx];

        var bestScoreInfo = TechBattleManager.Inst.GetClearInfo(dungeon.id);

        if (m_MenuMode == MenuMode.Create)
        {
            var menu = TechBattleRoomCreateSettingMenu.Create(
                (GameConstants.WindowResult res) =>
                {
                    // A settings window result of Reload or UI_Forward is passed to the owner as
                    // Reload; any other result just shows this menu again.
                    if (res == GameConstants.WindowResult.Reload || res == GameConstants.WindowResult.UI_Forward)
                    {
                        BackFunc.Invoke(GameConstants.WindowResult.Reload);
                    }
                    else
                    {
                        this.gameObject.SetActive(true);
                    }
                }, dungeon);

            menu.Init();
        }
        else if (m_MenuMode == MenuMode.Ranking)
        {
            TechBattleRanking.Create(
                (GameConstants.WindowResult res) =>
                {
                    this.gameObject.SetActive(true);
                }, dungeon, bestScoreInfo, m_RankingMode);

            // The menu is hidden here and again below for both modes; the ranking window's
            // callback makes it visible again.
            this.gameObject.SetActive(false);
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps to the next course, wrapping from None back to Easy. Without a guild in create mode,
    /// Extreme also wraps to Easy. Raid with the SURVIVAL rule is changed to Invincible, and then
    /// the list is loaded again.
    /// </summary>
    private void ClickCourseButton()
    {
        m_NowCourse = (TechnicalBattleElement.Course)(((int)m_NowCourse + 1) % 4);

        if (m_NowCourse == TechnicalBattleElement.Course.None ||
            (m_MenuMode == MenuMode.Create &&
             !TechBattleManager.Inst.isGuild &&
             m_NowCourse == TechnicalBattleElement.Course.Extreme))
        {
            m_NowCourse = TechnicalBattleElement.Course.Easy;
        }

        if(m_NowCourse == TechnicalBattleElement.Course.Raid &&
           m_NowRule == TechnicalBattleElement.Type.SURVIVAL)
        {
            m_NowRule = TechnicalBattleElement.Type.Invincible;
        }

        Init();
    }

    /// <summary>
    /// Steps to the next rule. On Raid or Extreme, SURVIVAL is skipped by stepping once more. A
    /// step that lands on None wraps to Time, and then the list is loaded again.
    /// </summary>
    private void ClickRuleButton()
    {
        m_NowRule = (TechnicalBattleElement.Type)(((int)m_NowRule + 1) % 5);

        if((m_NowCourse == TechnicalBattleElement.Course.Raid ||
            m_NowCourse == TechnicalBattleElement.Course.Extreme) &&
           m_NowRule == TechnicalBattleElement.Type.SURVIVAL)
        {
            m_NowRule = (TechnicalBattleElement.Type)(((int)m_NowRule + 1) % 5);
        }

        if (m_NowRule == TechnicalBattleElement.Type.None)
        {
            m_NowRule = TechnicalBattleElement.Type.Time;
        }

        Init();
    }

    /// <summary>
    /// Informs the owner first, then hides and destroys the menu, so the callback runs while the
    /// object still exists.
    /// </summary>
    private void ClickBackButton()
    {
        BackFunc.Invoke(GameConstants.WindowResult.UI_Back);

        this.gameObject.SetActive(false);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// In ranking mode the period is flipped first and the best-score info for the new period is
    /// fetched behind a connecting dialog before Init rebuilds the list.
    /// </summary>
    IEnumerator ClickSpanButton()
    {
        if (m_MenuMode == MenuMode.Ranking)
        {
            CommonUtilBase.CreateConnectDialog();
            if (m_RankingMode == RankingMode.Now)
            {
                m_RankingMode = RankingMode.Past;
                yield return (TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdatePastBestScoreInfo()));
            }
            else
            {
                m_RankingMode = RankingMode.Now;
                yield return (TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdateBestScoreInfo()));
            }
            CommonUtilBase.DeleteConnectDialog();
        }

        Init();
    }

    /// <summary>
    /// Hides the menu while a scrolling text window explains rank resets, and shows it again when
    /// that window closes, whatever the result.
    /// </summary>
    void ClickRankingResetDescButton()
    {
        this.gameObject.SetActive(false);

        OkWindowExec.CreateLabelScrollMenu( (bool isOK) =>
            {
                this.gameObject.SetActive(true);
            }, StringTable.GetStringTable(StringTable.TableData.TechBattle_DescRankReset), StringTable.GetStringTable(StringTable.TableData.TechBattle_DescRankResetDetail));
    }

    /// <summary>
    /// Builds the linked focus component from the buttons that exist at Awake time; m_BarList is
    /// still empty here, so bars join the focus only when UpdateLinks runs after CreateBar.
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LINKED, this.gameObject);

        m_FocusCom.disableDefaultLRMove = true;
        m_FocusCom.SetCancelButtonChange(m_BackButtonLabel.transform.parent.gameObject);
    }

    /// <summary>
    /// Replaces the focus targets and the neighbour links after each bar rebuild. Each link names
    /// an object and four neighbours, tying the top buttons, the page controls and the first and
    /// last bars together. Every bar links to courseButton, and the first bar also links to
    /// PageLeftButton. This indexes m_BarList[0], so it needs CreateBar to have produced at least
    /// one bar.
    /// </summary>
    private void UpdateLinks()
    {
        m_FocusCom.SetParts(GetFocusObjList(), false);
        m_FocusCom.ResetItemLinkElem();

        GameObject resetDescButtonObj    = m_RankResetDescButton;
        GameObject courseButton    = m_CourseButtonLabel.transform.parent.gameObject;
        GameObject ruleButton      = m_TypeButtonLabel.transform.parent.gameObject;
        GameObject backButton      = m_BackButtonLabel.transform.parent.gameObject;
        
        GameObject upDefBarButton  = m_BarList[0].gameObject;
        GameObject downDefBarButton  = m_BarList[m_BarList.Count - 1].gameObject;

        GameObject PageLeftButton = m_PageCtrl.LeftArrowObject;
        GameObject PageRightButton = m_PageCtrl.RightArrowObject;
        GameObject PageInputObj   = m_PageCtrl.PageInputObject;
        
        List<UIFocusableItemLinkElem> linkList = new List<UIFocusableItemLinkElem>();

        linkList.Add(new UIFocusableItemLinkElem(resetDescButtonObj, ruleButton, backButton, upDefBarButton, null));
        linkList.Add(new UIFocusableItemLinkElem(courseButton, backButton, ruleButton, upDefBarButton, null));
        linkList.Add(new UIFocusableItemLinkElem(ruleButton, courseButton, null, upDefBarButton, null));
        linkList.Add(new UIFocusableItemLinkElem(backButton, null, courseButton, PageLeftButton, null));
        linkList.Add(new UIFocusableItemLinkElem(PageRightButton, downDefBarButton, upDefBarButton, null, PageInputObj));
        linkList.Add(new UIFocusableItemLinkElem(PageLeftButton, downDefBarButton, upDefBarButton, PageInputObj, backButton));
        linkList.Add(new UIFocusableItemLinkElem(PageInputObj, downDefBarButton, upDefBarButton, PageRightButton, PageLeftButton));
        
        for (int i = 0; i < m_BarList.Count; ++i)
        {
            linkList.Add(new UIFocusableItemLinkElem(m_BarList[i].gameObject, (i == 0) ? PageLeftButton : null, null, null, courseButton));
        }
        
        foreach (var link in linkList)
        {
            m_FocusCom.AddItemLinkElem(link);
        }
    }
    
    /// <summary>
    /// Gathers focus targets in a fixed order: the reset description button, course, rule, span and
    /// back buttons, then every current bar, then the page control objects.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();
        focusObjs.Add(m_RankResetDescButton);
        focusObjs.Add(m_CourseButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_TypeButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_SpanButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);
        
        foreach (var bar in m_BarList)
        {
            focusObjs.Add(bar.gameObject);
        }
        
        focusObjs.AddRange(m_PageCtrl.GetFocusObjList());

        return focusObjs;
    }
}
