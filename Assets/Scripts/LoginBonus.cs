/*
 * Runs a login-bonus panel with two views: a list of seven reward bars for consecutive logins, and
 * a total-login grid of 30 chips that a page control pages through. Awake fills the static labels
 * and decides whether the help-book button stays. The Start coroutine then fetches the
 * consecutive-login count and builds the bars, fetches the total-login count and builds the chip
 * grid and its first page, wires gamepad focus links across the built objects, and shows the
 * consecutive view. Clicks reach OnChildClick and are dispatched by object name to switch views,
 * open a chip's message, open help or close. Both close paths make the main UI visible again,
 * undoing what Awake hid.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LoginBonus : UiPanelControl
{
    /// <summary>
    /// These scene-assigned labels' parent objects serve as the focusable buttons in SetFocus and
    /// GetFocusObjList.
    /// </summary>
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_CloseButtonLabel;

    [SerializeField]
    private UILabel m_LoginContinueButtonLabel;
    [SerializeField]
    private UILabel m_LoginTotalButtonLabel;
    [SerializeField]
    private UILabel m_MessageLabel;

    [SerializeField]
    private UISprite m_MessageFrameSp;
    [SerializeField]
    private UISprite m_LoginContinueButtonSp;
    [SerializeField]
    private UISprite m_LoginTotalButtonSp;

    /// <summary>
    /// The two view roots are toggled by ChangeMode so that only one view is visible at a time.
    /// </summary>
    [SerializeField]
    private GameObject m_LoginContinueRootObj;
    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;

    [SerializeField]
    private GameObject m_LoginTotalRootObj;
    [SerializeField]
    private BarPageControl m_BarPageCtrl;
    [SerializeField]
    private UIGrid m_Grid;
    [SerializeField]
    private GameObject m_helpBookButton;
    /// <summary>
    /// Tint for the selected view's tab sprite; the other tab gets DEFAULT_COLOR.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(0x54, 0xff, 0x00, 0xff);
    private readonly Color DEFAULT_COLOR = Color.white;

    /// <summary>
    /// The chip grid is 6 columns by 5 lines, so each page shows 30 days; 12 pages is the minimum
    /// page count, raised in LoadTotalLogin when the master's final day needs more.
    /// </summary>
    private readonly int TOTAL_LOGIN_LIST_COLUMN = 6;
    private readonly int TOTAL_LOGIN_LIST_LINE = 5;
    private readonly int TOTAL_LOGIN_PAGE_MAX = 12;

    /// <summary>
    /// Y scale applied to the message frame in each view.
    /// </summary>
    private readonly float LOGIN_CONTINUE_MESSAGE_BAR_SIZE = 180;
    private readonly float LOGIN_TOTAL_MESSAGE_BAR_SIZE = 150;

    private GameObject m_BarPrefab;
    private GameObject m_ChipPrefab;
    /// <summary>
    /// One slot per consecutive-login day, 1 to 7; a slot stays null when that day has no
    /// configured item.
    /// </summary>
    private GameObject[] m_RewardBars = new GameObject[7];
    private LoginBonusTotalChip[] m_Chips;

    /// <summary>
    /// Total-login gain count after mapping by LoginBonusUtil.GetTotalGainCount and capping to the
    /// last day the pages can show; it drives page choice and highlighting.
    /// </summary>
    private int m_TotalLoginGainCnt;
    /// <summary>
    /// Unmapped gain count from the server, shown in the total-view message and used for the cycle
    /// offset.
    /// </summary>
    private int m_RawTotalLoginGainCnt;

    /// <summary>
    /// Derived from the raw count; when true, displayed day numbers are shifted by whole cycles of
    /// LoginBonusUtil.GetFinalDay.
    /// </summary>
    private bool m_Is2ndCycle;
    
    private Mode m_SelectMode;

    /// <summary>
    /// True while a chip's message window coroutine runs, so OnBackKey does not close the panel
    /// underneath it.
    /// </summary>
    bool m_backEventSkip = false;
    
    //UI_Gamepad用フォーカスオブジェクト
    UIFocusableComponent m_FocusCom;
    HelpBookElement helpBookElement;

    private enum Mode
    {
        LoginContinue = 0,
        LoginTotal = 1,
    }

    //--------------------
    // 関数定義
    //--------------------
    protected override void Awake()
    {
        // The main UI stays hidden for as long as this panel lives; the Close button and the back
        // key each set it visible again.
        base.Awake();
        UIManager.MainUIVisible = false;

        m_BarPrefab = (GameObject)Resources.Load(ResourcePath.BarPrefab);
        m_ChipPrefab = (GameObject)Resources.Load(ResourcePath.ChipPrefab);


        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Str376);
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Str364);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Str0);

        m_LoginContinueButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Str377);
        m_LoginTotalButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Str378);
        m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.Str375);

        // The help-book entry comes from this window's content-invite record, and only when that
        // record is enabled; otherwise helpBookElement stays null and the button is hidden.
        System.Nullable<ContentInviteElement> select_data = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WindowName_LoginBonus) ;
        if (select_data != null)
        {
            ContentInviteElement d = select_data.Value ;
            if (d.isEnable)
            {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(d.help_book_id);
            }
        }

        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }

        InfoUpdate();
    }

    //--------------------
    // 開始処理
    //--------------------
    IEnumerator Start()
    {
        // Order matters here: the bars and chips must exist before SetFocus links them, and
        // ChangeMode needs m_Chips for its page calculation. The total root starts hidden so that
        // only the consecutive view is seen while loading.
        m_LoginTotalRootObj.SetActive(false);

        yield return InfoUpdate();
        yield return LoadTotalLogin();

        SetFocus();
        ChangeMode(Mode.LoginContinue);
    }

    /// <summary>
    /// Shows a connecting dialog while the server reports the gain count, then creates one bar per
    /// configured day up to seven. A day counts as received when its number is at most the mapped
    /// count; a count of 3 marks days 1 to 3 received and days 4 to 7 not. Each bar shows the
    /// item's name with a quantity of 1.
    /// </summary>
    IEnumerator InfoUpdate()
    {
        //通信ダイアログ作成
        CommonUtilBase.CreateConnectDialog();

        int total_gain = 0;
        yield return CommonApi.EverydayLoginGetInfoStart(
            delegate (int gain, int login)
            {
                total_gain = gain;
            }
        );

        int bonus_day = LoginBonusUtil.GetGainCount(total_gain);

        for (int i = 0; i < m_RewardBars.Length; i++)
        {
            bool get = false;
            if (bonus_day >= i + 1)
            {
                get = true;
            }

            int item_id = GlobalResources.GLOBAL_RESOURCES.constData.GetEverydayLoginBonus(i + 1);
            if (item_id > 0)
            {
                ItemElement item_data = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id);
                GameObject barObj = ChatWindowExec.CreatePreUI(this.m_BarPrefab, this.m_ScrollBarPanel.BarRoot.transform);
                if (barObj != null)
                {
                    LoginRewardBar script = barObj.GetComponent<LoginRewardBar>();
                    script.SetInfo(i + 1, item_data.jpName, 1, get);
                    m_RewardBars[i] = barObj;
                    m_ScrollBarPanel.AddBar(barObj);
                }
            }
        }

        // The scroll position is reset after all bars are added so that the list starts at the
        // top.
        m_ScrollBarPanel.ScrollReset();

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// Fetches the total-login count, builds one 30-chip grid, sizes the page control and shows the
    /// page holding the latest earned day. The same chips are refilled on every page change.
    /// Returns at once if the chip prefab failed to load, leaving m_Chips unset.
    /// </summary>
    IEnumerator LoadTotalLogin()
    {
        if (m_ChipPrefab == null)
        {
            yield break;
        }

        CommonUtilBase.CreateConnectDialog();

        // Defaults that apply if the callback never runs: one day earned, first cycle.
        m_TotalLoginGainCnt = 1;
        m_RawTotalLoginGainCnt = 1;
        m_Is2ndCycle = false;

        //総ログイン数の取得
        yield return CommonApi.TotalLoginGetInfoStart(
            delegate (int gain_count, int login_count)
            {
                m_TotalLoginGainCnt = LoginBonusUtil.GetTotalGainCount(gain_count);
                m_RawTotalLoginGainCnt = gain_count;
                m_Is2ndCycle = LoginBonusUtil.Is2ndCycle(m_RawTotalLoginGainCnt);
            }
        );

        CommonUtilBase.DeleteConnectDialog();

        m_Grid.maxPerLine = TOTAL_LOGIN_LIST_COLUMN;
        m_Chips = new LoginBonusTotalChip[TOTAL_LOGIN_LIST_COLUMN * TOTAL_LOGIN_LIST_LINE];
        for (int i = 0; i < m_Chips.Length; ++i)
        {
            GameObject chipObj = ChatWindowExec.CreatePreUI(m_ChipPrefab, m_Grid.transform);
            if (chipObj != null)
            {
                // Each chip gets a UiComponentControl pointing at this panel so that its clicks
                // reach OnChildClick.
                UiComponentControl comp = chipObj.AddComponent<UiComponentControl>();
                comp.panelControll = this;

                m_Chips[i] = chipObj.GetComponent<LoginBonusTotalChip>();
            }
        }
        
        m_Grid.Reposition();
        m_BarPageCtrl.MaxPage = TOTAL_LOGIN_PAGE_MAX;

        //マスタロード
        LoginBonussElement max_data = GlobalResources.GLOBAL_RESOURCES.loginBonussData.getFinalDay();
        if (max_data != null)
        {
            // Integer division: a final day of 400 gives 400 / 30 = 13 pages, raising MaxPage from
            // 12 to 13; a final day of 359 gives 11 and leaves it at 12.
            int maxPage = max_data.day / m_Chips.Length;
            if (m_BarPageCtrl.MaxPage < maxPage)
            {
                m_BarPageCtrl.MaxPage = maxPage;
            }
        }

        // Caps the count at the last day any page can show, for example 12 pages × 30 = 360.
        int find_day = m_BarPageCtrl.MaxPage * m_Chips.Length;
        if (m_TotalLoginGainCnt > find_day)
        {
            m_TotalLoginGainCnt = find_day;
        }

        // Page of the latest earned day: a count of 45 gives ceil(45 / 30) = 2, while a count of
        // 30 stays on page 1.
        int page = Mathf.CeilToInt((float)m_TotalLoginGainCnt / (float)m_Chips.Length);
        TotalLogin_ChangePage(page);

        // Assigned after the first page is drawn, so later page-control changes redraw through the
        // same method.
        m_BarPageCtrl.UpdateFunc = this.TotalLogin_ChangePage;
    }

    /// <summary>
    /// Registers the base focus order from GetFocusObjList, then overrides directional moves with
    /// explicit links for the 5×6 chip grid, the three page controls below it and the close button.
    /// The cancel key moves focus to the close button instead of closing.
    /// </summary>
    private void SetFocus()
    {
        List<GameObject> objList = GetFocusObjList();

        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(objList.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject);

        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_CloseButtonLabel.gameObject.transform.parent.gameObject, false);
        };

        List<UIFocusableItemLinkElem> itemLinkList = new List<UIFocusableItemLinkElem>();

        // Clamping keeps neighbour indexes inside 0..29; edge lines and columns are handled by the
        // branches below, so the clamped values there go unused.
        int last_data_index = m_Chips.Length - 1;

        GameObject close_obj = m_CloseButtonLabel.gameObject.transform.parent.gameObject;
        GameObject total_button_obj = m_LoginTotalButtonLabel.gameObject.transform.parent.gameObject;

        // トータルログインのチップ
        for (int y = 0; y < TOTAL_LOGIN_LIST_LINE; ++y)
        {
            for (int x = 0; x < TOTAL_LOGIN_LIST_COLUMN; ++x)
            {
                int index_data = Mathf.Clamp(value: y * TOTAL_LOGIN_LIST_COLUMN + x, min: 0, max: last_data_index);
                int index_up = Mathf.Clamp((y - 1) * TOTAL_LOGIN_LIST_COLUMN + x, 0, last_data_index);
                int index_down = Mathf.Clamp((y + 1) * TOTAL_LOGIN_LIST_COLUMN + x, 0, last_data_index);
                int index_right = Mathf.Clamp(y * TOTAL_LOGIN_LIST_COLUMN + x + 1, 0, last_data_index);
                int index_left = Mathf.Clamp(y * TOTAL_LOGIN_LIST_COLUMN + x - 1, 0, last_data_index);

                GameObject data_obj = m_Chips[index_data].gameObject;
                GameObject up_obj = null;
                GameObject down_obj = null;
                GameObject right_obj = null;
                GameObject left_obj = null;

                // 上
                if (y == 0)
                {
                    // The top line of chips moves up to the total-login tab button.
                    up_obj = total_button_obj;
                }
                else
                {
                    up_obj = m_Chips[index_up].gameObject;
                }

                // 下
                if (y != TOTAL_LOGIN_LIST_LINE - 1)
                {
                    down_obj = m_Chips[index_down].gameObject;
                }
                else if (x < (TOTAL_LOGIN_LIST_COLUMN / 3))
                {
                    // On the bottom line the six columns split into thirds: columns 0–1 move down
                    // to the left arrow, 2–3 to the page input and 4–5 to the right arrow.
                    down_obj = m_BarPageCtrl.LeftArrowObject;
                }
                else if (x < ((TOTAL_LOGIN_LIST_COLUMN / 3) * 2))
                {
                    down_obj = m_BarPageCtrl.PageInputObject;
                }
                else
                {
                    down_obj = m_BarPageCtrl.RightArrowObject;
                }

                // 右
                if (x != TOTAL_LOGIN_LIST_COLUMN - 1)
                {
                    right_obj = m_Chips[index_right].gameObject;
                }

                // 左
                if (x != 0)
                {
                    left_obj = m_Chips[index_left].gameObject;
                }
                else if (y >= TOTAL_LOGIN_LIST_LINE / 2)
                {
                    left_obj = close_obj;
                }
                else
                {
                    left_obj = total_button_obj;
                }

                itemLinkList.Add(new UIFocusableItemLinkElem(data_obj, up_obj, down_obj, right_obj, left_obj));
            }
        }

        // ページ移動部
        int column_third = TOTAL_LOGIN_LIST_COLUMN / 3;
        {
            // Each page control moves up to the bottom-line chip at the start of its third,
            // indexes 24, 26 and 28; all three move down to close.
            int index_left_arrow = Mathf.Clamp((TOTAL_LOGIN_LIST_LINE - 1) * TOTAL_LOGIN_LIST_COLUMN + column_third * 0, 0, last_data_index);
            GameObject up_obj = m_Chips[index_left_arrow].gameObject;

            itemLinkList.Add(new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject,
                                                        up_obj,
                                                        close_obj,
                                                        m_BarPageCtrl.PageInputObject,
                                                        close_obj));
        }
        {
            int index_page_input = Mathf.Clamp((TOTAL_LOGIN_LIST_LINE - 1) * TOTAL_LOGIN_LIST_COLUMN + column_third, 0, last_data_index);
            GameObject up_obj = m_Chips[index_page_input].gameObject;

            itemLinkList.Add(new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject,
                                                        up_obj,
                                                        close_obj,
                                                        m_BarPageCtrl.RightArrowObject,
                                                        m_BarPageCtrl.LeftArrowObject));
        }
        {
            int index_right_arrow = Mathf.Clamp((TOTAL_LOGIN_LIST_LINE - 1) * TOTAL_LOGIN_LIST_COLUMN + column_third * 2, 0, last_data_index);
            GameObject up_obj = m_Chips[index_right_arrow].gameObject;

            itemLinkList.Add(new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject,
                                                        up_obj,
                                                        close_obj,
                                                        close_obj,
                                                        m_BarPageCtrl.PageInputObject));
        }

        // 戻るボタン
        {
            // Close moves up or right to the left arrow; down and left get no link.
            itemLinkList.Add(new UIFocusableItemLinkElem(close_obj,
                                                        m_BarPageCtrl.LeftArrowObject,
                                                        null,
                                                        m_BarPageCtrl.LeftArrowObject,
                                                        null));
        }

        for (int i = 0; i < itemLinkList.Count; ++i)
        {
            m_FocusCom.AddItemLinkElem(itemLinkList[i]);
        }
    }
    
    ///
    /// フォーカス対象
    /// 左右メニュー　→　報酬リスト　→　トータルログイン　→　ページ移動部　→　戻るボタン
    ///
    private List<GameObject> GetFocusObjList()
    {
        // The list order sets the base focus order: the two tab buttons, the seven reward-bar
        // slots, the 30 chips, the page control's objects, then close.
        List<GameObject> focusObj = new List<GameObject>();

        // 左メニュー
        focusObj.Add(m_LoginContinueButtonLabel.gameObject.transform.parent.gameObject);
        // 右メニュー
        focusObj.Add(m_LoginTotalButtonLabel.gameObject.transform.parent.gameObject);

        GameObject[] targetArray = m_RewardBars;
        for (int i = 0; i < targetArray.Length; ++i)
        {
            GameObject data_obj = targetArray[i];
            focusObj.Add(data_obj);
        }

        for (int j = 0; j < m_Chips.Length; ++j)
        {
            focusObj.Add(m_Chips[j].gameObject);
        }

        // 左右メニュー移動部
        focusObj.AddRange(m_BarPageCtrl.GetFocusObjList());

        // 戻るボタン
        focusObj.Add(m_CloseButtonLabel.gameObject.transform.parent.gameObject);

        return focusObj;
    }

    //////////////////////////
    // 表示モード切り替え
    private void ChangeMode(Mode _mode)
    {
        // Both branches set the tab colours, toggle the roots, set the right title and the
        // message, and scale the message frame; any other mode changes only m_SelectMode.
        m_SelectMode = _mode;

        // ログイン継続用
        if (m_SelectMode == Mode.LoginContinue)
        {
            // 左右ボタンの色変更
            m_LoginContinueButtonSp.color = SELECT_COLOR;
            m_LoginTotalButtonSp.color = DEFAULT_COLOR;

            // ログイン継続用表示
            m_LoginContinueRootObj.SetActive(true);

            // トータル用非表示
            m_LoginTotalRootObj.SetActive(false);

            // 右上のボタンのタイトル変更
            m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Str364);

            // メッセージ
            m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.Str375);
            m_MessageFrameSp.transform.SetLocalScaleY(LOGIN_CONTINUE_MESSAGE_BAR_SIZE);
        }
        // トータルログイン用
        else if (m_SelectMode == Mode.LoginTotal)
        {
            // 左右ボタンの色変更
            m_LoginContinueButtonSp.color = DEFAULT_COLOR;
            m_LoginTotalButtonSp.color = SELECT_COLOR;

            // ログイン継続用非表示
            m_LoginContinueRootObj.SetActive(false);

            // トータル用は表示
            m_LoginTotalRootObj.SetActive(true);

            // 右上のボタンのタイトル変更
            m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Str379);

            // メッセージ
            m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.Str380) + m_RawTotalLoginGainCnt + StringTable.GetStringTable(StringTable.TableData.Str381);
            // The message above embeds the raw server count, not the capped one.
            m_MessageFrameSp.transform.SetLocalScaleY(LOGIN_TOTAL_MESSAGE_BAR_SIZE);

            //最終ページから表示
            int page = Mathf.CeilToInt((float)m_TotalLoginGainCnt / (float)m_Chips.Length);
            TotalLogin_ChangePage(page);
        }
    }

    /// <summary>
    /// Clamps the page to 1..MaxPage, so 0 shows page 1 and 20 shows the last page. Each chip gets
    /// day = (page - 1) × 30 + slot + 1, so slot 0 on page 2 is day 31. The chip whose day equals
    /// the gain count plus one is selected; a count of 45 selects day 46.
    /// </summary>
    private void TotalLogin_ChangePage(int _page)
    {
        _page = Mathf.Clamp(_page, 1, m_BarPageCtrl.MaxPage);
        int first_index_offset;

        m_BarPageCtrl.NowPage = _page;

        if (m_Is2ndCycle)
        {
            int finalDay = LoginBonusUtil.GetFinalDay();
            // This counts the cycles already completed. With a final day of 400, a raw count of
            // 400 gives 399 / 400 = 0 and a count of 401 gives 1, which shifts displayed days by
            // 400. The division is integer before FloorToInt sees it.
            first_index_offset = Mathf.FloorToInt((m_RawTotalLoginGainCnt - 1) / finalDay);
        }
        else
        {
            first_index_offset = 0;
        }
        
        for (int i = 0; i < m_Chips.Length; ++i)
        {

            int day = (_page - 1) * m_Chips.Length + (i + 1);
            // Only the displayed Day carries the cycle offset; the master lookup and SetBonusInfo
            // below use the unshifted day.
            m_Chips[i].Day = day + first_index_offset * LoginBonusUtil.GetFinalDay();
            m_Chips[i].Select_Set(day == m_TotalLoginGainCnt + 1);

            LoginBonussElement data = GlobalResources.GLOBAL_RESOURCES.loginBonussData.find(day) ;
            m_Chips[i].SetBonusInfo(data, day, m_TotalLoginGainCnt, m_Is2ndCycle);
        }
    }

    /// <summary>
    /// Static, so it runs without a panel instance. It maps the server total to a day with
    /// GetGainCount and, if that day has an item, shows a yellow gain window naming the item with a
    /// quantity of 1. It shows nothing when the day has no item.
    /// </summary>
    public static void ShowBornusMessage(int total_gain)
    {
        // 報酬の情報は「gain_count」から取得
        int gain_count = LoginBonusUtil.GetGainCount(total_gain);

        int item_id = GlobalResources.GLOBAL_RESOURCES.constData.GetEverydayLoginBonus(gain_count);
        if (item_id > 0)
        {
            ItemElement item_data = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id);

            // The lookup key is the Str0 string with gain_count + 2 appended as text.
            string str = StringTable.StringTableGetValue(StringTable.GetStringTable(StringTable.TableData.Str0) + (gain_count + 2));

            GainItemWindow.ShowGainItemWindow(
                str + 
                StringTable.GetStringTable(StringTable.TableData.Str373) + 
                "ﾌ:b::b::b ﾌ" + item_data.jpName + "ﾌ:b::b::b ﾌ" +
                "1" +
                StringTable.GetStringTable(StringTable.TableData.Str387) + 
                StringTable.GetStringTable(StringTable.TableData.Str374), false, Color.yellow);
        }
    }

    //////////////////////////////
    // ボタンが押されたとき
    public override void OnChildClick(GameObject component)
    {
        // Dispatches on the clicked object's name; any other object is treated as a chip if it
        // carries LoginBonusTotalChip, and ignored otherwise.
        if (component == null)
        {
            return;
        }

        string name = component.name;

        // ログイン継続ボタン押した
        if (name == "LoginContinueButton")
        {
            ChangeMode(Mode.LoginContinue);
        }
        // トータルログインボタン押した
        else if (name == "LoginTotalButton")
        {
            ChangeMode(Mode.LoginTotal);
        }
        else if (name == "Close")
        {
            UIManager.MainUIVisible = true;

            // DestroyImmediate removes the panel at once, so nothing may touch its fields after
            // this.
            DestroyImmediate(this.gameObject);
        }
        else if (name == "HelpBook")
        {
            OnClickHelpBook();
        }
        else
        {
            LoginBonusTotalChip chip = component.GetComponent<LoginBonusTotalChip>();
            if (chip != null)
            {
                // The back key stays blocked until the chip's message window coroutine calls back.
                this.m_backEventSkip = true;
                StartCoroutine(chip.OpenLoginBonusMessageWindow(delegate
                {
                    this.m_backEventSkip = false;
                }));
            }
        }
    }

    /// <summary>
    /// Hides the panel while the help content is open and reactivates it from the callback,
    /// whatever result that reports; does nothing without a help-book entry.
    /// </summary>
    private void OnClickHelpBook()
    {
        if (helpBookElement == null)
        {
            return;
        }

        this.gameObject.SetActive(false);
        HelpContentExec helpContentExec = HelpContentExec.Create(delegate(bool res)
        {
            this.gameObject.SetActive(true);
        }, helpBookElement);
    }

    /// <summary>
    /// Takes the same close path as the Close button, but is skipped while a chip message window is
    /// open.
    /// </summary>
    public override void OnBackKey()
    {
        if (this.m_backEventSkip)
        {
            return;
        }
        UIManager.MainUIVisible = true;

        DestroyImmediate(this.gameObject);
    }
}
