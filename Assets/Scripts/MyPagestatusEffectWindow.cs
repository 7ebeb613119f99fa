/*
 * Builds and runs a pop-up window that lists the player's active status effects: a summed "total"
 * bar, party bonus bars, shop course bars and ordinary buff bars. It draws these from a fixed pool
 * of status bars and a smaller pool of detail bars, and makes no new bars after Awake. Start
 * claims the total bar and starts the GerBuffInfo coroutine, which fills further bars from the
 * party bonus request, the buff list packet and, outside the editor, the server course info. It
 * then selects a bar. Update keeps the selected bar's detail rows and countdowns current every
 * frame. Close and back-key input report CLOSE through the callback given to Create.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyPageStatusEffectWindow : UiPanelControl
{
    /// <summary>
    /// Name given to every pooled status bar so that OnChildClick can tell a bar click apart from
    /// the close and help book buttons.
    /// </summary>
    private const string EffectBarName = "EffectBar";
    [SerializeField]
    private UILabel m_ItemEffectTitleLabel;
    [SerializeField]
    private UILabel m_StatusEffectTitleLabel;
    [SerializeField]
    private UILabel m_ButtonCloseLabel;
    [SerializeField]
    private UIGrid m_BarRoot;
    [SerializeField]
    private UIScrollBar m_BarSlider;
    [SerializeField]
    private ScrollBarPanel_lambda m_BuffScrollBarPanel;
    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>
    /// Help book entry for this window, looked up in Awake; it stays null when no enabled invite
    /// entry exists, and then the help button is hidden and OnClickHelpBook does nothing.
    /// </summary>
    private HelpBookElement helpBookElement = null;

    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Set on close or back key and exposed through IsEnd, so the caller can poll whether the
    /// window has finished.
    /// </summary>
    private bool m_IsEnd;
    /// <summary>
    /// Pool of STATUS_BAR_NUM_MAX status bars made in Awake; a bar counts as used when its
    /// GameObject is active and as free when it is inactive.
    /// </summary>
    private List<MyPageStatusEffectBar> m_StatusBarList;
    /// <summary>
    /// Pool of detail rows for the selected status bar; Update fills them in order and
    /// EffectBar_Select hides them all.
    /// </summary>
    private List<MyPageBuffEffectBar> m_BuffEffectBarList;
    /// <summary>
    /// Tweens on this window, gathered in Awake before SetVisible runs so that the loop there has
    /// an array to walk.
    /// </summary>
    private UITweener[] m_Tweens;
    /// <summary>
    /// Currently selected status bar; while it is non-null, Update rewrites the detail rows from
    /// its effect list every frame.
    /// </summary>
    private MyPageStatusEffectBar m_SelectStatusEffectBar;
    /// <summary>
    /// Pool bar claimed in Start and flagged isTotal; SetTotalBonusParameter writes the summed
    /// bonuses into it.
    /// </summary>
    private MyPageStatusEffectBar totalEffectBar;
    /// <summary>
    /// Party bonus response kept from GetPartyBonusBuff; SetTotalBonusParameter adds its
    /// percentages to the totals when it is non-null.
    /// </summary>
    private PartyGetBonusInfoResponse partyBonusInfo;

    //コース情報
    public class totalCourseParam
    {
        /// <summary>
        /// Each field is one bonus summed over the shop courses the player holds; the constructors
        /// and Reset start all fields at zero unless values are passed in.
        /// </summary>
        public int drop;
        public int exp;
        public int jobexp;
        public int bagCapacity;
        public int auctionCapacity;
        public int trade;
        public int mail;
        public int bagStack;
        public int warehouseStack;
        public int shortCutMaxPage;

        /// <summary>
        /// The default instance starts with every field at zero, so it is a neutral start for
        /// adding with the + operator.
        /// </summary>
        public totalCourseParam()
        {
            Reset();
        }

        public totalCourseParam(int drop, int exp, int jobexp, int bagCapacity, int auctionCapacity, int trade, int mail, int bagStack, int warehouseStack,int shortCutMaxPage)
        {
            this.drop = drop;
            this.exp = exp;
            this.jobexp = jobexp;
            this.bagCapacity = bagCapacity;
            this.auctionCapacity = auctionCapacity;
            this.trade = trade;
            this.mail = mail;
            this.bagStack = bagStack;
            this.warehouseStack = warehouseStack;
            this.shortCutMaxPage = shortCutMaxPage;
        }
        /// <summary>
        /// Adds field by field and returns a new instance, so courseParam += x swaps the reference
        /// and leaves both operands unchanged; for example drop 5 + drop 10 gives drop 15.
        /// </summary>
        public static totalCourseParam operator +(totalCourseParam x, totalCourseParam y)
        {
            return new totalCourseParam(x.drop + y.drop,
                                        x.exp + y.exp,
                                        x.jobexp + y.jobexp,
                                        x.bagCapacity + y.bagCapacity,
                                        x.auctionCapacity + y.auctionCapacity,
                                        x.trade + y.trade,
                                        x.mail + y.mail,
                                        x.bagStack + y.bagStack,
                                        x.warehouseStack + y.warehouseStack,
                                        x.shortCutMaxPage + y.shortCutMaxPage);
        }

        /// <summary>
        /// Zeroes every field in place; GerBuffInfo calls this before any course is added, so the
        /// sums begin from nothing.
        /// </summary>
        public void Reset()
        {
            drop = 0;
            exp = 0;
            jobexp = 0;
            bagCapacity = 0;
            auctionCapacity = 0;
            trade = 0;
            mail = 0;
            bagStack = 0;
            warehouseStack = 0;
            shortCutMaxPage = 0;
        }
    }
    /// <summary>
    /// Running sum of every course the player holds, built by SetCourseParam and read by
    /// SetTotalBonusParameter.
    /// </summary>
    private totalCourseParam courseParam;
    /// <summary>
    /// Set when all three courses are present and the all-course bar is shown; it is passed to the
    /// total bar with the sums.
    /// </summary>
    private bool isAllCourse;

    /// <summary>
    /// True once the close button or back key has been handled.
    /// </summary>
    public bool IsEnd{get{return m_IsEnd;}}

    static readonly float STATUS_BAR_SIZE_Y = 80.0f;    //バー１個のサイズ
    static readonly float BUFF_BAR_SIZE_Y = 70.0f;      //バー１個のサイズ

    /// <summary>
    /// Size of the status bar pool; once all 30 are active, StatusBar_GetEmptyBar returns null and
    /// further entries are dropped.
    /// </summary>
    static readonly int STATUS_BAR_NUM_MAX = 30;    //表示数
    /// <summary>
    /// Size of the detail row pool; Update stops filling once this many rows are used, so any
    /// effects beyond 11 are not shown.
    /// </summary>
    static readonly int BUFF_BAR_NUM_MAX = 11;  //表示数
    /// <summary>
    /// Row count at which dragging of the detail list is turned on in BuffEffectListScrollSetting.
    /// </summary>
    static readonly int BUFF_BAR_SCROLL_NUM = 6;  //表示数

    /// <summary>
    /// Callback from Create, called with CLOSE just before the window destroys itself.
    /// </summary>
    private System.Action<GameConstants.WindowResult> result;
    /// <summary>
    /// Makes the window prefab under the UI root and stores the callback; Unity runs Awake during
    /// that creation, and Start runs later, before the first Update.
    /// </summary>
    public static MyPageStatusEffectWindow Create( Action<GameConstants.WindowResult> res )
    {
        MyPageStatusEffectWindow instance = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MyPage_statuseffect/window/MyPage_StatusEffectWindow").GetComponent<MyPageStatusEffectWindow>();
        instance.result = res;
        return instance;
    }

    /// <summary>
    /// Makes both bar pools hidden, gathers the tweens and plays them in, sets up the help button,
    /// and registers focus targets; it also makes courseParam ready for GerBuffInfo to reset and
    /// fill.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        GameObject barObj;
        m_StatusBarList = new List<MyPageStatusEffectBar>();
        for( int i = 0 ; i < STATUS_BAR_NUM_MAX ; i++ )
        {
            // Each status bar is made under the grid and left inactive, so it stays free in the
            // pool until a later step claims and shows it.
            barObj = CommonApiBase.CreateUi( m_BarRoot.gameObject , null ,EffectBarName, true );
            if (barObj != null)
            {
                barObj.name = EffectBarName;
                // The added UiComponentControl points back at this panel so that clicks on the bar
                // can reach OnChildClick, where the EffectBarName name selects it.
                UiComponentControl uiControl = barObj.AddComponent<UiComponentControl>();
                if (uiControl != null)
                {
                    uiControl.panelControll = this;
                }

                MyPageStatusEffectBar bar = barObj.GetComponent<MyPageStatusEffectBar>();
                m_StatusBarList.Add( bar );
                CommonUtilBase.SetActiveRecursively(barObj,false);
            }
        }

        m_BuffEffectBarList = new List<MyPageBuffEffectBar>();
        for (int i = 0 ; i < BUFF_BAR_NUM_MAX ; i++ )
        {
            // Detail rows go under the scroll panel's own root and are placed by hand rather than
            // by a grid.
            barObj = CommonApiBase.CreateUi( m_BuffScrollBarPanel.BarRoot.gameObject , null ,EffectBarName, true );
            if (barObj != null)
            {
                MyPageBuffEffectBar bar = barObj.GetComponent<MyPageBuffEffectBar>();
                m_BuffEffectBarList.Add( bar );

                Transform trans = barObj.transform;
                Vector3 pos = trans.localPosition;
                // Stacks rows downward by BUFF_BAR_SIZE_Y; for example row 3 sits at y = -70 * 3 =
                // -210.
                pos.y = -BUFF_BAR_SIZE_Y * i;
                pos.z = 0;
                trans.localPosition = pos;
                CommonUtilBase.SetActiveRecursively(barObj,false);

                // The scroll panel is told about each row so that it can manage them for
                // scrolling.
                m_BuffScrollBarPanel.AddBar(barObj);
            }
        }

        // Must come before SetVisible, which walks m_Tweens.
        m_Tweens = gameObject.GetComponents<UITweener>();

        SetVisible(true);
        // Looks up this window's content invite entry; a help book is found only when that entry
        // exists and is enabled.
        var infos = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.STATUS_EFFECT);

        if (infos.HasValue)
        {
            ContentInviteElement info = infos.Value;
            if (info.isEnable)
            {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(info.help_book_id);
            }
        }

        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }

        // Registers focus targets now with all bars still hidden; GerBuffInfo later calls SetParts
        // with the same list once bars have been shown.
        SetFocus();

        courseParam = new totalCourseParam();
    }

    // Use this for initialization
    void Start ()
    {
        // Fills the labels from the string table and claims the first free pool bar as the total
        // bar before the coroutine claims any others.
        m_ItemEffectTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.BAR_NAME_ITEM_EFFECT);

        // Nothing else has claimed a bar yet, so this takes m_StatusBarList[0]; GerBuffInfo
        // depends on that when it selects index 0.
        totalEffectBar = StatusBar_GetEmptyBar();
        totalEffectBar.SetParameter(StringTable.GetStringTable(StringTable.TableData.BAR_NAME_TOTAL_EFFECT) , 0);
        totalEffectBar.isTotal = true;
        // The total bar shows no countdown, so its time display is hidden.
        totalEffectBar.TimeHide = true;
        totalEffectBar.gameObject.SetActive(true);
        
        m_StatusEffectTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.BAR_NAME_STATUS_EFFECT);
        m_ButtonCloseLabel.text = StringTable.GetStringTable(StringTable.TableData.BUTTON_NAME_CLOSE);

        // Party bonus, buff list and course info all arrive from the network, so they are loaded
        // in a coroutine while the window is already shown.
        StartCoroutine(GerBuffInfo());
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Runs every frame so that the countdowns in the detail rows keep falling; rows are filled
        // first from timed effects, then from special effect strings, in one shared index.
        if( m_SelectStatusEffectBar != null )
        {
            int cnt = 0;
            int sec;

            //強化したアイテムが存在する場合
            //強化アイテムの効果時間表示
            if( m_SelectStatusEffectBar.EffectList != null )
            {
                // Each effect uses the next row, and the loop stops when the pool of detail rows
                // runs out.
                foreach( BuffExElement data in m_SelectStatusEffectBar.EffectList.list )
                {
                    if( cnt >= m_BuffEffectBarList.Count )
                    {
                        break;
                    }

                    MyPageBuffEffectBar item = m_BuffEffectBarList[cnt];

                    // Effects with absolute timing count down from the bar's TimeAbsEnd; the
                    // others count down from their own effect_time. For example, effect_time 600
                    // with TimeUse 125.7 gives 600 - 125 = 475 seconds.
                    if(data.effect_is_time_abs){
                        sec = m_SelectStatusEffectBar.TimeAbsEnd - (int)m_SelectStatusEffectBar.TimeAbsUse;
                    }else{
                        sec = data.effect_time - (int)m_SelectStatusEffectBar.TimeUse;
                    }

                    // Expired effects still show a row, held at zero seconds rather than a
                    // negative value.
                    if(sec < 0){
                        sec = 0;
                    }

                    item.SetParameter( data.GetStringEffect() , sec );
                    // The row copies the bar's hide flag, so course bars with no time limit show
                    // no countdown here either.
                    item.TimeHide = m_SelectStatusEffectBar.TimeHide;

                    CommonUtilBase.SetActiveRecursively(item.gameObject,true);

                    cnt++;
                }
            }

            //スペシャルエフェクトがあったら
            foreach( string str in m_SelectStatusEffectBar.SpecialEffectList )
            {
                if( cnt >= m_BuffEffectBarList.Count )
                {
                    break;
                }

                MyPageBuffEffectBar item = m_BuffEffectBarList[cnt];
                item.SetParameter( str , 0 );
                item.TimeHide = true;
                CommonUtilBase.SetActiveRecursively(item.gameObject,true);

                cnt++;
            }
        }
    }

    /// <summary>
    /// Sends clicks by object name: the close button ends the window, the help book button opens
    /// help, and any pooled status bar becomes the selection.
    /// </summary>
    public override void OnChildClick(GameObject _component)
    {
        string componentName = _component.name;
        if (componentName == GameObjectID.CLOSE_BUTTON_NAME)
        {
            // Marked as ended before the callback, so the caller sees IsEnd as true; the window is
            // destroyed only when a callback was given.
            m_IsEnd = true;

            if (result != null)
            {
                result(GameConstants.WindowResult.CLOSE);
                Destroy(gameObject);
            }
        }
        else if (componentName == GameObjectID.BUTTON_HELPBOOK)
        {
            OnClickHelpBook();
        }
        else if (componentName == EffectBarName)
        {
            MyPageStatusEffectBar bar = _component.GetComponent<MyPageStatusEffectBar>();
            EffectBar_Select(bar);
        }
    }

    /// <summary>
    /// Hides this window while the help content is open and shows it again when the help result
    /// callback fires.
    /// </summary>
    private void OnClickHelpBook()
    {
        if (helpBookElement == null)
        {
            return;
        }
        gameObject.SetActive(false);
        HelpContentExec helpContent = HelpContentExec.Create(
            (res) =>
            {
                gameObject.SetActive(true);
            }, helpBookElement);

    }

    /// <summary>
    /// Handles the back key the same way as the close button.
    /// </summary>
    public override void OnBackKey()
    {
        m_IsEnd = true;

        if (result != null)
        {
            result(GameConstants.WindowResult.CLOSE);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Loads the data in a set order: party bonus bars first, then buff and course bars, then the
    /// totals, and then the first bar is selected. Sums are reset first so that course bonuses do
    /// not pile up across runs.
    /// </summary>
    private IEnumerator GerBuffInfo()
    {
        courseParam.Reset();

        yield return GetPartyBonusBuff();

        // Lays out the grid once the party bars are active.
        m_BarRoot.Reposition();

        yield return GetBuffExList();

        // Needs both requests to have finished, because it reads partyBonusInfo, courseParam and
        // the effect lists of the bars just shown.
        SetTotalBonusParameter();

        // Index 0 is the total bar claimed in Start, so selecting it shows the totals as the first
        // detail view.
        if (StatusBar_GetUsedCount() > 0)
        {
            EffectBar_Select(m_StatusBarList[0]);
        }

        m_BarRoot.Reposition();
        m_BuffScrollBarPanel.BarRoot.Reposition();
        // Refreshes the focus targets now that bars have been shown and laid out.
        m_FocusCom.SetParts(GetFocusObjList() , true);
    }

    /// <summary>
    /// Adds up drop, exp and job exp from every active bar's unexpired effects, then adds the party
    /// bonuses and the course sums, and writes the result into the total bar.
    /// </summary>
    private void SetTotalBonusParameter()
    {
        int sec;
        List<BuffExElement> buffList;

        int _expSum = 0;
        int _jobexpSum = 0;
        int _dropSum = 0;
        for (int i = 0; i < m_StatusBarList.Count; i++)
        {
            // Only active bars are shown, so inactive pool entries are skipped; bars with no
            // effect list, such as course or party bars, give nothing here.
            if (!m_StatusBarList[i].gameObject.activeSelf)
            {
                continue;
            }

            if (m_StatusBarList[i].EffectList == null)
            {
                continue;
            }

            buffList = m_StatusBarList[i].EffectList.list;

            for (int j = 0; j < buffList.Count; j++)
            {
                // Works out the remaining seconds the same way as Update, but expired effects are
                // left out of the sum instead of being clamped to zero.
                if (buffList[j].effect_is_time_abs)
                {
                    sec = m_StatusBarList[i].TimeAbsEnd - (int)m_StatusBarList[i].TimeAbsUse;
                }
                else
                {
                    sec = buffList[j].effect_time - (int)m_StatusBarList[i].TimeUse;
                }

                if (sec <= 0)
                {
                    continue;   //時間切れ
                }

                // Only the drop, exp and job exp effect types count toward the totals; other types
                // are ignored. For example, two unexpired EXP_RATE effects of 10 and 20 give
                // _expSum 30.
                switch ((BuffExElement.BuffExEffectType)buffList[j].effect_type)
                {
                    case BuffExElement.BuffExEffectType.DROP_RATE:
                        _dropSum += buffList[j].effect_value;
                        break;

                    case BuffExElement.BuffExEffectType.EXP_RATE:
                        _expSum += buffList[j].effect_value;
                        break;

                    case BuffExElement.BuffExEffectType.JOB_EXP_RATE:
                        _jobexpSum += buffList[j].effect_value;
                        break;

                    default:
                        break;
                }
            }
        }
        // Adds both the full party bonus and the link buff bonus to each sum.
        if (partyBonusInfo != null)
        {
            _expSum += partyBonusInfo.fullPartyExpPercentage + partyBonusInfo.linkBuffExpPercentage;
            _jobexpSum += partyBonusInfo.fullPartyJobExpPercentage + partyBonusInfo.linkBuffJobExpPercentage;
            _dropSum += partyBonusInfo.fullPartyDropPercentage + partyBonusInfo.linkBuffDropPercentage;
        }
        // The total bar's special effect strings are cleared before it is rewritten, so repeated
        // calls from EffectBar_Select do not stack lines.
        totalEffectBar.SpecialEffectList.Clear();
        // The rate sums include course, buff and party parts; the capacity and stack values come
        // only from the course sums.
        totalEffectBar.SetTotalBonusParameter(courseParam.exp + _expSum
                                                , courseParam.jobexp + _jobexpSum
                                                , courseParam.drop + _dropSum
                                                , courseParam.bagCapacity
                                                , courseParam.auctionCapacity
                                                , courseParam.trade
                                                , courseParam.mail
                                                , courseParam.bagStack
                                                , courseParam.warehouseStack
                                                , courseParam.shortCutMaxPage
                                                , isAllCourse);
    }

    /// <summary>
    /// Requests the buff list and picks out the three course entries by the ids held in constant
    /// data. Outside the editor it may stretch their remaining time to match the server course
    /// info. It then shows course bars, an all-course bar when all three are held, and a bar for
    /// each remaining buff.
    /// </summary>
    private IEnumerator GetBuffExList()
    {
        BuffExListResponsePacket buffExResPacket = null;
        // Waits for the packet exchange; the lambda stores the response for use below.
        yield return NetManager.inst.ExchangePacket<BuffExListResponsePacket>(res => buffExResPacket = res, new BuffExListRequestPacket());

        // 個人コースID
        int course300Id = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BUFFEX_ACCOUNT_COURSE_300).value[0]);
        // Course ids are read from the first value of their const entries and parsed as integers.
        int course500Id = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BUFFEX_ACCOUNT_COURSE_500).value[0]);
        int course700Id = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BUFFEX_ACCOUNT_COURSE_700).value[0]);

        //コース名
        string name300 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_300);
        // Course display names; on Android with Japanese text, other string table entries are used
        // depending on the platform flag and the app name check.
        string name500 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_500);
        string name700 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_700);

        if (Application.platform == RuntimePlatform.Android && StringTable.languageType == LanguageType.JAPANESE)
        {
            if (GameSystemBase.IsOnesCompanyPlatform || PluginUtil.GetAppliName().Equals(GameConstants.developAppName))
            {
                name300 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_300_PLATFORM);
                name500 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_500_PLATFORM);
                name700 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_700_PLATFORM);
            }
            else
            {
                name300 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_300_STORE);
                name500 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_500_STORE);
                name700 = StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_700_STORE);
            }
        }

        // These stay at their default until a packet entry with the matching id is found; if an id
        // appears more than once, the last match wins.
        BuffExInfo info300 = default(BuffExInfo);
        BuffExInfo info500 = default(BuffExInfo);
        BuffExInfo info700 = default(BuffExInfo);

        // Set when the course info reports a course with no time limit, so the bar hides its
        // countdown.
        bool timeHide300 = false;
        bool timeHide500 = false;
        bool timeHide700 = false;

        for (int i = 0; i < buffExResPacket.BuffEx.Length; i++)
        {
            int id = buffExResPacket.BuffEx[i].id;
            if (id == course300Id)
            {
                info300 = buffExResPacket.BuffEx[i];
            }
            else if (id == course500Id)
            {
                info500 = buffExResPacket.BuffEx[i];
            }
            else if (id == course700Id)
            {
                info700 = buffExResPacket.BuffEx[i];
            }
        }

        // The server time and course info requests run only outside the editor; in the editor,
        // course bars depend on the buff list packet alone.
        if (!Application.isEditor)
        {
            DateTime nowTime = default(DateTime);
            yield return CommonApi.GetServerTime(time => nowTime = time);

            MyPageCourseInfo courseInfo = new MyPageCourseInfo();
            // The course info request runs on the GameSystem instance and fills courseInfo; its
            // fields are read only when it reports no request error.
            yield return GameSystem.inst.StartCoroutine(MyPageCourseInfo.Request(courseInfo, GameSystem.inst));

            if (!courseInfo.IsRequestError)
            {
                // 各コース種別の取得
                if (courseInfo.IsCourseType_Normal300 || courseInfo.IsCourseType_Normal350)
                {
                    // A course reported by the course info is marked as held by setting its id,
                    // even when the buff list had no entry for it.
                    info300.id = course300Id;
                    DateTime? timeLimit300 = courseInfo.TimeLimit_Normal300;
                    if (timeLimit300.HasValue)
                    {
                        //残り時間
                        int cnt300 = (int)(timeLimit300.Value - nowTime).TotalSeconds;
                        // Takes the longer of the two remaining times. For example, a packet end
                        // of 3600 and use of 600 leave 3000 seconds; a limit 5000 seconds after
                        // server time is longer, so end becomes 5000 and use becomes 0.
                        if (cnt300 > info300.time_abs_end - info300.time_abs_use)
                        {
                            info300.time_abs_end = cnt300;
                            info300.time_abs_use = 0;
                        }
                    }
                    else
                    {
                        timeHide300 = true;
                    }
                }

                if (courseInfo.IsCourseType_Normal500)
                {
                    // Same handling as the first course: mark it held, then stretch the time if
                    // the server limit is later, or hide the countdown if there is no limit.
                    info500.id = course500Id;
                    DateTime? timeLimit500 = courseInfo.TimeLimit_Normal500;
                    if (timeLimit500.HasValue)
                    {
                        //残り時間
                        int cnt500 = (int)(timeLimit500.Value - nowTime).TotalSeconds;
                        if (cnt500 > info500.time_abs_end - info500.time_abs_use)
                        {
                            info500.time_abs_end = cnt500;
                            info500.time_abs_use = 0;
                        }
                    }
                    else
                    {
                        timeHide500 = true;
                    }
                }

                if (courseInfo.IsCourseType_Normal700)
                {
                    // Same handling again for the third course.
                    info700.id = course700Id;
                    DateTime? timeLimit700 = courseInfo.TimeLimit_Normal700;
                    if (timeLimit700.HasValue)
                    {
                        //残り時間
                        int cnt700 = (int)(timeLimit700.Value - nowTime).TotalSeconds;
                        if (cnt700 > info700.time_abs_end - info700.time_abs_use)
                        {
                            info700.time_abs_end = cnt700;
                            info700.time_abs_use = 0;
                        }
                    }
                    else
                    {
                        timeHide700 = true;
                    }
                }
            }
        }

        // Each held course takes a free bar, and its bonuses are added to courseParam; if the pool
        // is full, the course is neither shown nor added to the sums.
        if (info300.id == course300Id)
        {
            MyPageStatusEffectBar bar300 = StatusBar_GetEmptyBar();
            if (bar300 != null)
            {
                bar300.SetShopCourseParameter(MyPageStatusEffectBar.SetShopCourseParameterType.Course300,
                                                name300,
                                                info300.time_abs_end,
                                                info300.time_abs_use);
                bar300.TimeHide = timeHide300;
                CommonUtilBase.SetActiveRecursively(bar300.gameObject, true);

                SetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType.Course300);
            }
        }

        if (info500.id == course500Id)
        {
            MyPageStatusEffectBar bar500 = StatusBar_GetEmptyBar();
            if (bar500 != null)
            {
                bar500.SetShopCourseParameter(MyPageStatusEffectBar.SetShopCourseParameterType.Course500,
                                                name500,
                                                info500.time_abs_end,
                                                info500.time_abs_use);
                bar500.TimeHide = timeHide500;
                CommonUtilBase.SetActiveRecursively(bar500.gameObject, true);

                SetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType.Course500);
            }
        }

        if (info700.id == course700Id)
        {
            MyPageStatusEffectBar bar700 = StatusBar_GetEmptyBar();
            if (bar700 != null)
            {
                bar700.SetShopCourseParameter(MyPageStatusEffectBar.SetShopCourseParameterType.Course700,
                                                name700,
                                                info700.time_abs_end,
                                                info700.time_abs_use);
                bar700.TimeHide = timeHide700;
                CommonUtilBase.SetActiveRecursively(bar700.gameObject, true);

                SetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType.Course700);
            }
        }

        //全コース加入
        if (info300.id == course300Id && info500.id == course500Id && info700.id == course700Id)
        {
            // With all three courses held, an extra bar with no time display is shown, and the
            // all-course bonuses are added on top of the three separate ones.
            MyPageStatusEffectBar allBar = StatusBar_GetEmptyBar();
            if (allBar != null)
            {
                allBar.SetShopCourseParameter(MyPageStatusEffectBar.SetShopCourseParameterType.CourseAll,
                                                StringTable.GetStringTable(StringTable.TableData.COURSE_NAME_ALL),
                                                0, 0);
                allBar.TimeHide = true;
                CommonUtilBase.SetActiveRecursively(allBar.gameObject, true);

                SetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType.CourseAll);
                isAllCourse = true;
            }
        }

        // Shows each remaining buff in packet order, skipping the three course ids.
        for (int i = 0; i < buffExResPacket.BuffEx.Length; i++)
        {
            BuffExInfo info = buffExResPacket.BuffEx[i];
            if (info.id == course500Id || info.id == course300Id || info.id == course700Id)
            {
                continue;
            }

            // Stops at once when the pool is full, so later buffs in the packet are not shown.
            MyPageStatusEffectBar bar = StatusBar_GetEmptyBar();
            if (bar == null)
            {
                break;
            }

            BuffExElementList elementList = GlobalResources.GLOBAL_RESOURCES.buffExData.find(info.id);
            // Buffs whose first element is a course bonus are skipped; the bar fetched above stays
            // inactive, so it remains free for the next buff.
            if (elementList != null && elementList.list.Count > 0
                && elementList.list[0].effect_type == (int)BuffExElement.BuffExEffectType.COURSE_BONUS)
            {
                continue;
            }

            // i + 1 is the buff's one-based position in the packet, counted before any skips.
            bar.SetParameter(i + 1, info.id, info.time_end, info.time_use, info.item_no, info.time_abs_end, info.time_abs_use);
            CommonUtilBase.SetActiveRecursively(bar.gameObject, true);
        }
    }

    /// <summary>
    /// Stores the party bonus response and shows up to two bars from it: one for the full party
    /// bonus and one for the link buff, each only when at least one of its three percentages is
    /// above zero.
    /// </summary>
    private IEnumerator GetPartyBonusBuff()
    {
        yield return CommonApi.PartyGetBonusInfoStart(res => partyBonusInfo = res);

        if (partyBonusInfo != null)
        {
            if (0 < partyBonusInfo.fullPartyExpPercentage || 0 < partyBonusInfo.fullPartyJobExpPercentage || 0 < partyBonusInfo.fullPartyDropPercentage)
            {
                var emptyBar = StatusBar_GetEmptyBar();
                if (emptyBar != null)
                {
                    emptyBar.SetParameter(StringTable.GetStringTable(StringTable.TableData.SETEI_242), 0);
                    emptyBar.SetPartyBonusParameter(partyBonusInfo.fullPartyExpPercentage, partyBonusInfo.fullPartyJobExpPercentage, partyBonusInfo.fullPartyDropPercentage);
                    emptyBar.gameObject.SetActive(true);
                }
            }

            if (0 < partyBonusInfo.linkBuffExpPercentage || 0 < partyBonusInfo.linkBuffJobExpPercentage || 0 < partyBonusInfo.linkBuffDropPercentage)
            {
                var linkBar = StatusBar_GetEmptyBar();
                if (linkBar != null)
                {
                    linkBar.SetParameter(StringTable.GetStringTable(StringTable.TableData.SETEI_243), 0);
                    linkBar.SetPartyBonusParameter(partyBonusInfo.linkBuffExpPercentage, partyBonusInfo.linkBuffJobExpPercentage, partyBonusInfo.linkBuffDropPercentage);
                    linkBar.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first inactive bar in pool order, or null when every bar is in use; callers
    /// claim it by activating it.
    /// </summary>
    private MyPageStatusEffectBar StatusBar_GetEmptyBar()
    {
        foreach (var each in m_StatusBarList)
        {
            if (! each.gameObject.activeSelf)
            {
                return each;
            }   
        }
        return null;
    }

    /// <summary>
    /// Counts active bars, including the total bar.
    /// </summary>
    private int StatusBar_GetUsedCount()
    {
        int cnt = 0;
        foreach( var each in m_StatusBarList )
        {
            if (each.gameObject.activeSelf)
            {
                cnt++;
            }
        }
        return cnt;
    }

    /// <summary>
    /// Makes the given bar the only selected one, hides all detail rows so that Update can refill
    /// just the ones needed, and resets and sizes the scroll area. A null bar leaves the selection
    /// unchanged.
    /// </summary>
    private void EffectBar_Select( MyPageStatusEffectBar _bar )
    {
        if( _bar == null )
        {
            return;
        }


        foreach( MyPageStatusEffectBar each in m_StatusBarList )
        {
            if( each != null )
            {
                each.SetSelect(false);
            }
        }
        m_SelectStatusEffectBar = _bar;

        m_SelectStatusEffectBar.SetSelect(true);

        foreach( MyPageBuffEffectBar each in m_BuffEffectBarList )
        {
            CommonUtilBase.SetActiveRecursively(each.gameObject,false);
        }


        // Selecting the total bar recomputes the sums, so time that has run out since the last
        // calculation is reflected.
        if( _bar.isTotal )
        {
            SetTotalBonusParameter();
        }
        m_BuffScrollBarPanel.ScrollReset();
        BuffEffectListScrollSetting();
    }

    /// <summary>
    /// Plays every tween on the window, with the flag passed to each Play call; Awake calls it with
    /// true.
    /// </summary>
    public void SetVisible(bool enable)
    {
        UITweener tween;
        for (int i = 0; i < m_Tweens.Length; i++)
        {
            tween = m_Tweens[i];

            if (tween != null)
            {
                tween.Play(enable);
            }
        }
    }

    /// <summary>
    /// Turns dragging on only when the selected bar has at least BUFF_BAR_SCROLL_NUM rows. For
    /// example, 4 effects and 2 specials give 6, so dragging is on; with 5 it stays off.
    /// </summary>
    void BuffEffectListScrollSetting()
    {
        int cnt = m_SelectStatusEffectBar.SpecialEffectList.Count;
        if( m_SelectStatusEffectBar.EffectList != null )
        {
            cnt += m_SelectStatusEffectBar.EffectList.list.Count;
        }

        m_BuffScrollBarPanel.draggablePanel.enabled = cnt >= BUFF_BAR_SCROLL_NUM;
    }

    /// <summary>
    /// Orders the focus targets as all detail rows, then the close label's parent object, then all
    /// status bars, active or not.
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        foreach (MyPageBuffEffectBar item in m_BuffEffectBarList)
        {
            focusObjs.Add(item.gameObject);
        }

        focusObjs.Add(m_ButtonCloseLabel.transform.parent.gameObject);

        foreach (MyPageStatusEffectBar item in m_StatusBarList)
        {
            focusObjs.Add(item.gameObject);
        }
        return focusObjs;
    }
    /// <summary>
    /// Creates the focus component in scroll view mode over the full list and keeps it, so that
    /// GerBuffInfo can later update its parts.
    /// </summary>
    public void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SCROLL_VIEW, gameObject);
    }

    /// <summary>
    /// Adds one course's bonuses to the running total.
    /// </summary>
    void SetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType courseType)
    {
        totalCourseParam param = GetCourseParam(courseType);
        courseParam += param;
    }
    /// <summary>
    /// Reads one course's bonus values from constant data into a new instance; a const entry that
    /// is not found leaves its field at zero.
    /// </summary>
    totalCourseParam GetCourseParam(MyPageStatusEffectBar.SetShopCourseParameterType courseType)
    {
        totalCourseParam retParam = new totalCourseParam();

        //ドロップ率アップ
        ConstElement dropRate = null;
        //経験値アップ
        ConstElement expRate = null;
        //バッグ上限アップ
        ConstElement bagLimit = null;
        //職業経験値アップ
        ConstElement jobexpRate = null;
        //オークション増加許容数
        ConstElement auctionAdd = null;
        //交易増加許容数
        ConstElement tradeAdd = null;
        //メール添付の投函可能数の増加
        ConstElement mailAdd = null;
        //アイテムボックスの保有可能欄数増加
        ConstElement bagStackAdd = null;
        //倉庫の保有可能欄数増加
        ConstElement warehouseStackAdd = null;
        //ショートカットページ数
        ConstElement shortCutMaxPageAdd = null;

        switch (courseType)
        {
            case MyPageStatusEffectBar.SetShopCourseParameterType.Course300:
                dropRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_300);
                expRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_300);
                bagLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_300);
                jobexpRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_300);
                auctionAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_300);
                tradeAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_300);
                mailAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_300);
                bagStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_300);
                warehouseStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_300);
                break;

            case MyPageStatusEffectBar.SetShopCourseParameterType.Course500:
                dropRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_500);
                expRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_500);
                bagLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_500);
                jobexpRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_500);
                auctionAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_500);
                tradeAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_500);
                mailAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_500);
                bagStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_500);
                warehouseStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_500);
                break;

            case MyPageStatusEffectBar.SetShopCourseParameterType.Course700:
                dropRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_700);
                expRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_700);
                bagLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_700);
                jobexpRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_700);
                auctionAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_700);
                tradeAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_700);
                mailAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_700);
                bagStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_700);
                warehouseStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_700);
                break;

            // Only the all-course case loads a shortcut page entry, so the other courses add
            // nothing to shortCutMaxPage.
            case MyPageStatusEffectBar.SetShopCourseParameterType.CourseAll:
                dropRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DROP_RATE_COURSE_ALL);
                expRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EXP_RATE_COURSE_ALL);
                bagLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_LIMIT_NUM_COURSE_ALL);
                jobexpRate = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.JOBEXP_RATE_COURSE_ALL);
                auctionAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_ALL);
                tradeAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TRADE_ADD_NUM_COURSE_ALL);
                mailAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIL_APPEND_ADD_NUM_COURSE_ALL);
                bagStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.BAG_ITEM_STACK_ADD_COURSE_ALL);
                warehouseStackAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WAREHOUSE_ITEM_STACK_ADD_COURSE_ALL);
                shortCutMaxPageAdd = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SHORTCUT_MAX_PAGE_COURSE_ALL);
                break;
        }

        if (null != dropRate)
        {
            // Each bonus is the integer parse of the const entry's first value.
            retParam.drop = int.Parse(dropRate.value[0]);
        }
        if (null != expRate)
        {
            retParam.exp = int.Parse(expRate.value[0]);
        }
        if (null != bagLimit)
        {
            retParam.bagCapacity = int.Parse(bagLimit.value[0]);
        }
        if (null != jobexpRate)
        {
            retParam.jobexp = int.Parse(jobexpRate.value[0]);
        }
        if (null != auctionAdd)
        {
            retParam.auctionCapacity = int.Parse(auctionAdd.value[0]);
        }
        if (null != tradeAdd)
        {
            retParam.trade = int.Parse(tradeAdd.value[0]);
        }
        if (null != mailAdd)
        {
            retParam.mail = int.Parse(mailAdd.value[0]);
        }
        if (null != bagStackAdd)
        {
            retParam.bagStack = int.Parse(bagStackAdd.value[0]);
        }
        if (null != warehouseStackAdd)
        {
            retParam.warehouseStack = int.Parse(warehouseStackAdd.value[0]);
        }
        if (null != shortCutMaxPageAdd)
        {
            // The shortcut bonus is the gap between the entry's second and first values; for
            // example, values "3" and "5" give 5 - 3 = 2 extra pages.
            retParam.shortCutMaxPage = int.Parse(shortCutMaxPageAdd.value[1]) - int.Parse(shortCutMaxPageAdd.value[0]);
        }

        return retParam;
    }
}
