/*
 * Drives the in-game chat window. Awake builds three fixed-phrase lists from a prefab. Start
 * restores the saved layout form and subscribes to chat data events. Child clicks run through the
 * OnClickTask coroutine. WindowOpenClose cycles the window through three forms by playing scale
 * tweens and stores the chosen form in PlayerPrefs under "ChatWindowUI". Five open flags record
 * which pull-down lists are shown, and each toggle method flips its own flag; the fixed-list
 * toggles flip theirs only after the tween stops, so callers chain them with yield return.
 * isButtonClick keeps these coroutines from overlapping, and Update toggles the say list one frame
 * after sayPopReserve is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public partial class ChatWindowExec : IChatWindow
{
    /// <summary>
    /// Label scale used by ChangeRemarkType for every remark type except TWITTER, which uses the
    /// smaller m_SayListLabelTwitterScale below.
    /// </summary>
    [SerializeField]
    private Vector3 m_SayListLabelDefaultScale = new Vector3(25f, 25f, 0f);
    [SerializeField]
    private Vector3 m_SayListLabelTwitterScale = new Vector3(21f, 21f, 0f);
    /// <summary>
    /// Backing field for Visible; writing through the property also shows or hides every child
    /// object.
    /// </summary>
    private bool visible;
    [SerializeField]
    private UISprite m_Window;
    [SerializeField]
    private GameObject m_HarvestButtonObj;
    [SerializeField]
    private UILabel m_SayListLabel;
    [SerializeField]
    private TweenScale m_TextTweenScale;
    [SerializeField]
    private TweenScale m_TweenScale;
    [SerializeField]
    private TweenScale m_FixedScale;
    [SerializeField]
    private TweenScale m_SayListTweenScale;
    [SerializeField]
    private TweenScale m_DispListTweenScale;
    [SerializeField]
    private TweenScale m_FixedOneListTweenScale;
    [SerializeField]
    private TweenScale m_FixedTwoListTweenScale;
    [SerializeField]
    private TweenScale m_FixedThreeListTweenScale;
    [SerializeField]
    private ScrollBarPanel_lambda m_OneScrollBarPanel;
    [SerializeField]
    private ScrollBarPanel_lambda m_TwoScrollBarPanel;
    [SerializeField]
    private ScrollBarPanel_lambda m_ThreeScrollBarPanel;
    [SerializeField]
    private UIPanel m_clipPanel;
    [SerializeField]
    private BoxCollider m_drag_collider;
    [SerializeField]
    private UIScrollBar m_scroll;
    [SerializeField]
    private UISprite m_sliderBack;
    [SerializeField]
    private GameObject SpeechButtonObject;
    [SerializeField]
    private GameObject DispButtonObject;
    [SerializeField]
    private GameObject SayButtonObject;
    [SerializeField]
    private GameObject FixedOneButtonObject;
    [SerializeField]
    private GameObject FixedTwoButtonObject;
    [SerializeField]
    private GameObject FixedThreeButtonObject;
    [SerializeField]
    private UILabel m_DummyLabel;
    /// <summary>
    /// Number of bars RegistSettingBar creates per fixed list; it reads that many entries from each
    /// default string array.
    /// </summary>
    [SerializeField]
    private int m_BarItemMax;
    [SerializeField]
    private ChatLogTextWindow m_chat_log_window;
    [SerializeField]
    private DispListButton[] m_disp_buttons;
    /// <summary>
    /// Current layout form. Start loads it from PlayerPrefs, WindowOpenClose advances and saves it,
    /// and PosSet reads it.
    /// </summary>
    public ChatWindowExec.ChatWindowUI m_chatWindowUI;
    /// <summary>
    /// Each open flag is flipped by its matching toggle method (SayListTweenOpen,
    /// DispListTweenOpen, FixedOneListOpen and so on), so a flag is true while its list is open and
    /// false while it is closed.
    /// </summary>
    private bool m_sayListOpenFlag;
    private bool m_dispListOpenFlag;
    private bool m_fixedOneListOpenFlag;
    private bool m_fixedTwoListOpenFlag;
    private bool m_fixedThreeListOpenFlag;
    public string m_playerName;
    /// <summary>
    /// Set to request a say-list toggle; Update performs it on the next frame and SayListTweenOpen
    /// clears it.
    /// </summary>
    public bool sayPopReserve;
    private bool sayPopingFlag;
    /// <summary>
    /// Busy guard shared by the harvest button, the three fixed buttons and phrase bars. The code
    /// that sets it clears it again when its coroutine or call finishes, so clicks of these kinds
    /// are ignored meanwhile.
    /// </summary>
    private bool isButtonClick;
    [SerializeField]
    private UILabel[] WordingLabels;
    public UIFocusableComponent m_SayFocus;
    public UIFocusableComponent m_DispFocus;
    /// <summary>
    /// Bars for the three fixed-phrase lists. They are filled in Awake by RegistSettingBar and
    /// refreshed by LoadFixedString.
    /// </summary>
    public List<FixedChatBar> m_OneList;
    public List<FixedChatBar> m_TwoList;
    public List<FixedChatBar> m_ThreeList;
    /// <summary>
    /// Harvest button position captured in Awake; PosSet offsets from it so repeated scale changes
    /// do not accumulate.
    /// </summary>
    private Vector3 m_HarvestButtonObjOriginalPossition;
    /// <summary>
    /// Chat log position captured in Awake; MoveChatLogWindow offsets from it and
    /// ResetChatLogWindowPosition returns to it.
    /// </summary>
    private Vector3 m_default_chat_log_window_position;

    /// <summary>
    /// Setting this always calls ChatWindowOnOff, even if the value does not change.
    /// </summary>
    public override bool Visible
    {
        get => 
            visible;
        set
        {
            visible = value;
            ChatWindowOnOff(visible);
        }
    }

    public string SayListLabelSet
    {
        set
        {
            m_SayListLabel.text = value;
        }
    }

    /// <summary>
    /// Shortcuts to shared game systems, read on every access rather than cached.
    /// </summary>
    private RemarkWindow m_remark_window =>
        GameSystem.inst.remark_window;

    private FixedChatManager fixedChatManager =>
        GameSystem.inst.fixedChatManager;

    private FixedChatListAcquisiton fixedChatListAcquisiton =>
        GameSystem.inst.fixedChatListAcquisiton;

    public bool sayListOpenFlag =>
        m_sayListOpenFlag;

    public override Vector3 ChatLogWindowPos =>
        m_chat_log_window.transform.localPosition;

    /// <summary>
    /// True while any of the five pull-down lists is flagged open.
    /// </summary>
    public override bool IsOpenList
    {
        get
        {
            return m_sayListOpenFlag || m_dispListOpenFlag || m_fixedOneListOpenFlag || m_fixedTwoListOpenFlag || m_fixedThreeListOpenFlag;
        }
    }

    /// <summary>
    /// Reports the x scale of the window sprite as the log window width.
    /// </summary>
    public override float logWindowWidth =>
        m_Window.transform.localScale.x;

    /// <summary>
    /// Initialises the window once: it labels the buttons, creates the fixed-phrase bars, attaches
    /// click handlers, positions the window and builds the focus groups. SetFocus runs after the
    /// say and display lists exist because it gathers their children.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Starts the fixed-form tween in reverse so that the fixed layout begins collapsed.
        m_FixedScale.Play(false);
        m_SayListTweenScale.enabled = false;
        // The same list-registration call is repeated for the display button labels further down.
        UILabel[] componentsInChildren = SayButtonObject.GetComponentsInChildren<UILabel>();
        Chat.SetLabelButtonList(componentsInChildren);
        FixedChatListAcquisiton acquisiton = new FixedChatListAcquisiton();
        string[] defaultFixedStrings1 = acquisiton.GetDefaultFixedStrings1();
        string[] defaultFixedStrings2 = acquisiton.GetDefaultFixedStrings2();
        string[] defaultFixedStrings3 = acquisiton.GetDefaultFixedStrings3();
        WordingLabels[0].text = StringTable.GetStringTable(StringTable.TableData.Fixed_Say);
        m_OneList = new List<FixedChatBar>(defaultFixedStrings1.Length);
        m_TwoList = new List<FixedChatBar>(defaultFixedStrings2.Length);
        m_ThreeList = new List<FixedChatBar>(defaultFixedStrings3.Length);
        WordingLabels[1].text = StringTable.GetStringTable(StringTable.TableData.Fixed_DispLog);
        FixedOneButtonObject.transform.Find("Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.ChatDisp_Fixed_1);
        FixedTwoButtonObject.transform.Find("Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.ChatDisp_Fixed_2);
        FixedThreeButtonObject.transform.Find("Label").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.ChatDisp_Fixed_3);
        componentsInChildren = DispButtonObject.GetComponentsInChildren<UILabel>();
        Chat.SetLabelButtonList(componentsInChildren);
        this.m_DispListTweenScale.enabled = false;
        this.m_FixedOneListTweenScale.enabled = false;
        this.m_FixedTwoListTweenScale.enabled = false;
        this.m_FixedThreeListTweenScale.enabled = false;
        // One prefab is shared by all three fixed lists.
        GameObject original = (GameObject) Resources.Load("InGameUI/Window/Chat/SayList");
        // Passed by reference, so the bar numbering carries on across lists. With m_BarItemMax =
        // 10, the first list shows 1–10, the second 11–20 and the third 21–30.
        int initial_girl = 1;
        this.RegistSettingBar(ref this.m_OneScrollBarPanel, ref defaultFixedStrings1, ref this.m_OneList, ref initial_girl, ref original);
        this.RegistSettingBar(ref this.m_TwoScrollBarPanel, ref defaultFixedStrings2, ref this.m_TwoList, ref initial_girl, ref original);
        this.RegistSettingBar(ref this.m_ThreeScrollBarPanel, ref defaultFixedStrings3, ref this.m_ThreeList, ref initial_girl, ref original);
        SpeechButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        DispButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        SayButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        FixedOneButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        FixedTwoButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        FixedThreeButtonObject.AddComponent<UiComponentControl>().panelControll = this;
        Transform parent = this.m_Window.transform.parent;
        float uIRootWidth = GameSystemBase.UIRootWidth;
        Vector3 localScale = this.m_Window.transform.localScale;
        Vector3 localPosition = parent.localPosition;
        // Places the window's parent at the right edge. For example, with a UI root width of 1280
        // and a window x scale of 400, x = 640 − 200 − 230 = 210. The y position drops by 40.
        parent.localPosition = new Vector3((uIRootWidth * 0.5f) - (localScale.x * 0.5f) - 230f, localPosition.y - 40f, localPosition.z);
        TransformExtend.AddLocalPosZ(this.m_Window.transform, 28f);
        // Must be read before PosSet runs, because PosSet moves the button relative to this value.
        this.m_HarvestButtonObjOriginalPossition = this.m_HarvestButtonObj.transform.localPosition;
        this.SetFocus();
        this.m_DummyLabel.enabled = false;
        this.m_default_chat_log_window_position = this.m_chat_log_window.gameObject.transform.localPosition;
    }

    /// <summary>
    /// Starts hidden. The saved form is restored if present; otherwise the current default is
    /// saved, so later reads always find the key.
    /// </summary>
    private void Start()
    {
        this.ChatWindowOnOff(false);
        if (PlayerPrefs.HasKey("ChatWindowUI"))
        {
            this.m_chatWindowUI = (ChatWindowExec.ChatWindowUI) PlayerPrefs.GetInt("ChatWindowUI");
        }
        else
        {
            PlayerPrefs.SetInt("ChatWindowUI", (int) this.m_chatWindowUI);
        }
        // The log is refilled whenever the display log changes. It is also filled once now from
        // the current data.
        chatDatas.onDispLogChanged.AddListener(new UnityEngine.Events.UnityAction<ChatLogTextBar.BarMetaData[]>(this.SetLog));
        this.m_chat_log_window.SetAllLogs(chatDatas.displayDatas);
        // Each display button is on when its category bit is set in the mask. For example, mask 5
        // (binary 101) turns on a button whose bit is 4 and turns off a button whose bit is 2.
        for (int i = this.m_disp_buttons.Length - 1; i >= 0; i--)
        {
            this.m_disp_buttons[i].dispOnOffFlag = (chatDatas.displayBitMask & this.m_disp_buttons[i].category_bit) > 0;
        }
        // The checker is initialised before the remark type is applied, and the current values are
        // pushed before the change listeners are added.
        chatDatas.remarkTypeDisableChecker.Init();
        this.SetDisplayMask(chatDatas.displayBitMask);
        this.ChangeRemarkType(chatDatas.remarkType);
        chatDatas.onChatRemarkTypeChanged.AddListener(new UnityEngine.Events.UnityAction<ChatType>(this.ChangeRemarkType));
        chatDatas.onChatDispTypeChanged.AddListener(new UnityEngine.Events.UnityAction<ChatType, bool>(this.DispTypeChange));
    }

    /// <summary>
    /// The say list is toggled here rather than in the click handler. So a Say click opens or
    /// closes the list on the following frame, after any other open lists have been closed.
    /// </summary>
    private void Update()
    {
        if (this.sayPopingFlag)
        {
            this.sayPopReserve = false;
        }
        else if (this.sayPopReserve)
        {
            this.SayListTweenOpen();
        }
        this.UpdatefixedphraseColor();
    }

    private void OnDestroy()
    {
        // A new delegate for the same target and method compares equal, so these calls remove the
        // listeners added in Start.
        chatDatas.onDispLogChanged.RemoveListener(new UnityEngine.Events.UnityAction<ChatLogTextBar.BarMetaData[]>(this.SetLog));
        chatDatas.onChatRemarkTypeChanged.RemoveListener(new UnityEngine.Events.UnityAction<ChatType>(this.ChangeRemarkType));
        chatDatas.onChatDispTypeChanged.RemoveListener(new UnityEngine.Events.UnityAction<ChatType, bool>(this.DispTypeChange));
    }

    public override void OnChildClick(GameObject component)
    {
        // Clicks are ignored while the game is paused; otherwise each click runs as its own
        // coroutine.
        if (!PauseFilter.isPause)
        {
            base.StartCoroutine(this.OnClickTask(component));
        }
    }

    /// <summary>
    /// Dispatches a click by comparing the object with each known button in turn. Any other object
    /// is treated as a possible fixed-phrase bar.
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        // Advances the layout form. isButtonClick stays set until WindowOpenClose finishes, so
        // repeated clicks are ignored during the animation.
        if (component == this.m_HarvestButtonObj)
        {
            if (!this.isButtonClick)
            {
                this.isButtonClick = true;
                yield return this.WindowOpenClose(true);
            }
        }
        else if (component == this.SpeechButtonObject)
        {
            // The remark window is not opened in portrait mode.
            if (!PortraitMode.instance)
            {
                this.m_remark_window.StartWindow(null);
            }
        }
        else if (component == this.SayButtonObject)
        {
            // Always reserved, so Update toggles the say list whether it is open or closed. The
            // steps below run only when opening it.
            this.sayPopReserve = true;
            // Before the say list opens, the code closes any other open list, closes the main menu
            // and gives keyboard focus to the say list.
            if (!this.m_sayListOpenFlag)
            {
                if (this.m_dispListOpenFlag)
                {
                    this.DispListTweenOpen();
                }
                if (this.m_fixedOneListOpenFlag)
                {
                    yield return this.FixedOneListOpen();
                }
                if (this.m_fixedTwoListOpenFlag)
                {
                    yield return this.FixedTwoListOpen();
                }
                if (this.m_fixedThreeListOpenFlag)
                {
                    yield return this.FixedThreeListOpen();
                }
                this.CloseMainMenu();
                this.ReqSayFocus();
            }
        }
        else if (component == this.DispButtonObject)
        {
            if (!this.m_dispListOpenFlag)
            {
                this.CloseMainMenu();
                this.ReqDispFocus();
            }
            // Toggles every time: a click opens a closed list or closes an open one. Focus and
            // menu closing happen only when opening.
            this.DispListTweenOpen();
        }
        else if (component == this.FixedOneButtonObject)
        {
            // Steps through the inner coroutine by hand and passes each yielded value on, so this
            // coroutine ends only when the list animation has finished.
            if (!this.isButtonClick)
            {
                IEnumerator oneFocus = this.OneButtonFocus();
                while (oneFocus.MoveNext())
                {
                    yield return oneFocus.Current;
                }
            }
        }
        else if (component == this.FixedTwoButtonObject)
        {
            if (!this.isButtonClick)
            {
                IEnumerator twoFocus = this.TwoButtonFocus();
                while (twoFocus.MoveNext())
                {
                    yield return twoFocus.Current;
                }
            }
        }
        else if (component == this.FixedThreeButtonObject)
        {
            if (!this.isButtonClick)
            {
                IEnumerator threeFocus = this.ThreeButtonFocus();
                while (threeFocus.MoveNext())
                {
                    yield return threeFocus.Current;
                }
            }
        }
        else if (component != null)
        {
            // Sends the bar's phrase only when remarks are enabled and no other click is in
            // progress. The guard is set and cleared around a single synchronous call.
            FixedChatBar bar = component.GetComponent<FixedChatBar>();
            if (bar != null && this.fixedChatManager.remark_enabled && !this.isButtonClick)
            {
                this.isButtonClick = true;
                this.fixedChatManager.Remark(bar.FixedString, null);
                this.isButtonClick = false;
            }
        }
    }

    /// <summary>
    /// Closes every list that is currently open; each helper toggles, so only lists whose flag is
    /// set are passed to them.
    /// </summary>
    public override void OnBackKey()
    {
        if (this.m_dispListOpenFlag)
        {
            this.DispListTweenOpen();
        }
        if (this.m_sayListOpenFlag)
        {
            this.SayListTweenOpen();
        }
        if (this.m_fixedOneListOpenFlag)
        {
            base.StartCoroutine(this.FixedOneListOpen());
        }
        if (this.m_fixedTwoListOpenFlag)
        {
            base.StartCoroutine(this.FixedTwoListOpen());
        }
        if (this.m_fixedThreeListOpenFlag)
        {
            base.StartCoroutine(this.FixedThreeListOpen());
        }
    }

    public override void SetLog(ChatLogTextBar.BarMetaData[] meta_data)
    {
        this.m_chat_log_window.SetAllLogs(meta_data);
    }

    /// <summary>
    /// Updates only the display buttons whose chat type matches; more than one button may match.
    /// </summary>
    public override void DispTypeChange(ChatType type, bool visible)
    {
        for (int i = this.m_disp_buttons.Length - 1; i >= 0; i--)
        {
            if (this.m_disp_buttons[i].chatTypeInfo.type == type)
            {
                this.m_disp_buttons[i].dispOnOffFlag = visible;
            }
        }
    }

    /// <summary>
    /// Shows the chosen remark type on the say button. Any type not listed falls back to the plain
    /// say text.
    /// </summary>
    private void ChangeRemarkType(ChatType chat_type)
    {
        switch (chat_type)
        {
            case ChatType.WHIS:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Whis);
                break;

            case ChatType.PARTY:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Party);
                break;

            case ChatType.SHOUT:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Shout);
                break;

            case ChatType.ALLIANCE:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Alliance);
                break;

            case ChatType.GUILD:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Guild);
                break;

            case ChatType.LINE:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Line);
                break;

            case ChatType.TWITTER:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Twitter);
                break;

            default:
                this.m_SayListLabel.text = StringTable.GetStringTable(StringTable.TableData.Say_Select_Say);
                break;
        }
        // TWITTER text is drawn at a smaller scale (21 rather than 25 by default); every other
        // type resets to the default scale.
        if (chat_type == ChatType.TWITTER)
        {
            this.m_SayListLabel.cachedTransform.localScale = this.m_SayListLabelTwitterScale;
        }
        else
        {
            this.m_SayListLabel.cachedTransform.localScale = this.m_SayListLabelDefaultScale;
        }
    }

    /// <summary>
    /// Same bit test as in Start: a button is on when its category_bit overlaps the mask.
    /// </summary>
    public override void SetDisplayMask(int display_mask)
    {
        for (int i = this.m_disp_buttons.Length - 1; i >= 0; i--)
        {
            this.m_disp_buttons[i].dispOnOffFlag = (display_mask & this.m_disp_buttons[i].category_bit) > 0;
        }
    }

    /// <summary>
    /// Instantiates m_BarItemMax bars under the panel's root. Each bar is numbered from number,
    /// filled from stringData by index, added to the panel and barList, and activated. number is
    /// left one past the last label for the next list.
    /// </summary>
    private void RegistSettingBar(ref ScrollBarPanel_lambda scrollBarPanel, ref string[] stringData, ref List<FixedChatBar> barList, ref int number, ref GameObject prefab)
    {
        int i = 0;
        while (true)
        {
            if (i >= this.m_BarItemMax)
            {
                return;
            }
            GameObject go = CommonApiBase.CreatePreUI(prefab, scrollBarPanel.BarRoot.transform);
            go.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            FixedChatBar bar = go.GetComponent<FixedChatBar>();
            bar.CountLabel = number.ToString();
            bar.SetFixedString(stringData[i]);
            scrollBarPanel.AddBar(go.gameObject);
            go.gameObject.SetActive(true);
            barList.Add(bar);
            number++;
            i++;
        }
    }

    /// <summary>
    /// Copies text to as many bars as both inputs cover. For example, with 10 bars and 8 entries,
    /// the first 8 are updated and the last 2 keep their old text; an empty array changes nothing.
    /// </summary>
    private void LoadFixedString(List<FixedChatBar> barPanel, FixedChatBar2.BarMetaData[] strings)
    {
        int index = 0;
        int length = strings.Length;
        int count = barPanel.Count;
        while (true)
        {
            if (index >= count || index >= length)
            {
                return;
            }
            barPanel[index].SetFixedString(strings[index].text);
            index++;
        }
    }

    /// <summary>
    /// Refreshes all three lists from the current acquired phrase data.
    /// </summary>
    public void UpdateFixedChatText()
    {
        this.LoadFixedString(this.m_OneList, this.fixedChatListAcquisiton.meta_datas1);
        this.LoadFixedString(this.m_TwoList, this.fixedChatListAcquisiton.meta_datas2);
        this.LoadFixedString(this.m_ThreeList, this.fixedChatListAcquisiton.meta_datas3);
    }

    /// <summary>
    /// Runs every frame from Update. It recolours only the first open fixed list it finds (one,
    /// then two, then three): white when remarks are enabled, grey otherwise.
    /// </summary>
    private void UpdatefixedphraseColor()
    {
        int i;
        if (this.fixedChatManager.remark_enabled)
        {
            if (this.m_fixedOneListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_OneList[i].UpdateWhiteColor();
                }
            }
            else if (this.m_fixedTwoListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_TwoList[i].UpdateWhiteColor();
                }
            }
            else if (this.m_fixedThreeListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_ThreeList[i].UpdateWhiteColor();
                }
            }
        }
        else
        {
            if (this.m_fixedOneListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_OneList[i].SetGreyColor();
                }
            }
            else if (this.m_fixedTwoListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_TwoList[i].SetGreyColor();
                }
            }
            else if (this.m_fixedThreeListOpenFlag)
            {
                for (i = 0; i < this.m_OneList.Count; i++)
                {
                    this.m_ThreeList[i].SetGreyColor();
                }
            }
        }
    }

    /// <summary>
    /// Switches the window to a layout form, animating out the old parts and then animating in the
    /// new ones. Each wait loop yields until the tween disables itself at the end of its run.
    /// </summary>
    public IEnumerator WindowOpenClose(bool bChangeMode = true)
    {
        // Advances the form cyclically. For example, FIXED_FORM (1) becomes 1 + 1 + 3 = 5 and then
        // 5 % 3 = 2, which is DISABLE_FORM; DISABLE_FORM (2) becomes 6 % 3 = 0, which is
        // VARIABLE_FORM. MAX_FORM is never produced.
        if (bChangeMode)
        {
            int windowUI = (int) this.m_chatWindowUI;
            windowUI++;
            windowUI += 3;
            windowUI %= 3;
            this.m_chatWindowUI = (ChatWindowExec.ChatWindowUI) windowUI;
        }
        ChatWindowExec.ChatWindowUI nextUI = this.m_chatWindowUI;
        switch (nextUI)
        {
            // Variable form: collapses the fixed frame and text if they are expanded, hides the
            // lists, then expands the variable frame and shows the clip panel.
            case ChatWindowExec.ChatWindowUI.VARIABLE_FORM:
                // The harvest collider is off for the whole transition, so the button cannot start
                // another change partway through.
                this.ObjectColliderChange(this.m_HarvestButtonObj, false);
                if (this.m_FixedScale.gameObject.activeSelf)
                {
                    if (this.m_FixedScale.direction == Direction.Forward)
                    {
                        this.m_FixedScale.Toggle();
                        while (this.m_FixedScale.enabled)
                        {
                            yield return null;
                        }
                    }
                    this.m_FixedScale.gameObject.SetActive(false);
                }
                if (this.m_TextTweenScale.gameObject.activeSelf && this.m_TextTweenScale.direction == Direction.Forward)
                {
                    this.m_TextTweenScale.Toggle();
                    while (this.m_TextTweenScale.enabled)
                    {
                        yield return null;
                    }
                }
                this.m_TextTweenScale.gameObject.SetActive(false);
                this.m_TweenScale.gameObject.SetActive(true);
                this.m_SayListTweenScale.gameObject.SetActive(false);
                this.m_DispListTweenScale.gameObject.SetActive(false);
                // Only plays if the tween is not already heading forward, which keeps an expanded
                // frame from collapsing.
                if (this.m_TweenScale.direction != Direction.Forward)
                {
                    this.m_TweenScale.Toggle();
                    while (this.m_TweenScale.enabled)
                    {
                        yield return null;
                    }
                }
                this.m_clipPanel.gameObject.SetActive(true);
                PlayerPrefs.SetInt("ChatWindowUI", 0);
                this.ObjectColliderChange(this.m_HarvestButtonObj, true);
                break;

            // Fixed form: closes every open list and hides the clip panel. It then collapses the
            // variable frame, expands the fixed frame with its scroll panels hidden, and finally
            // expands the text.
            case ChatWindowExec.ChatWindowUI.FIXED_FORM:
                this.ObjectColliderChange(this.m_HarvestButtonObj, false);
                this.m_clipPanel.gameObject.SetActive(false);
                if (this.m_sayListOpenFlag)
                {
                    this.SayListTweenOpen();
                }
                if (this.m_dispListOpenFlag)
                {
                    this.DispListTweenOpen();
                }
                if (this.m_fixedOneListOpenFlag)
                {
                    yield return this.FixedOneListOpen();
                }
                if (this.m_fixedTwoListOpenFlag)
                {
                    yield return this.FixedTwoListOpen();
                }
                if (this.m_fixedThreeListOpenFlag)
                {
                    yield return this.FixedThreeListOpen();
                }
                // Forward direction is taken to mean expanded, so Toggle plays the collapse before
                // the object is hidden.
                if (this.m_TweenScale.gameObject.activeSelf)
                {
                    if (this.m_TweenScale.direction == Direction.Forward)
                    {
                        this.m_TweenScale.Toggle();
                        while (this.m_TweenScale.enabled)
                        {
                            yield return null;
                        }
                    }
                    this.m_TweenScale.gameObject.SetActive(false);
                }
                this.m_FixedScale.gameObject.SetActive(true);
                this.m_OneScrollBarPanel.gameObject.SetActive(false);
                this.m_TwoScrollBarPanel.gameObject.SetActive(false);
                this.m_ThreeScrollBarPanel.gameObject.SetActive(false);
                // The fixed frame has to finish expanding before the text tween starts.
                if (this.m_FixedScale.direction != Direction.Forward)
                {
                    this.m_FixedScale.Toggle();
                    while (this.m_FixedScale.enabled)
                    {
                        yield return null;
                    }
                }
                this.m_TextTweenScale.gameObject.SetActive(true);
                if (this.m_TextTweenScale.direction != Direction.Forward)
                {
                    this.m_TextTweenScale.Toggle();
                    while (this.m_TextTweenScale.enabled)
                    {
                        yield return null;
                    }
                }
                PlayerPrefs.SetInt("ChatWindowUI", 1);
                this.ObjectColliderChange(this.m_HarvestButtonObj, true);
                break;

            // Disabled form: closes all lists and collapses the text, the fixed frame and the
            // variable frame, hiding each one after its tween ends.
            case ChatWindowExec.ChatWindowUI.DISABLE_FORM:
                this.ObjectColliderChange(this.m_HarvestButtonObj, false);
                this.m_clipPanel.gameObject.SetActive(false);
                if (this.m_sayListOpenFlag)
                {
                    this.SayListTweenOpen();
                }
                if (this.m_dispListOpenFlag)
                {
                    this.DispListTweenOpen();
                }
                if (this.m_fixedOneListOpenFlag)
                {
                    yield return this.FixedOneListOpen();
                }
                if (this.m_fixedTwoListOpenFlag)
                {
                    yield return this.FixedTwoListOpen();
                }
                if (this.m_fixedThreeListOpenFlag)
                {
                    yield return this.FixedThreeListOpen();
                }
                if (this.m_TextTweenScale.gameObject.activeSelf && this.m_TextTweenScale.direction == Direction.Forward)
                {
                    this.m_TextTweenScale.Toggle();
                    while (this.m_TextTweenScale.enabled)
                    {
                        yield return null;
                    }
                }
                this.m_TextTweenScale.gameObject.SetActive(false);
                if (this.m_FixedScale.gameObject.activeSelf)
                {
                    if (this.m_FixedScale.direction == Direction.Forward)
                    {
                        this.m_FixedScale.Toggle();
                        while (this.m_FixedScale.enabled)
                        {
                            yield return null;
                        }
                    }
                    this.m_FixedScale.gameObject.SetActive(false);
                }
                if (this.m_TweenScale.gameObject.activeSelf)
                {
                    if (this.m_TweenScale.direction == Direction.Forward)
                    {
                        this.m_TweenScale.Toggle();
                        while (this.m_TweenScale.enabled)
                        {
                            yield return null;
                        }
                    }
                    this.m_TweenScale.gameObject.SetActive(false);
                }
                PlayerPrefs.SetInt("ChatWindowUI", 2);
                this.ObjectColliderChange(this.m_HarvestButtonObj, true);
                break;
        }
        // Clears the busy guard set by the harvest click. It also runs when the form was reapplied
        // without a click.
        this.isButtonClick = false;
    }

    /// <summary>
    /// Does nothing if the object has no collider.
    /// </summary>
    public void ObjectColliderChange(GameObject in_Object, bool in_activeFlag)
    {
        Collider objectCollider = in_Object.GetComponent<Collider>();
        if (objectCollider)
        {
            objectCollider.enabled = in_activeFlag;
        }
    }

    /// <summary>
    /// Makes the say list visible and reverses its tween, so the same call both opens and closes
    /// it. The flag flips at once, without waiting for the tween.
    /// </summary>
    public void SayListTweenOpen()
    {
        this.sayPopingFlag = true;
        this.sayPopReserve = false;
        this.m_SayListTweenScale.gameObject.SetActive(true);
        this.m_SayListTweenScale.Toggle();
        this.m_sayListOpenFlag = !this.m_sayListOpenFlag;
        this.sayPopingFlag = false;
    }

    /// <summary>
    /// Toggles the display list the same way as the say list, flipping its flag at once.
    /// </summary>
    public void DispListTweenOpen()
    {
        this.m_DispListTweenScale.gameObject.SetActive(true);
        this.m_DispListTweenScale.Toggle();
        this.m_dispListOpenFlag = !this.m_dispListOpenFlag;
    }

    /// <summary>
    /// Activates the list, reverses its tween and waits at least one frame until the tween stops,
    /// or until the tween object is destroyed. The open flag flips only after that wait, so callers
    /// that yield on this see the new state.
    /// </summary>
    public IEnumerator FixedOneListOpen()
    {
        CommonUtilBase.SetActiveRecursively(this.m_FixedOneListTweenScale.gameObject, true);
        this.m_FixedOneListTweenScale.Toggle();
        // Checks for null first, so a tween destroyed mid-run ends the wait instead of throwing.
        while (this.m_FixedOneListTweenScale != null)
        {
            yield return null;
            if (!this.m_FixedOneListTweenScale.enabled)
            {
                break;
            }
        }
        this.m_fixedOneListOpenFlag = !this.m_fixedOneListOpenFlag;
    }

    public IEnumerator FixedTwoListOpen()
    {
        CommonUtilBase.SetActiveRecursively(this.m_FixedTwoListTweenScale.gameObject, true);
        this.m_FixedTwoListTweenScale.Toggle();
        while (this.m_FixedTwoListTweenScale != null)
        {
            yield return null;
            if (!this.m_FixedTwoListTweenScale.enabled)
            {
                break;
            }
        }
        this.m_fixedTwoListOpenFlag = !this.m_fixedTwoListOpenFlag;
    }

    public IEnumerator FixedThreeListOpen()
    {
        CommonUtilBase.SetActiveRecursively(this.m_FixedThreeListTweenScale.gameObject, true);
        this.m_FixedThreeListTweenScale.Toggle();
        while (this.m_FixedThreeListTweenScale != null)
        {
            yield return null;
            if (!this.m_FixedThreeListTweenScale.enabled)
            {
                break;
            }
        }
        this.m_fixedThreeListOpenFlag = !this.m_fixedThreeListOpenFlag;
    }

    /// <summary>
    /// Shows or hides every direct child of this object. When hiding, it turns the harvest collider
    /// back on and deactivates each list that is not flagged open.
    /// </summary>
    public void ChatWindowOnOff(bool in_switchFlag)
    {
        GameObject child;
        for (int i = 0; i < base.transform.childCount; i++)
        {
            child = base.transform.GetChild(i).gameObject;
            child.SetActive(in_switchFlag);
        }
        // Restores the collider in case hiding interrupted a WindowOpenClose run that had turned
        // it off.
        if (!in_switchFlag)
        {
            Collider harvestCollider = this.m_HarvestButtonObj.GetComponent<Collider>();
            if (!harvestCollider.enabled)
            {
                harvestCollider.enabled = true;
            }
            if (!this.m_sayListOpenFlag)
            {
                this.m_SayListTweenScale.gameObject.SetActive(false);
            }
            if (!this.m_dispListOpenFlag)
            {
                this.m_DispListTweenScale.gameObject.SetActive(false);
            }
            if (!this.m_fixedOneListOpenFlag)
            {
                CommonUtilBase.SetActiveRecursively(this.m_FixedOneListTweenScale.gameObject, false);
            }
            if (!this.m_fixedTwoListOpenFlag)
            {
                CommonUtilBase.SetActiveRecursively(this.m_FixedTwoListTweenScale.gameObject, false);
            }
            if (!this.m_fixedThreeListOpenFlag)
            {
                CommonUtilBase.SetActiveRecursively(this.m_FixedThreeListTweenScale.gameObject, false);
            }
        }
        // When this key exists, the current form is reapplied without advancing it (false skips
        // the cycle step).
        if (PlayerPrefs.HasKey("ChatWindowAllHideFlag"))
        {
            base.StartCoroutine(this.WindowOpenClose(false));
        }
    }

    /// <summary>
    /// Only records the form. Nothing is animated or saved until WindowOpenClose next runs.
    /// </summary>
    public override void ChatWindowWindowChange(int chatWindowUI)
    {
        ChatWindowExec.ChatWindowUI ui = (ChatWindowExec.ChatWindowUI) chatWindowUI;
        this.m_chatWindowUI = ui;
    }

    /// <summary>
    /// Closes a say or display list only when it sits exactly at its open scale. After toggling the
    /// tween, it snaps the scale back to the closed value. The open flags are not changed here.
    /// </summary>
    public void CloseList()
    {
        if (this.m_SayListTweenScale.to == this.m_SayListTweenScale.transform.localScale)
        {
            this.m_SayListTweenScale.Toggle();
            this.m_SayListTweenScale.transform.localScale = this.m_SayListTweenScale.from;
        }
        if (this.m_DispListTweenScale.to == this.m_DispListTweenScale.transform.localScale)
        {
            this.m_DispListTweenScale.Toggle();
            this.m_DispListTweenScale.transform.localScale = this.m_DispListTweenScale.from;
        }
    }

    /// <summary>
    /// Closes every list that is currently open.
    /// </summary>
    public override void ClosePullDown()
    {
        base.StartCoroutine(this.TweenOpen());
    }

    /// <summary>
    /// Starts closing the main menu only when it is open and not already closing, so the close
    /// never runs twice at once.
    /// </summary>
    private void CloseMainMenu()
    {
        if (UIManager.inst.main_menu_manager.IsWindowOpen() && !UIManager.inst.main_menu_manager.IsClosing())
        {
            base.StartCoroutine(UIManager.inst.main_menu_manager.MainMenuOpenCloseExec(false));
        }
    }

    /// <summary>
    /// Despite its name, this closes lists: each helper toggles, and it is called only for lists
    /// flagged open. Fixed lists are closed one after another, each waiting for its tween.
    /// </summary>
    public IEnumerator TweenOpen()
    {
        if (this.m_sayListOpenFlag)
        {
            this.SayListTweenOpen();
        }
        if (this.m_dispListOpenFlag)
        {
            this.DispListTweenOpen();
        }
        if (this.m_fixedOneListOpenFlag)
        {
            yield return this.FixedOneListOpen();
        }
        if (this.m_fixedTwoListOpenFlag)
        {
            yield return this.FixedTwoListOpen();
        }
        if (this.m_fixedThreeListOpenFlag)
        {
            yield return this.FixedThreeListOpen();
        }
    }

    /// <summary>
    /// The window's own buttons and drag area, in a fixed order.
    /// </summary>
    public override GameObject[] GetFocusObjects()
    {
        return new GameObject[] { this.m_drag_collider.gameObject, this.m_HarvestButtonObj, this.SpeechButtonObject, this.SayButtonObject, this.DispButtonObject, this.FixedOneButtonObject, this.FixedTwoButtonObject, this.FixedThreeButtonObject };
    }

    /// <summary>
    /// Collects the say list's children and sorts them from top to bottom. For example, children at
    /// y 50 and 20 compare as 20 − 50 = −30, so the one at 50 comes first.
    /// </summary>
    private List<GameObject> GetSayListObj()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        for (int i = 0; i < this.m_SayListTweenScale.transform.childCount; i++)
        {
            focusObjs.Add(this.m_SayListTweenScale.transform.GetChild(i).gameObject);
        }
        // Casting to int truncates, so items less than one unit apart in y compare as equal.
        focusObjs.Sort((a, b) => ((int) (b.transform.localPosition.y - a.transform.localPosition.y)));
        return focusObjs;
    }

    private List<GameObject> GetDispListObj()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        for (int i = 0; i < this.m_DispListTweenScale.transform.childCount; i++)
        {
            Transform child = this.m_DispListTweenScale.transform.GetChild(i);
            focusObjs.Add(child.gameObject);
        }
        focusObjs.Sort((a, b) => ((int) (b.transform.localPosition.y - a.transform.localPosition.y)));
        return focusObjs;
    }

    /// <summary>
    /// Opens or closes fixed list one under the busy guard. When opening, it first closes lists two
    /// and three, closes the main menu and reloads the phrases. The guard is cleared only after the
    /// toggle animation ends.
    /// </summary>
    private IEnumerator OneButtonFocus()
    {
        if (!this.isButtonClick)
        {
            this.isButtonClick = true;
            // Only the opening path closes other lists and reloads text; when the list is already
            // open, the toggle below closes it.
            if (!this.m_fixedOneListOpenFlag)
            {
                if (this.m_fixedTwoListOpenFlag)
                {
                    yield return this.FixedTwoListOpen();
                }
                if (this.m_fixedThreeListOpenFlag)
                {
                    yield return this.FixedThreeListOpen();
                }
                this.CloseMainMenu();
                this.LoadFixedString(this.m_OneList, this.fixedChatListAcquisiton.meta_datas1);
            }
            yield return this.FixedOneListOpen();
            this.isButtonClick = false;
        }
    }

    /// <summary>
    /// Same as OneButtonFocus, but for list two; it closes lists one and three first.
    /// </summary>
    private IEnumerator TwoButtonFocus()
    {
        if (!this.isButtonClick)
        {
            this.isButtonClick = true;
            if (!this.m_fixedTwoListOpenFlag)
            {
                if (this.m_fixedOneListOpenFlag)
                {
                    yield return this.FixedOneListOpen();
                }
                if (this.m_fixedThreeListOpenFlag)
                {
                    yield return this.FixedThreeListOpen();
                }
                this.CloseMainMenu();
                this.LoadFixedString(this.m_TwoList, this.fixedChatListAcquisiton.meta_datas2);
            }
            yield return this.FixedTwoListOpen();
            this.isButtonClick = false;
        }
    }

    /// <summary>
    /// Same as OneButtonFocus, but for list three; it closes lists one and two first.
    /// </summary>
    private IEnumerator ThreeButtonFocus()
    {
        if (!this.isButtonClick)
        {
            this.isButtonClick = true;
            if (!this.m_fixedThreeListOpenFlag)
            {
                if (this.m_fixedOneListOpenFlag)
                {
                    yield return this.FixedOneListOpen();
                }
                if (this.m_fixedTwoListOpenFlag)
                {
                    yield return this.FixedTwoListOpen();
                }
                this.CloseMainMenu();
                this.LoadFixedString(this.m_ThreeList, this.fixedChatListAcquisiton.meta_datas3);
            }
            yield return this.FixedThreeListOpen();
            this.isButtonClick = false;
        }
    }

    /// <summary>
    /// Builds the focus groups for the say and display lists, both disabled until requested. Submit
    /// on the say list only drops focus. Cancel drops focus and replays the list's button click,
    /// which closes that list.
    /// </summary>
    private void SetFocus()
    {
        this.m_SayFocus = UIFocusableComponent.CreateAndSetFocus(this.GetSayListObj().ToArray(), UIFocusableComponent.OperationMode.CFM, base.gameObject);
        this.m_SayFocus.onSubmitKeyAction = delegate (GameObject obj) {
            this.m_SayFocus.enabled = false;
        };
        this.m_SayFocus.onCancelKeyAction = delegate {
            this.m_SayFocus.enabled = false;
            this.OnChildClick(this.SayButtonObject);
        };
        this.m_SayFocus.enabled = false;
        this.m_DispFocus = UIFocusableComponent.CreateAndSetFocus(this.GetDispListObj().ToArray(), UIFocusableComponent.OperationMode.CFM, base.gameObject);
        this.m_DispFocus.onCancelKeyAction = delegate {
            this.m_DispFocus.enabled = false;
            this.OnChildClick(this.DispButtonObject);
        };
        this.m_DispFocus.enabled = false;
    }

    /// <summary>
    /// Gives the say list focus only while the top UI focus object is active; otherwise the list
    /// opens without focus.
    /// </summary>
    private void ReqSayFocus()
    {
        if (UIManager.inst.top_ui_focus.gameObject.activeSelf)
        {
            this.m_SayFocus.enabled = true;
            UIFocusManager.RequestFocus(this.m_SayFocus);
        }
    }

    /// <summary>
    /// Same rule for the display list.
    /// </summary>
    private void ReqDispFocus()
    {
        if (UIManager.inst.top_ui_focus.gameObject.activeSelf)
        {
            this.m_DispFocus.enabled = true;
            UIFocusManager.RequestFocus(this.m_DispFocus);
        }
    }

    /// <summary>
    /// Rescales the frame tweens and the harvest button to scale. The closed frame keeps its width
    /// and flattens to a height of 0.01.
    /// </summary>
    public override void PosSet(float scale)
    {
        Vector3 closedScale = new Vector3(scale, 0.01f, 1f);
        Vector3 openScale = new Vector3(scale, scale, 1f);
        this.m_TweenScale.from = closedScale;
        this.m_TweenScale.to = openScale;
        this.m_FixedScale.from = closedScale;
        this.m_FixedScale.to = openScale;
        // Both frames are set to their open scale straight away, without playing a tween.
        this.m_TweenScale.cachedTransform.localScale = openScale;
        this.m_FixedScale.cachedTransform.localScale = openScale;
        this.m_HarvestButtonObj.transform.localScale = openScale;
        Vector3 buttonScale = this.m_HarvestButtonObj.transform.Find("L_Chat_Button_Normal").localScale;
        // Moves the harvest button so it keeps its place when the scale changes. For example, with
        // a button scale x of 100 and a scale of 0.8, buttonShift = 125 − 100 = 25. The move
        // applies only in the two visible layouts.
        float buttonShift = (buttonScale.x / scale) - buttonScale.x;
        if (this.m_chatWindowUI == ChatWindowExec.ChatWindowUI.VARIABLE_FORM || this.m_chatWindowUI == ChatWindowExec.ChatWindowUI.FIXED_FORM)
        {
            this.m_HarvestButtonObj.transform.localPosition = new Vector3(this.m_HarvestButtonObjOriginalPossition.x + buttonShift, this.m_HarvestButtonObjOriginalPossition.y, this.m_HarvestButtonObjOriginalPossition.z);
        }
    }

    /// <summary>
    /// Offsets from the position captured in Awake, so calling this again replaces the earlier
    /// offset rather than adding to it.
    /// </summary>
    public override void MoveChatLogWindow(Vector3 v)
    {
        this.m_chat_log_window.transform.localPosition = this.m_default_chat_log_window_position + v;
    }

    /// <summary>
    /// Returns the log to the position captured in Awake.
    /// </summary>
    public override void ResetChatLogWindowPosition()
    {
        this.m_chat_log_window.transform.localPosition = this.m_default_chat_log_window_position;
    }

    public override void UpdateTransformButtomMoveArea()
    {
    }

    /// <summary>
    /// Forwards to CommonApiBase.CreatePreUI.
    /// </summary>
    [Obsolete("Use CommonApiBase.CreatePreUI")]
    public static GameObject CreatePreUI(GameObject uiPre, Transform in_parent) => 
        CommonApiBase.CreatePreUI(uiPre, in_parent);

    /// <summary>
    /// Layout forms. The stored int matches these values: 0, 1 and 2 are written to PlayerPrefs by
    /// WindowOpenClose.
    /// </summary>
    public enum ChatWindowUI
    {
        VARIABLE_FORM,
        FIXED_FORM,
        DISABLE_FORM,
        MAX_FORM
    }
}
