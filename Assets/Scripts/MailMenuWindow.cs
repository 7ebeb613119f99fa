/*
 * Shows a paged list of mail for one of four groups, chosen by a friend/guild type and a
 * receive/send box, and opens child windows to read or write mail. Awake builds ten reusable bars
 * and wires the paging and bar-click callbacks. Start and each tab switch run FriendMailUpdate,
 * which loads mail from the server in divisions, puts locally stored entries in front for send
 * boxes, caches the array in m_MailDict under the current group and redraws bars and counters.
 * Child windows report back through ResultExec, which shows this window again and then reloads or
 * closes it. Stored and failed entries live in PlayerPrefs under keys built from the player
 * number, a key name and a 1-based slot index; SetConserveMail writes them and DeleteConserveMail
 * removes them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class MailMenuWindow : UiPanelControl
{
    /// <summary>
    /// These two limits go together to CommonApi.MailLoadListStart_Division, both in
    /// FriendMailUpdate and in the single-group GetMailList overload, so both load paths fetch with
    /// the same settings.
    /// </summary>
    private const int DivideReceiveCount = 50;
    private const int ReceiveCountMax = 100;

    // UI
    [SerializeField]
    private UILabel m_TitleLabel;

    // ボタン
    [SerializeField]
    private UILabel m_FriendMailButtonLabel;
    [SerializeField]
    private UILabel m_GuildButtonLabel;
    [SerializeField]
    private UILabel m_MakeMailButtonLabel;
    [SerializeField]
    private UILabel m_MakeAttachedMailButtonLabel;
    [SerializeField]
    private GameObject m_MakeAttachedMailButtonObject;
    [SerializeField]
    private UILabel m_CloseButtonLabel;

    [SerializeField]
    private UISprite m_FriendMailButtonBack;

    [SerializeField]
    private UILabel m_ReceiveButtonLabel;
    [SerializeField]
    private UILabel m_TransmissionButtonLabel;

    [SerializeField]
    private UISprite m_ReceiveButtonBack;
    [SerializeField]
    private UISprite m_TransmissionButtonBack;

    /// <summary>
    /// These sprite names are swapped onto the receive and send tab backgrounds in
    /// FriendMailUpdate, together with the BUTTONSELECT_COLOR tint, to mark which box is shown.
    /// </summary>
    private readonly string NON_SELECT_SPRITE = "button_square5";
    private readonly string SELECT_SPRITE = "button_square5_toggle_on";

    private readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);
    private readonly Color32 BUTTONSELECT_COLOR = new Color32(84, 255, 0, 80);

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;

    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    [SerializeField]
    private UILabel m_MailTypeLabel;

    [SerializeField]
    private GameObject m_helpBookButton;

    // ヘルプブックエレメントデータ
    private HelpBookElement helpBookElement;

    // 管理用
    private List<MailListBar> m_BarList;
    /// <summary>
    /// This is both the number of bar objects CreateBar builds once and the page size; UpdateBar
    /// maps page n to mail indices (n-1)*10 through (n-1)*10+9.
    /// </summary>
    private readonly int MAX_BAR_COUNT = 10;

    // ソース
    private GameObject m_BarPrefab;

    // 未読数
    private int m_FriendMailUnreadNum;
    /// <summary>
    /// This is the number of failed entries for the current type's send group, from
    /// GetFailedMailNum, shown in brackets on the send tab label; it is refreshed on every load,
    /// whichever box is selected.
    /// </summary>
    private int m_FriendMailFailedNum;

    /// <summary>
    /// This is counted only while a receive group loads and is reset to 0 at the start of each
    /// load, so after a send box is shown it is 0; ClickBar passes it to every mail window it
    /// opens.
    /// </summary>
    private int m_ProtectingCount;

    private bool m_IsSeal;

    /// <summary>
    /// This busy flag makes OnChildClick ignore clicks while a click task runs. OnEnable clears it
    /// as well, because some tasks deactivate this object, which stops its coroutines before the
    /// reset at the end of OnClickTask can run.
    /// </summary>
    private bool m_isClickUpdate;

    // ソース用管理
    private CompactDictionary<MailGroup, MailInfo[]> m_MailDict;

    // 結果
    private Action<GameConstants.WindowResult> m_Result;

    // 操作コンポーネント
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// 受信BOX 送信BOX
    /// </summary>
    public enum MailBox
    {
        /// <summary> 受信 </summary>
        Receive,
        /// <summary> 送信 </summary>
        Transmission,
    }

    /// <summary>
    /// メールタイプ
    /// </summary>
    public enum MailType
    {
        /// <summary> 友達 </summary>
        Friend,
        /// <summary> ギルド </summary>
        Guild,
    }

    /// <summary>
    /// Selects the PlayerPrefs key family: Conserve uses the Conserve, Title1Conserve, Message,
    /// Group and Attachment keys, and Failed uses the Failed, FailedTitle1Conserve, FailedMessage
    /// and FailedGroup keys, with no attachment key.
    /// </summary>
    public enum ConserveType
    {
        Conserve,
        Failed,
    }

    private MailBox m_SelectBox;
    private MailType m_SelectType;

    /// <summary>
    /// Child windows pass these values to ResultExec. Close destroys this window; Update returns to
    /// page 1 and reloads with a scroll reset; Back and InfoUpdate reload and keep the page and
    /// scroll position.
    /// </summary>
    public enum Result
    {
        Close,
        Update,
        InfoUpdate,
        Back,
    }

    /// <summary>
    /// Maps the two selections to a MailGroup, starting from FRIEND_RECEIVE. For example, Guild
    /// with Transmission gives GUILD_TRANSMISSION, and Friend with Receive keeps the default. A
    /// MailType outside the two cases also falls through to FRIEND_RECEIVE.
    /// </summary>
    private MailGroup SelectGroup
    {
        get
        {
            var _reqMailBox = m_SelectBox;
            var _reqMailType = m_SelectType;
            var _retMailGroup = MailGroup.FRIEND_RECEIVE;

            switch (_reqMailType)
            {
                case MailType.Friend:
                    {
                        if (_reqMailBox == MailBox.Transmission)
                        {
                            _retMailGroup = MailGroup.FRIEND_TRANSMISSION;
                        }
                    }
                    break;
                case MailType.Guild:
                    {
                        if (_reqMailBox == MailBox.Receive)
                        {
                            _retMailGroup = MailGroup.GUILD_RECEIVE;
                        }
                        else
                        {
                            _retMailGroup = MailGroup.GUILD_TRANSMISSION;
                        }
                    }
                    break;
            }

            return _retMailGroup;
        }
    }

    /// <summary>
    /// Hides the main UI before the prefab is made. m_Result is assigned only after CreateUi
    /// returns, so Awake must not call it; the first use comes later, from user input or
    /// ResultExec.
    /// </summary>
    public static MailMenuWindow Create(Action<GameConstants.WindowResult> result)
    {
        UIManager.MainUIVisible = false;

        MailMenuWindow _window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MailMenu(UI)").GetComponent<MailMenuWindow>();
        _window.m_Result = result;

        return _window;
    }

    /// <summary>
    /// The type is set right after creation and before Start runs its first load, so that first
    /// load already uses the requested type.
    /// </summary>
    public static MailMenuWindow Create(Action<GameConstants.WindowResult> result, MailType type)
    {
        MailMenuWindow _window = Create(result);
        _window.SetSelectMailType(type);

        return _window;
    }

    public void SetSelectMailType(MailType type)
    {
        m_SelectType = type;

        // Only the type and its title label change here; the box selection and the current page
        // stay as they were.
        m_MailTypeLabel.text = type == MailType.Guild ? StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GUILD) : StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GENERAL);
    }

    protected override void Awake()
    {
        base.Awake();

        m_BarList = new List<MailListBar>();

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE);
        m_FriendMailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GENERAL);
        m_GuildButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GUILD);
        m_MakeMailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_BUTTON);
        m_MakeAttachedMailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_ATTACHED_MAIL);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYS_014);
        m_ReceiveButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_RECEIVE);
        m_TransmissionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_FRIEND);

        // The attached-mail button starts hidden, but GetFocusObjList still adds its parent object
        // to the focus list.
        m_MakeAttachedMailButtonObject.SetActive(false);

        // The help button stays visible only when an enabled HELP entry exists and its
        // help_book_id resolves to a help book; otherwise helpBookElement stays null and
        // OnClickHelpBook returns early.
        ContentInviteElement? contentData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.HELP);

        if (contentData == null || contentData.Value.isEnable == false)
        {
            m_helpBookButton.SetActive(false);
        }
        else
        {
            helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentData.Value.help_book_id);

            if (helpBookElement == null)
            {
                m_helpBookButton.SetActive(false);
            }
        }

        // The bar prefab must be loaded before CreateBar, which makes copies of it.
        m_BarPrefab = (GameObject)Resources.Load(GameConstants.RESOURCE_PREFAB_FRIENDMAILLISTBAR_PATH);

        CreateBar();

        // Page changes redraw from the cached m_MailDict array with a scroll reset; they make no
        // server request.
        m_BarPageCtrl.UpdateFunc = (page) =>
            {
                UpdateBar(page, true);
            };

        m_ScrollBarPanel.BarClickFunc = (bar) => ClickBar(bar);

        // The cache must exist before Start's first load, because FriendMailUpdate writes into it
        // and UpdateBar reads from it.
        m_MailDict = new CompactDictionary<MailGroup, MailInfo[]>();

        m_SelectBox = MailBox.Receive;
        m_SelectType = MailType.Friend;
        m_MailTypeLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GENERAL);

        // Focus handling is set up only when CheckMailTradeBlockLang returns false for the current
        // language; otherwise m_FocusCom stays null.
        if (GameConstants.CheckMailTradeBlockLang(StringTable.languageType) == false)
        {
            SetFocus();
            UIManager.MainUIVisible = false;
        }
    }

    private IEnumerator Start()
    {
        // Start is a coroutine, so the first load runs after Awake and after any SetSelectMailType
        // call made right after Create.
        TransformExtend.SetLocalPosZ(transform, 0f);

        yield return FriendMailUpdate(true);
    }

    /// <summary>
    /// Builds the fixed pool of MAX_BAR_COUNT bars, all inactive, and registers each one with the
    /// scroll panel. UpdateBar later only switches them on or off and changes their data.
    /// </summary>
    private void CreateBar()
    {
        for (int i = 0; i < MAX_BAR_COUNT; ++i)
        {
            // 生成
            MailListBar _component = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<MailListBar>();
            _component.gameObject.SetActive(false);
            m_BarList.Add(_component);

            m_ScrollBarPanel.AddBar(_component.gameObject);
        }

        m_ScrollBarPanel.BarRoot.Reposition();
    }

    //============================================================

    private void UpdateBar(int nowPage, bool is_ScrollReset)
    {
        // Reads the array FriendMailUpdate stored for the current group. nowPage is 1-based.
        // Example: with 23 mails on page 3, the start index is 20, so bars 0 to 2 show mails 20 to
        // 22 and bars 3 to 9 are hidden.
        MailInfo[] _mail = m_MailDict[SelectGroup];

        int _readBarCount = (nowPage - 1) * MAX_BAR_COUNT;

        for (int i = 0; i < MAX_BAR_COUNT; ++i)
        {
            if (_readBarCount + i >= _mail.Length)
            {
                m_BarList[i].gameObject.SetActive(false);
            }
            else
            {
                m_BarList[i].gameObject.SetActive(true);
                m_BarList[i].MailInfo = _mail[_readBarCount + i];
            }
        }

        // The bar root is laid out again after the visibility changes, so the hidden bars leave no
        // gaps.
        m_ScrollBarPanel.BarRoot.Reposition();

        if (is_ScrollReset)
        {
            m_ScrollBarPanel.ScrollReset();
        }
    }

    //============================================================

    private IEnumerator FriendMailUpdate(bool is_ScrollReset)
    {
        // The group is read once for the load and the receive/send branch, and both unread and
        // protected counters start from zero.
        MailGroup _reqGroup = SelectGroup;

        List<MailInfo> mailList = new List<MailInfo>();

        m_FriendMailUnreadNum = 0;
        m_ProtectingCount = 0;

        // The connect dialog stays up for the whole load and is removed at the end of this
        // coroutine.
        CommonUtilBase.CreateConnectDialog();

        // The loader may call the callback several times, once per division; each batch is
        // appended in arrival order.
        yield return CommonApi.MailLoadListStart_Division((dest) => mailList.AddRange(dest), _reqGroup, DivideReceiveCount, ReceiveCountMax);

        // Receive groups count unread and protected mails and highlight the receive tab. Send
        // groups instead put the local stored and failed entries in front, so they come first on
        // page 1.
        if (_reqGroup == MailGroup.FRIEND_RECEIVE || _reqGroup == MailGroup.GUILD_RECEIVE)
        {
            foreach (MailInfo _mailInfo in mailList)
            {
                if (_mailInfo.is_already_read == false)
                {
                    ++m_FriendMailUnreadNum;
                }

                if (_mailInfo.protected_flg == true)
                {
                    ++m_ProtectingCount;
                }
            }

            m_ReceiveButtonBack.color = BUTTONSELECT_COLOR;
            m_ReceiveButtonBack.spriteName = SELECT_SPRITE;

            m_TransmissionButtonBack.color = Color.white;
            m_TransmissionButtonBack.spriteName = NON_SELECT_SPRITE;
        }
        else if (_reqGroup == MailGroup.FRIEND_TRANSMISSION || _reqGroup == MailGroup.GUILD_TRANSMISSION)
        {
            MailInfo[] conserve = GetConserveMail(_reqGroup);

            if (conserve != null)
                mailList.InsertRange(0, conserve);

            m_ReceiveButtonBack.color = Color.white;
            m_ReceiveButtonBack.spriteName = NON_SELECT_SPRITE;

            m_TransmissionButtonBack.color = BUTTONSELECT_COLOR;
            m_TransmissionButtonBack.spriteName = SELECT_SPRITE;
        }

        // The failed count depends only on the selected type, so it is shown on the send tab label
        // even while a receive box is displayed.
        m_FriendMailFailedNum = GetFailedMailNum();

        m_MailDict[SelectGroup] = mailList.ToArray();

        // The page count is recalculated before the redraw. Callers that switch tabs set NowPage
        // to 1 first, so the current page stays inside the new range.
        m_BarPageCtrl.CalcMaxPage(mailList.Count, MAX_BAR_COUNT);
        UpdateBar(m_BarPageCtrl.NowPage, is_ScrollReset);

        // A count of zero adds nothing to the label. For example, 3 unread mails give the receive
        // title followed by "[3]".
        m_ReceiveButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_RECEIVE) + (m_FriendMailUnreadNum > 0 ? "[" + m_FriendMailUnreadNum + "]" : string.Empty);
        m_TransmissionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_FRIEND) + (m_FriendMailFailedNum > 0 ? "[" + m_FriendMailFailedNum + "]" : string.Empty);

        CommonUtilBase.DeleteConnectDialog();
    }

    //============================================================

    // バーのクリック
    private void ClickBar(GameObject barObj)
    {
        // Picks the child window from the current group. In the friend receive box, a mail with
        // appended_item_count or appended_item_no above zero opens the attachment window. Every
        // window gets ResultExec as its callback, and this window stays hidden until ResultExec
        // shows it again.
        MailListBar _bar = barObj.GetComponent<MailListBar>();
        MailInfo _mailInfo = _bar.MailInfo;
        MailGroup _group = SelectGroup;

        if (_group == MailGroup.FRIEND_RECEIVE)
        {
            if (_mailInfo.appended_item_count > 0 || _mailInfo.appended_item_no > 0)
            {
                // 添付あり
                FriendAttachMailWindow.AttachCreate(ResultExec, _mailInfo, m_ProtectingCount);
            }
            else
            {
                // 通常受信
                FriendMailWindow.Create(ResultExec, _mailInfo, FriendMailWindow.MailMode.Friend, m_ProtectingCount);
            }
        }
        else if (_group == MailGroup.FRIEND_TRANSMISSION)
        {
            // 友達送信
            FriendMailWindow.Create(ResultExec, _mailInfo, FriendMailWindow.MailMode.Transmission, m_ProtectingCount);
        }
        else if (_group == MailGroup.GUILD_RECEIVE)
        {
            FriendMailWindow.Create(ResultExec, _mailInfo, FriendMailWindow.MailMode.Guild, m_ProtectingCount);
        }
        else if (_group == MailGroup.GUILD_TRANSMISSION)
        {
            // ギルド宛送信
            FriendMailWindow.Create(ResultExec, _mailInfo, FriendMailWindow.MailMode.GuildTransmission, m_ProtectingCount);
        }

        // Deactivation stops the running OnClickTask coroutine, which is why OnEnable clears
        // m_isClickUpdate.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the composer and hands it ResultExec as its call_back. It yields nothing, so
    /// OnClickTask can yield it inline.
    /// </summary>
    private IEnumerator MakeMail()
    {
        CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, MailMakeWindow2.kResourcePath).GetComponent<MailMakeWindow2>().call_back = ResultExec;
        gameObject.SetActive(false);
        yield break;
    }

    private IEnumerator MakeAttachedMail()
    {
        // This opens the other composer with empty strings for both of its string parameters; its
        // result also comes back through ResultExec.
        MailMakeWindow.Create(ResultExec, string.Empty, string.Empty);
        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// Every branch except Close shows this window again before starting a reload, because Unity
    /// cannot start a coroutine on an inactive GameObject. Close reports WindowResult.None, shows
    /// the main UI again and destroys this window.
    /// </summary>
    private void ResultExec(Result res)
    {
        switch (res)
        {
            case Result.Close:
                m_Result(GameConstants.WindowResult.None);
                UIManager.MainUIVisible = true;
                Destroy(gameObject);
                break;
            case Result.Update:
                gameObject.SetActive(true);
                m_BarPageCtrl.NowPage = 1;
                StartCoroutine(FriendMailUpdate(true));
                break;
            case Result.Back:
                gameObject.SetActive(true);
                StartCoroutine(FriendMailUpdate(false));
                break;
            case Result.InfoUpdate:
                gameObject.SetActive(true);
                StartCoroutine(FriendMailUpdate(false));
                break;
            default:
                gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// While an earlier click task is running, new clicks are dropped instead of queued.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // 更新中なら終了
        if (m_isClickUpdate == true)
        {
            return;
        }

        // 更新中にする
        m_isClickUpdate = true;

        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        string _name = component.name;

        // Dispatches on the clicked object's name. The two type tabs set m_SelectType, and
        // MakeAttachedMailWindow_guild(UI) and MakeMailWindow_guild(UI) set the Receive and
        // Transmission box. Each of these returns to page 1 and reloads. A name with no case does
        // nothing but clear the busy flag.
        switch (_name)
        {
            case "FriendMailRoot(UI)":
                {
                    m_SelectType = MailType.Friend;
                    m_BarPageCtrl.NowPage = 1;
                    m_MailTypeLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GENERAL);
                    yield return FriendMailUpdate(true);
                }
                break;
            case "GuildMailRoot(UI)":
                {
                    m_SelectType = MailType.Guild;
                    m_MailTypeLabel.text = StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_GUILD);
                    m_BarPageCtrl.NowPage = 1;
                    yield return FriendMailUpdate(true);
                }
                break;
            case "MakeMailWindow(UI)":
                {
                    yield return MakeMail();
                }
                break;
            case "MailMenu(UI)":
                {
                    // For a blocked language, an OK dialog is shown and this window is hidden, and
                    // the dialog's callback shows it again; otherwise the attached-mail composer
                    // opens.
                    if (GameConstants.CheckMailTradeBlockLang(StringTable.languageType))
                    {
                        OkWindowExec.Create((bool res) => gameObject.SetActive(true), StringTable.GetStringTable(StringTable.TableData.MAIL_TRADE_BLOCK_TITLE), StringTable.GetStringTable(StringTable.TableData.MAIL_TRADE_BLOCK_MESSAGE));
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        yield return MakeAttachedMail();
                    }
                }
                break;
            case "MakeAttachedMailWindow(UI)":
                {
                    // This case closes the window the same way as Result.Close.
                    m_Result(GameConstants.WindowResult.None);
                    UIManager.MainUIVisible = true;
                    Destroy(gameObject);
                }
                break;
            case "MakeAttachedMailWindow_guild(UI)":
                {
                    m_SelectBox = MailBox.Receive;
                    m_BarPageCtrl.NowPage = 1;
                    yield return FriendMailUpdate(true);
                }
                break;
            case "MakeMailWindow_guild(UI)":
                {
                    m_SelectBox = MailBox.Transmission;
                    m_BarPageCtrl.NowPage = 1;
                    yield return FriendMailUpdate(true);
                }
                break;
            case "HelpBookButton":
                {
                    OnClickHelpBook();
                }
                break;
        }

        m_isClickUpdate = false;
    }

    /// <summary>
    /// Hides this window while the help content is open and shows it again from the help window's
    /// callback.
    /// </summary>
    private void OnClickHelpBook()
    {
        if (helpBookElement == null)
        {
            return;
        }

        gameObject.SetActive(false);

        HelpContentExec.Create((bool res) => {
            gameObject.SetActive(true);
        }, helpBookElement);
    }

    private void OnEnable()
    {
        // Clears the busy flag each time the window is shown again, because a click task cut short
        // by deactivation never reached its own reset.
        m_isClickUpdate = false;
    }

    //戻るキー
    public override void OnBackKey()
    {
        // ウィンドウ判定
        if (OverlayUiPanelControl.isExist == false)
        {
            // Closes the same way as Result.Close, but only when OverlayUiPanelControl.isExist is
            // false; with an overlay open, this method does nothing.
            m_Result(GameConstants.WindowResult.None);
            UIManager.MainUIVisible = true;
            Destroy(gameObject);
            return;
        }
    }

    //============================================================

    /// <summary>
    /// フォーカス周りの設定を行います。
    /// </summary>
    private void SetFocus()
    {
        // The cancel key only moves focus to the close button's object and does not close the
        // window.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Horizontal, gameObject);

        m_FocusCom.onCancelKeyAction = () =>
        {
            m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
        };
    }

    /// <summary>
    /// フォーカスリストを取得します。
    /// </summary>
    /// <returns>フォーカスリスト</returns>
    private List<GameObject> GetFocusObjList()
    {
        // Focus order is the seven buttons, reached through each label's parent object, then the
        // ten pooled bars, then the page control's own objects.
        var focusObjs = new List<GameObject>();

        focusObjs.Add(m_FriendMailButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_GuildButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_MakeMailButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_MakeAttachedMailButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_ReceiveButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_TransmissionButtonLabel.transform.parent.gameObject);

        foreach (var bar in m_BarList)
        {
            focusObjs.Add(bar.gameObject);
        }

        focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());

        return focusObjs;
    }

    private MailInfo[] GetConserveMail(MailGroup group)
    {
        // Slots are numbered 1 to the stored count. For example, with Conserve=2,
        // Group1=FRIEND_TRANSMISSION and Group2=GUILD_TRANSMISSION, a GUILD_TRANSMISSION call
        // returns one entry with mail_no 2. A missing group key reads as FRIEND_TRANSMISSION.
        int _conserveNum = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Conserve");
        int _failedNum = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Failed");

        // Returns null when both counts are zero or negative, and also at the end when no slot
        // matches the group; FriendMailUpdate checks for null before inserting.
        if (_conserveNum <= 0 && _failedNum <= 0)
        {
            return null;
        }

        List<MailInfo> _conserveInfos = new List<MailInfo>();

        for (int i = 0; i < _conserveNum; i++)
        {
            int _groupInt = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Group" + (i + 1), (int)MailGroup.FRIEND_TRANSMISSION);

            if (_groupInt == (int)group)
            {
                MailInfo _mailInfo = new MailInfo();
                _mailInfo.is_conserve = true;
                _mailInfo.group = (MailGroup)_groupInt;
                _mailInfo.title = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + "Title1Conserve" + (i + 1));
                _mailInfo.messsage = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + "Message" + (i + 1));
                // mail_no holds the 1-based slot index, the same numbering DeleteConserveMail
                // takes as conserve_no.
                _mailInfo.mail_no = i + 1;
                _mailInfo.is_failed = false;
                // The attachment flag is true only when the stored value is 1; a missing key reads
                // as 0.
                bool isConverseAttachmentMail = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Attachment" + (i + 1), 0) == 1;
                _mailInfo.isConverseAttachmentMail = isConverseAttachmentMail;

                _conserveInfos.Add(_mailInfo);
            }
        }

        // Failed entries come after the stored ones. They are also marked is_conserve, carry
        // is_failed, and no attachment flag is read for them.
        for (int i = 0; i < _failedNum; i++)
        {
            int _groupInt = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "FailedGroup" + (i + 1), (int)MailGroup.FRIEND_TRANSMISSION);

            if (_groupInt == (int)group)
            {
                MailInfo _mailInfo = new MailInfo();
                _mailInfo.is_conserve = true;
                _mailInfo.group = (MailGroup)_groupInt;
                _mailInfo.mail_no = i + 1;
                _mailInfo.title = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + "FailedTitle1Conserve" + (i + 1));
                _mailInfo.messsage = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + "FailedMessage" + (i + 1));
                _mailInfo.is_failed = true;

                _conserveInfos.Add(_mailInfo);
            }
        }

        if (_conserveInfos.Count <= 0)
        {
            return null;
        }

        return _conserveInfos.ToArray();
    }

    /// <summary>
    /// Counts the failed slots whose group matches the current type's send group; any type other
    /// than Friend counts GUILD_TRANSMISSION. A missing group key counts as FRIEND_TRANSMISSION.
    /// </summary>
    public int GetFailedMailNum()
    {
        var _mailGroup = MailGroup.FRIEND_TRANSMISSION;

        if (m_SelectType != MailType.Friend)
        {
            _mailGroup = MailGroup.GUILD_TRANSMISSION;
        }

        int _count = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Failed");
        int _failedCount = 0;

        for (int i = 0; i < _count; i++)
        {
            int _groupInt = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "FailedGroup" + (i + 1), (int)MailGroup.FRIEND_TRANSMISSION);

            if (_groupInt == (int)_mailGroup)
            {
                _failedCount++;
            }
        }

        return _failedCount;
    }

    /// <summary>
    /// Appends the entry at the next slot: a count of 0, missing or negative gives slot 1, and the
    /// count is raised to that slot. Conserve returns false once 5 are stored; for example, a count
    /// of 4 gives slot 5, and the next call fails. Failed has no such limit.
    /// </summary>
    public static bool SetConserveMail(ConserveType type, string subject, string message, MailGroup group, bool isAttachmentMail = false)
    {
        switch (type)
        {
            case ConserveType.Conserve:
                {
                    int _cons = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Conserve");

                    // 未保存で、保存が五個以上はエラー
                    if (_cons >= 5)
                    {
                        return false;
                    }

                    int _cons2 = _cons < 0 ? 1 : _cons + 1;

                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + "Conserve", _cons2);

                    PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + "Title1Conserve" + _cons2, subject);
                    PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + "Message" + _cons2, message);
                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + "Group" + _cons2, (int)group);
                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + "Attachment" + _cons2, isAttachmentMail ? 1 : 0);
                }
                break;

            case ConserveType.Failed:
                {
                    int _cons = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + "Failed");
                    int _cons2 = _cons < 0 ? 1 : _cons + 1;

                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + "Failed", _cons2);

                    PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + "FailedTitle1Conserve" + _cons2, subject);
                    PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + "FailedMessage" + _cons2, message);
                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + "FailedGroup" + _cons2, (int)group);
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Keeps the slots contiguous from 1 to count. Example: with count 3, deleting slot 1 copies
    /// slot 2 to 1 and slot 3 to 2, removes the slot 3 keys and stores count 2. When conserve_no is
    /// at least the count, only that slot's keys are removed. A count of 0 or less returns without
    /// any change.
    /// </summary>
    public static void DeleteConserveMail(ConserveType type, int conserve_no)
    {
        string _countKey;
        string _titleKey;
        string _messageKey;
        string _groupKey;
        string _attachmentKey = null;

        if (type == ConserveType.Conserve)
        {
            _countKey = "Conserve";
            _titleKey = "Title1Conserve";
            _messageKey = "Message";
            _groupKey = "Group";
            _attachmentKey = "Attachment";
        }
        else
        {
            _countKey = "Failed";
            _titleKey = "FailedTitle1Conserve";
            _messageKey = "FailedMessage";
            _groupKey = "FailedGroup";
        }

        int _count = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + _countKey);

        if (_count <= 0)
        {
            return;
        }

        if (_count > conserve_no)
        {
            // 後ろのデータを繰り上げる
            for (int i = conserve_no + 1; i <= _count; i++)
            {
                var _title = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + _titleKey + i);
                var _message = PlayerPrefs.GetString(PlayerController.inst.fieldPlayer.playerNo + _messageKey + i);
                // A missing group key is carried over as FRIEND_TRANSMISSION.
                var _group = PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + _groupKey + i, (int)MailGroup.FRIEND_TRANSMISSION);

                PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + _titleKey + (i - 1), _title);
                PlayerPrefs.SetString(PlayerController.inst.fieldPlayer.playerNo + _messageKey + (i - 1), _message);
                PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + _groupKey + (i - 1), _group);

                // Only the Conserve family has an attachment key; for Failed it stays null, so
                // this step is skipped.
                if (_attachmentKey != null)
                {
                    PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + _attachmentKey + (i - 1), PlayerPrefs.GetInt(PlayerController.inst.fieldPlayer.playerNo + _attachmentKey + i, 0));
                }
            }

            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _titleKey + _count);
            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _messageKey + _count);
            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _groupKey + _count);

            if (_attachmentKey != null)
            {
                PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _attachmentKey + _count);
            }
        }
        else
        {
            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _titleKey + conserve_no);
            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _messageKey + conserve_no);
            PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _groupKey + conserve_no);

            if (_attachmentKey != null)
            {
                PlayerPrefs.DeleteKey(PlayerController.inst.fieldPlayer.playerNo + _attachmentKey + conserve_no);
            }
        }

        // The count drops by one whenever it was positive, whichever branch ran.
        PlayerPrefs.SetInt(PlayerController.inst.fieldPlayer.playerNo + _countKey, _count - 1);
    }

    /// <summary>
    /// An empty group array calls dst with null. Otherwise it starts one load per group at the same
    /// time and keeps the first result for each group.
    /// </summary>
    public static IEnumerator GetMailList(Action<CompactDictionary<MailGroup, MailInfo[]>> dst, MailGroup[] get_group, bool isTimeOut)
    {
        if (get_group.Length <= 0)
        {
            dst(null);
            yield break;
        }

        var dict = new CompactDictionary<MailGroup, MailInfo[]>();

        foreach (var group in get_group)
        {
            GetMailList((arg1, arg2) =>
            {
                if (dict.ContainsKey(arg2) == false)
                {
                    dict.Add(arg2, arg1);
                }
            }, group);
        }

        float _time = Time.time;

        // Waits one frame at a time until every group has answered, or, when isTimeOut is true,
        // until 15 seconds have passed. dst may then get a dictionary with some groups missing;
        // with isTimeOut false it waits until every group has answered.
        while (get_group.Length > dict.Count && (Time.time - _time < 15.0f || isTimeOut == false))
        {
            yield return null;
        }

        dst(dict);

        yield break;
    }

    public static Coroutine GetMailList(Action<MailInfo[], MailGroup> dst, MailGroup group)
    {
        // The four mail groups use the divided loader, which turns each batch into an array tagged
        // with the group. Any other group sends one MailLoadRequest and accepts only a response
        // whose group field matches.
        switch (group)
        {
            case MailGroup.FRIEND_RECEIVE:
            case MailGroup.FRIEND_TRANSMISSION:
            case MailGroup.GUILD_RECEIVE:
            case MailGroup.GUILD_TRANSMISSION:
                {
                    return CommonUtilBase.StartCoroutine(CommonApi.MailLoadListStart_Division(obj => dst(obj.ToArray(), group), group,
                        DivideReceiveCount, ReceiveCountMax));
                }
        }

        return NetManager.inst.ExchangePacketWithTrap<MailLoadResponse>(obj => dst(obj.infoS, group), new MailLoadRequest(group),
            obj => obj.group == group);
    }
}
