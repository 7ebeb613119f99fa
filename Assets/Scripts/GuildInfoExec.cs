/*
 * Runs the guild information panel. Awake looks up an optional help book, fills the static labels
 * from the string table, routes bulletin board clicks back to this panel and builds controller
 * focus. Start works out whether the local player is the leader or a sub-leader, stores that on
 * the shared guild menu, then loads the guild info and the first bulletin message. Clicks reach
 * OnChildClick and run as coroutines, which mostly hide this panel, open another window and
 * refresh when it returns. Editing the notice opens a touch keyboard that Update checks each
 * frame, posting the trimmed and filtered text once input is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class GuildInfoExec : UiPanelControl
{
    [SerializeField]
    private UILabel GuildNameLabel;

    [SerializeField]
    private UILabel GuildMemberLabel;

    [SerializeField]
    private UILabel GuildSkillLabel;

    [SerializeField]
    private UILabel GuildStatusLabel;

    [SerializeField]
    private UILabel NotificationsButtonLabel;

    [SerializeField]
    private UILabel CloseLabel;

    [SerializeField]
    private UILabel InspectionTitleLabel;

    [SerializeField]
    private UILabel InspectionIndexLabel;

    [SerializeField]
    private UILabel EstablishmentTitleLabel;

    [SerializeField]
    private UILabel EstablishmentDateLabel;

    [SerializeField]
    private UILabel NoticeTitleLabel;

    [SerializeField]
    private UILabel NoticeCuttingLabel;

    [SerializeField]
    private UILabel BulletinBoardTitleLabel;

    [SerializeField]
    private UIDraggablePanel DraggablePanel;

    [SerializeField]
    private UILabel NoticeComment;

    [SerializeField]
    private GameObject NoticeButton;

    [SerializeField]
    private UILabel BoardNameLabel;

    [SerializeField]
    private UILabel BoardCommentLabel;

    [SerializeField]
    private GameObject BulletinBoardWindow;

    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>
    /// Null when the guild entry in the content invite data is missing or disabled, or when no help
    /// book matches its id; the help button is then hidden and OnClickHelpBook does nothing.
    /// </summary>
    private HelpBookElement helpBookElement;
    
    /// <summary>
    /// Shared guild menu holding the guild info, the member list and the role flags; assigned in
    /// Awake before Start reads it.
    /// </summary>
    private GuildMenuExec guildMenu;

    /// <summary>
    /// Non-null only while a notice edit is open; Update clears it on submit, on cancel, or on
    /// logout or field change.
    /// </summary>
    private TouchScreenKeyboard NoticeKeyboard = null;

    /// <summary>
    /// Set when the keyboard opens and required before Update will post; cleared after the post
    /// finishes or on cancel.
    /// </summary>
    private bool NoticeSendFlag = false;

    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Passed as the per-line count when formatting the first board comment; times MAX_LINAGE_COUNT
    /// it gives the total limit, 18 * 6 = 108.
    /// </summary>
    private readonly int MAX_WORD_COUNT = 18;

    private readonly int MAX_LINAGE_COUNT = 6;

    /// <summary>
    /// Editable in the inspector; keyboard text longer than this is cut to this many characters
    /// before it is posted.
    /// </summary>
    [SerializeField]
    private int MaxNoticeTextCount = 150;

    /// <summary>
    /// Notice text after symbol stripping, word filtering and character replacement; this same
    /// string is posted and then shown.
    /// </summary>
    private string m_text = string.Empty;

    /**
    初期化
    */
    public static GuildInfoExec Create()
    {
        // Builds the panel from the prefab path under the UI root and returns its GuildInfoExec
        // component.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/GuildInfo_ui").GetComponent<GuildInfoExec>();
        return window;
    }
    
    protected override void Awake()
    {
        base.Awake();

        // 説明書
        var content_invite = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.GUILD);
        // The help book is looked up only when an invite entry exists and is enabled.
        helpBookElement = content_invite.HasValue && content_invite.Value.isEnable ?
            GlobalResources.GLOBAL_RESOURCES.helpBookData.find(content_invite.Value.help_book_id) : null;
        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }

        // Assigned here so that Start and the refresh coroutines can read and write the shared
        // guild state.
        guildMenu = GuildManager.m_inst.guildMenu;
        SetTexts();

        // 情報掲示板ウィンドウにコンポーネントをセット
        BulletinBoardWindow.AddComponent<UiComponentControl>().panelControll = this;

        // Runs after the labels are set up; the focus list takes the parents of several of these
        // labels.
        SetFocus();
    }

    /// <summary>
    /// 表示しているテキストを登録
    /// </summary>
    private void SetTexts()
    {
        // Sets only titles and button captions; the guild-specific values are filled in
        // BulletinBoardInfoUpdate.
        GuildMemberLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_1);
        GuildSkillLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_2);
        GuildStatusLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_51);
        NotificationsButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SETTING_LABEL);
        CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_BUTTON_2);
        InspectionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_13);
        EstablishmentTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_14);
        NoticeTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_3);
        BulletinBoardTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_6);
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    private IEnumerator Start()
    {
        int player_no;

        // 通知設定が機能しているか
        if (!GameSystemBase.IsEnablePushNotifications)
        {
            // Destroys the label's parent so the whole notification button goes away when push
            // notifications are not available.
            Destroy(NotificationsButtonLabel.transform.parent.gameObject);
        }

        // マスターおよびサブマスターの判定
        player_no = PlayerController.inst.fieldPlayer.playerNo;
        // Compares the leader number in the guild info already held by the shared menu with the
        // local player's number.
        guildMenu.m_masterFlag = (guildMenu.m_guildInfo.leader_no == player_no) ? true : false;

        // Finds the local player's own member record and reads its sub_leader_flg, where 1 means
        // sub-leader.
        var mb = Array.Find(guildMenu.m_member_infos, info => player_no == info.charactor_no);
        guildMenu.m_subMasterFlag = mb.sub_leader_flg == 1;

        // Counts every member flagged as sub-leader and stores the count on the shared menu; this
        // panel does not read it.
        var membs = Array.FindAll(guildMenu.m_member_infos, info => info.sub_leader_flg == 1);
        guildMenu.m_subMasterCount = membs.Length;

        // ギルド情報の取得
        yield return BulletinBoardInfoUpdate();        
    }

    /// <summary>
    /// フレームワーク内でのアップデート
    /// </summary>
    private void Update()
    {
        // 掲示テキスト入力キーボード開いていたら
        if (NoticeKeyboard != null)
        {
            // 入力完了したらテキスト送信
            if (NoticeKeyboard.done && !NoticeKeyboard.wasCanceled && NoticeSendFlag)
            {
                // Cuts the text to MaxNoticeTextCount first, so 200 characters with a limit of 150
                // post as the first 150; NoticeSend starts its own coroutine, so Update does not
                // wait.
                NoticeSend(StringLengthCheck(NoticeKeyboard.text, MaxNoticeTextCount));
                NoticeKeyboard = null;
            }
            else
            {
                // ログアウトかフィールド移動中ならキーボードを閉じる
                if (!NetManager.inst.isLogin || UIManager.playerControlPad.IsFieldChange)
                {
                    // On logout or field change the keyboard is closed and nothing is posted.
                    NoticeKeyboard.active = false;
                    NoticeKeyboard = null;
                }

                // 中止されたら破棄
                if (NoticeKeyboard != null && NoticeKeyboard.wasCanceled)
                {
                    // The null check above is needed because the logout branch may already have
                    // cleared the keyboard in this same frame.
                    NoticeSendFlag = false;
                    NoticeKeyboard = null;
                }
            }
        }
    }

    /// <summary>
    /// 表示情報の更新
    /// </summary>
    public IEnumerator BulletinBoardInfoUpdate()
    {
        // The board labels are cleared first so old text does not stay when the new list comes
        // back empty.
        LabelReset();
        CommonUtilBase.CreateConnectDialog();

        // ギルド情報の取得
        System.Action<GuildInfo, GuildMemberInfo[]> guildInfo = (in_info, in_memberInfo) =>
        {
            // Only the guild info replaces the shared copy; the member array from the callback is
            // ignored.
            guildMenu.m_guildInfo = in_info;             
        };

        yield return CommonApi.GetGuildInfoStart(guildInfo, 0, false);

        // UIの更新
        GuildInfo info = guildMenu.m_guildInfo;
        // Shows the guild name and level through the GUILD_TEXT_42 format string.
        GuildNameLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_42), info.name, info.lv);
        InspectionIndexLabel.text = CommonUtil.GetTextOfMoneyAmount(info.guild_inspection, false);
        EstablishmentDateLabel.text = CommonUtilBase.UnixTimeStampToDateTime(info.create_date).ToString();
        // Strips symbols but keeps newlines, then runs the NG word filter before showing the
        // notice.
        NoticeComment.text = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(NGUITools.StripSymbols(info.message, "\n")); 

        // マスターかサブマスター以外は掲示編集ボタンを非表示
        if (!guildMenu.m_masterFlag && !guildMenu.m_subMasterFlag)
        {
            // Non-leaders lose the notice edit button; nothing here turns it back on, so it stays
            // hidden after later refreshes.
            CommonUtilBase.SetActiveRecursively(NoticeButton, false);
        }

        // 掲示版にメッセージ一覧の表示
        DraggablePanel.ResetPosition();
        // Runs a nested connect dialog pair of its own; the outer dialog created above is removed
        // only after this finishes.
        yield return BulletinBoardUpdate();

        CommonUtilBase.DeleteConnectDialog();
    }
    
    /// <summary>
    /// 情報掲示板とのやり取り
    /// </summary>
    private IEnumerator BulletinBoardUpdate()
    {
        CommonUtilBase.CreateConnectDialog();

        // Starts empty so the length check below still works if the callback never assigns a
        // result.
        GuildMessageElement[] eles = new GuildMessageElement[0];
        int from_no = 0;
        int mode = 1;

        // 情報掲示板の呼び出し
        yield return CommonApi.GuildMessageListStart((obj, isNext) =>
        {
            eles = obj;
        }, from_no, mode);

        CommonUtilBase.DeleteConnectDialog();

        // 何らっかのメッセージが入っていた場合メッセージを表示
        if(eles.Length > 0)
        {
            // 初めのメッセージの名前とコメントだけ表示
            BoardNameLabel.text = GuildUtil.GetGuildMessageNameString(eles[0]);
            // Only the newest-listed element, index 0, is shown, with 18 characters per line and
            // 108 in total.
            BoardCommentLabel.text = GuildUtil.GetGuildMessageCommentString(eles[0], MAX_WORD_COUNT, MAX_WORD_COUNT * MAX_LINAGE_COUNT);
        }            
    }

    /// <summary>
    /// 掲示板のラベルリセット
    /// </summary>
    private void LabelReset()
    {
        BoardNameLabel.text = string.Empty;
        BoardCommentLabel.text = string.Empty;
    }

    /// <summary>
    /// ギルド内情報掲示板への送信処理
    /// </summary>
    private Coroutine NoticeSend(string in_text)
    {
        // Returns the Coroutine so a caller could wait on it; Update does not.
        return StartCoroutine(noticeSend(in_text));
    }
    /// <summary>
    /// ギルド内情報掲示板への送信処理
    /// </summary>
    private IEnumerator noticeSend(string in_text)
    {
        // 記号を除去
        in_text = NGUITools.StripSymbols(in_text, "\n");

        // Steps run in order: strip symbols, filter NG words, replace invalid characters; the
        // final string is both posted and displayed.
        m_text = in_text;
        m_text = GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_text);
        m_text = CommonUtilBase.ReplaceInvalidChars(m_text);
        
        // 情報掲示板を書き込む
        yield return CommonApi.SetGuildMessageStart((obj) => {; }, m_text);
        // The send result is ignored, so the flag is cleared and the label updated once the call
        // returns, whatever it returned.
        NoticeSendFlag = false;
        NoticeComment.text = m_text;
        DraggablePanel.ResetPosition();
    }
    
    /// <summary>
    /// 各ウィンドウの有効化
    /// </summary>
    private void WindowOnOff(bool enable)
    {        
        GameObject child;

        // 子供分の処理を回す
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Turns each direct child on or off recursively; the root object's own active state is
            // left as it is.
            child = transform.GetChild(i).gameObject;            
            CommonUtilBase.SetActiveRecursively(child, enable);
        }
    }

    /// <summary>
    /// 文字数調整
    /// </summary>
    private string StringLengthCheck(string in_text, int textMax)
    {
        // One Remove already cuts the text to textMax, so the loop body runs once; for example, a
        // length of 160 with a maximum of 150 gives 150, and shorter text is returned unchanged.
        string changeText = in_text;
        if (changeText.Length > textMax)
        {
            while (changeText.Length > textMax)
            {
                changeText = changeText.Remove(textMax);
            }
        }
        return changeText;    
    }

    /// <summary>
    /// デバッグメニューの入力欄の更新処理
    /// </summary>
    private IEnumerator DebugInputTask(System.Action<string> text)
    {
        // Passes each entered string on to the given callback.
        yield return CommonApi.DebugInputTask(in_text => text(in_text));
    }

    /// <summary>
    /// ボタン処理
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine because the "member" case waits on the status screen.
        StartCoroutine(OnClickTask(component));
    }
    private IEnumerator OnClickTask(GameObject component)
    {
        // Actions depend on the clicked object's name, which must match the prefab's object names;
        // unknown names do nothing.
        string componentName = component.name;

        switch (componentName)
        {
            case "salesPoint":
            {
                // Hidden while the skill menu is open; the callback shows the panel again and
                // reloads the guild data.
                CommonUtilBase.SetActiveRecursively(gameObject, false);

                // ギルドスキル設定メニュー作成
                GuildSkillMenu.Create((res) => 
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, true);

                    StartCoroutine(BulletinBoardInfoUpdate());
                });
                break;
            }
            case "notification":
            {
                var guildPushNotifications = GuildPushNotifications.WindowController.Create();
                // OK shows this panel again without a reload; any other result closes the whole
                // guild menu.
                guildPushNotifications.callback = (result) => 
                {
                    // OKボタンなら再表示
                    if(result == GameConstants.WindowResult.OK)
                    {
                        gameObject.SetActive(true);
                        return;
                    }

                    // 閉じる
                    guildMenu.AllDelete();
                };
                guildPushNotifications.CreateMainWindow();
                // Hidden only after the notification window has been created.
                gameObject.SetActive(false);
                
                break;
            }
            case "HelpBookButton":
            {
                OnClickHelpBook();
                break;
            }
            case "Removal":
            {
                CommonUtilBase.SetActiveRecursively(gameObject, false);

                GuildMemberInfoExec.Create(res => 
                {
                    // A successful result closes the whole guild menu; any other result shows this
                    // panel again and refreshes it.
                    if(res == GuildManager.Result.SUCCESS)
                    {
                        guildMenu.AllDelete();
                    }
                    else
                    { 
                        CommonUtilBase.SetActiveRecursively(gameObject, true);
                        StartCoroutine(BulletinBoardInfoUpdate());
                    }                    
                });
                break;
            }
            case "member":
            {
                // ギルドステータスを表示して情報を更新
                CommonUtilBase.SetActiveRecursively(guildMenu.guildStatus.gameObject, true);
                // The status screen is shown and its data loaded before this panel hides, so one
                // of the two stays visible.
                yield return guildMenu.guildStatus.InitInfo();
                CommonUtilBase.SetActiveRecursively(gameObject, false);
                break;                    
            }
            case "Administrative":
            {
                // The board window's callback always shows this panel again and refreshes it,
                // whatever the result.
                CommonUtilBase.SetActiveRecursively(gameObject, false);

                GuildBulletinBoardWindow.Create(res =>
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, true);
                    StartCoroutine(BulletinBoardInfoUpdate());
                });
                break;
            }                
            // Closes the whole guild menu, the same as the back key.
            case "level":
            {
                // 閉じる
                guildMenu.AllDelete();
                break;
            }                
            case "NoticeComment":
            {
                // The keyboard starts with the shared guild info's m_text, not this panel's
                // m_text, and uses a string-table placeholder.
                NoticeKeyboard = TouchScreenKeyboard.Open(guildMenu.guildInfo.m_text, TouchScreenKeyboardType.Default,
                                                         false, false, false, false, StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_28));
                NoticeSendFlag = true;
                break;
            }
            default:
            {
                break;
            }
        }
    }

    /// <summary>
    /// ギルドベースの遊び方
    /// </summary>
    private void OnClickHelpBook()
    {
        // Guard for the case where Awake found no help book.
        if (helpBookElement == null)
        {
            return;
        }
        
        // このウィンドウを非表示に
        gameObject.SetActive(false);

        // The help result is ignored; closing the help only shows this panel again.
        var helpBookButton = HelpContentExec.Create((res) =>
        {
            // このウィンドウを再表示
            gameObject.SetActive(true);
        }, helpBookElement);
    }

    // 戻るボタン処理
    public override void OnBackKey()
    {
        // 閉じる
        guildMenu.AllDelete();
    }

    private void SetFocus()
    {
        // Builds the focus component from the list below, in LEFT_STICK_3 mode, and keeps it in
        // m_FocusCom.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_STICK_3, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        // Uses the parent objects of the labels as the focusable buttons, plus the bulletin board
        // window itself.
        List<GameObject> focusObjList = new List<GameObject>();
        focusObjList.Add(GuildStatusLabel.transform.parent.gameObject);
        focusObjList.Add(GuildMemberLabel.transform.parent.gameObject);
        focusObjList.Add(GuildSkillLabel.transform.parent.gameObject);
        focusObjList.Add(NotificationsButtonLabel.transform.parent.gameObject);
        focusObjList.Add(CloseLabel.transform.parent.gameObject);
        focusObjList.Add(NoticeCuttingLabel.transform.parent.gameObject);
        focusObjList.Add(BulletinBoardWindow);
        return focusObjList;
    }
}
