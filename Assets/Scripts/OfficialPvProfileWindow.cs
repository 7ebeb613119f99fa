//==========================================================================
// OfficialPvProfileWindow
//
// [機  能] プロフィール確認画面
//==========================================================================

using UnityEngine;

using System.Collections;

/// <summary>
/// Shows one character's profile (name, ID, level, job short name, guild, comment and inspection
/// index) with apply, forced-leave and back buttons. It reports how it closed through the result
/// callback and then destroys itself. The callback and context fields are set by Init, which each
/// Create overload calls right after building the window.
/// </summary>
public class OfficialPvProfileWindow : UiPanelControl
{
    // 共通
    [SerializeField]
    private UILabel LeftTitleLabel;             // [左タイトル] ラベル
    [SerializeField]
    private UILabel RightTitleLabel;            // [右タイトル] ラベル
    [SerializeField]
    private UILabel IDLabel;                    // [ID] ラベル
    [SerializeField]
    private UILabel IDTextLabel;                // [ID] 固定文言ラベル
    [SerializeField]
    private UILabel LevelLabel;                 // [レベル] ラベル
    [SerializeField]
    private UILabel LevelTextLabel;             // [レベル] 固定文言ラベル
    [SerializeField]
    private UILabel JobLabel;                   // [ジョブ] ラベル
    [SerializeField]
    private UILabel JobTextLabel;               // [ジョブ] 固定文言ラベル
    [SerializeField]
    private UILabel InspectionLabel;            // [検証指数] ラベル
    [SerializeField]
    private UILabel InspectionTextLabel;        // [検証指数] 固定文言ラベル
    [SerializeField]
    private UILabel GuildLabel;                 // [所属] ラベル
    [SerializeField]
    private UILabel GuildTextLabel;             // [所属] 固定文言ラベル
    [SerializeField]
    private UILabel MessageLabel;               // [コメント] ラベル
    [SerializeField]
    private UILabel MessageTextLabel;           // [コメント] 固定文言ラベル
    [SerializeField]
    private UILabel ApplyButtonLabel;           // [申請する] ボタンラベル
    [SerializeField]
    private UILabel ForcedLeaveButtonLabel;     // [脱退させる] ボタンラベル
    [SerializeField]
    private UILabel BackButtonLabel;            // [戻る] ボタンラベル
    [SerializeField]
    private GameObject ForcedLeaveButtonObj;    // [脱退させる] ボタンオブジェクト

    /// <summary>
    /// Profile on display. The first Init overload sets it directly, and InitTask sets it from the
    /// server callback. FriendApplyExec and ForcedLeaveExec read it later.
    /// </summary>
    private GetCharacterProfileRespons.CharacterProfileInfo profile;
    /// <summary>
    /// When false, Init hides the forced-leave button, so ForcedLeaveExec cannot be reached from
    /// the UI.
    /// </summary>
    private bool isLeader;
    /// <summary>
    /// Tournament number passed on to the forced-secession request.
    /// </summary>
    private int tournament_no;
    /// <summary>
    /// Focus component returned by CreateAndSetFocus during Awake.
    /// </summary>
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Team name sent with the forced-secession request; it stays empty until Init assigns it.
    /// </summary>
    private string myTeamName = string.Empty;

    // コールバック
    private System.Action<GameConstants.WindowResult> result;

    //==========================================================================
    // OfficialPvProfileWindow画面の生成
    //
    // [引　数] 
    //  res  : 閉じたときのresult
    // [戻り値] OfficialPvProfileWindowのGameObject
    //==========================================================================
    public static OfficialPvProfileWindow Create( System.Action<GameConstants.WindowResult> res, GetCharacterProfileRespons.CharacterProfileInfo prof, string teamName, bool _isLeader, int in_tournament_no )
    {
        // Both overloads load the same UI by path and name and take its OfficialPvProfileWindow
        // component. This one receives a profile that is already fetched, so the labels are filled
        // before Create returns.
        GameObject windowObject = CommonApi.CreateUi("OfficialPv/OfficialPvProfileWindow", "OfficialPvProfileWindow");
        OfficialPvProfileWindow window = windowObject.GetComponent<OfficialPvProfileWindow>();
        window.Init( res, prof, teamName, _isLeader, in_tournament_no );
        return window;
    }
    public static OfficialPvProfileWindow Create( System.Action<GameConstants.WindowResult> res, OfficialPvPteamMemberData data, string teamName, bool _isLeader,
                                                 int in_tournament_no )
    {
        // This overload receives member data instead of a profile. Init starts a coroutine that
        // fetches the profile by data.char_no, so the labels are filled only after that request
        // completes, which is after Create has returned.
        GameObject windowObject = CommonApi.CreateUi( "OfficialPv/OfficialPvProfileWindow", "OfficialPvProfileWindow" );
        OfficialPvProfileWindow window = windowObject.GetComponent<OfficialPvProfileWindow>() ;
        window.Init( res, data, teamName, _isLeader, in_tournament_no );
        return window;
    }

    //==========================================================================
    // 初期化処理
    //
    // [引　数] 
    //  prof     : キャラプロフィール
    //  teamName : チーム名
    // [戻り値] 無し
    //==========================================================================
    void Init(System.Action<GameConstants.WindowResult> res, GetCharacterProfileRespons.CharacterProfileInfo prof, string teamName, bool _isLeader,
              int in_tournament_no)
    {
        // The callback and context are stored for the button handlers and OnBackKey to use later.
        this.result    = res;
        this.profile   = prof;
        this.isLeader  = _isLeader;
        this.myTeamName = teamName;
        this.tournament_no = in_tournament_no;

        // Per-profile values are set here. The fixed caption labels are filled separately by
        // SetText from Awake.
        this.LeftTitleLabel.text = profile.character_name;
        this.IDLabel.text = profile.character_no.ToString();
        this.LevelLabel.text = profile.level.ToString();
        // The job number is turned into its short display name through the global job data.
        this.JobLabel.text =  GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(profile.job_no);
        this.GuildLabel.text = profile.guild_name;
        this.MessageLabel.text = profile.message;

        // When release_enabled is false, the numeric index is hidden and a fixed string-table text
        // is shown in its place.
        if (profile.release_enabled)
        {
            // The inspection index is formatted with the money-amount formatter, passing false as
            // the second argument.
            this.InspectionLabel.text = CommonUtil.GetTextOfMoneyAmount(profile.inspection_index, false);
        }
        else
        {
            InspectionLabel.text = StringTable.GetStringTable(StringTable.TableData.offpv_personal_profile_inspection_none);
        }

        // A non-leader never sees the forced-leave button. For a leader the button keeps whatever
        // active state the prefab gives it.
        if (isLeader == false)
        {
            this.ForcedLeaveButtonObj.SetActive(false);
        }
    }

    //==========================================================================
    // 初期化処理
    //
    // [引　数] 
    //  data     : メンバーデータ
    //  teamName : チーム名
    // [戻り値] 無し
    //==========================================================================
    Coroutine Init(System.Action<GameConstants.WindowResult> res, OfficialPvPteamMemberData data, string teamName, bool _isLeader,
                    int in_tournament_no)
    {
        // Runs InitTask as a coroutine on this component and returns its Coroutine handle.
        return StartCoroutine( InitTask( res, data, teamName, _isLeader, in_tournament_no ) );
    }
    IEnumerator InitTask(System.Action<GameConstants.WindowResult> res, OfficialPvPteamMemberData data, string teamName, bool _isLeader,
                    int in_tournament_no )
    {
        // The connecting dialog stays up for the whole fetch. It is removed at the end, after the
        // labels are filled.
        CommonUtilBase.CreateConnectDialog();
        result = res;
        isLeader = _isLeader;
        myTeamName = teamName;
        tournament_no = in_tournament_no;
        // The button is hidden before the network wait, so a non-leader never sees it while the
        // profile loads.
        if( isLeader == false )
        {
            ForcedLeaveButtonObj.SetActive( false );
        }
        // プロフィールを取得する
        yield return CommonApi.GetCharacterProfileStart( delegate( GetCharacterProfileRespons.CharacterProfileInfo prof )
        {
            // The request callback stores the profile. The label code after the yield reads this
            // field once the coroutine resumes.
            profile = prof;
        }, data.char_no );
        // 情報の設定
        LeftTitleLabel.text = profile.character_name;
        // The same label filling as the synchronous Init, applied here to the fetched profile.
        IDLabel.text = profile.character_no.ToString();
        LevelLabel.text = profile.level.ToString();
        JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName( profile.job_no );
        GuildLabel.text = profile.guild_name;
        MessageLabel.text = profile.message;
        if( profile.release_enabled )
        {
            InspectionLabel.text = CommonUtil.GetTextOfMoneyAmount( profile.inspection_index, false );
        }
        else
        {
            InspectionLabel.text = StringTable.GetStringTable( StringTable.TableData.offpv_personal_profile_inspection_none );
        }
        CommonUtilBase.DeleteConnectDialog();
    }

    // Awake関数
    protected override void Awake()
    {
        // Base Awake runs first, then the fixed texts and focus setup. Neither depends on the
        // profile, so both can run before Init.
        base.Awake();

        // 文字列テーブルを使用してテキスト設定
        SetText();

        // フォーカス設定
        SetFocus();
    }

    //=========================================================================
    // テキスト設定
    //=========================================================================
    void SetText()
    {
        // Caption labels take their text from string-table keys. Most keys come from the
        // friend-profile set; the inspection caption uses an offpv key.
        this.IDTextLabel.text           = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_id);
        this.JobTextLabel.text          = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_job);
        this.GuildTextLabel.text        = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_guild);
        this.InspectionTextLabel.text   = StringTable.GetStringTable(StringTable.TableData.offpv_personal_profile_inspection);
        this.MessageTextLabel.text      = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_message);

        // The right title and the three button labels are also fixed string-table texts.
        this.RightTitleLabel.text       = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_title);
        this.ApplyButtonLabel.text      = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_button_apply);
        this.ForcedLeaveButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_button_forced_leave);
        this.BackButtonLabel.text       = StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_button_back);
    }

    //==========================================================================
    // 申請実行
    //
    // [引　数] なし
    // [戻り値] なし
    //==========================================================================
    void FriendApplyExec()
    {
        // The window is hidden rather than destroyed while the message input is open, so a cancel
        // can show it again.
        this.gameObject.SetActive(false);

        // メッセージの入力画面を表示
        FriendInputExec.Create(
            (res, message) =>
            {
                // 戻されたとき
                if (res == false)
                {
                    // Input was cancelled: this window is restored and no application is sent.
                    this.gameObject.SetActive(true);
                    return;
                }

                // The typed message passes through ReplaceInvalidChars before it goes out with the
                // friend application.
                string strMessage = CommonUtilBase.ReplaceInvalidChars( message );

                // フレンドマネージャにフレンド申請要求し、通信成功時に画面を閉じる
                FriendManager.m_inst.FriendApplyTask(profile.character_no, profile.character_name, strMessage,
                    ()=>
                    {
                        // BUTTON1 is reported and the window destroyed only when FriendApplyTask
                        // invokes this completion callback.
                        result.Invoke(GameConstants.WindowResult.BUTTON1);
                        Destroy(this.gameObject);
                    });
            },
            StringTable.GetStringTable(StringTable.TableData.comaddfriend_profile_button_apply),
            string.Format(StringTable.GetStringTable(StringTable.TableData.comprofile_addfriend_profile_message), LeftTitleLabel.text),
            StringTable.GetStringTable(StringTable.TableData.comprofile_addfriend_message) + "",
            StringTable.GetStringTable(StringTable.TableData.comprofile_addfriend_input_default));
    }

    //==========================================================================
    // 脱退させる実行
    //
    // [引　数] なし
    // [戻り値] なし
    //==========================================================================
    IEnumerator ForcedLeaveExec()
    {
        // The connecting dialog stays up until the response callback removes it, which happens
        // before either result dialog opens.
        CommonUtilBase.CreateConnectDialog();

        // The request carries the team name, the target's character number and name, and the
        // tournament number.
        yield return CommonApi.OPvPForcedSecession( (ServerApiResult res) =>
        {
            CommonUtilBase.DeleteConnectDialog();

            // Only OPvPSecessionResult_Ok counts as success; any other result falls through to the
            // failure dialog.
            if( res == ServerApiResult.OPvPSecessionResult_Ok )
            {

                // On success, the message includes the removed character's name. Closing the
                // dialog reports BUTTON1 and destroys this window.
                OkWindowExec.Create( delegate( bool o_res )
                {
                    result.Invoke( GameConstants.WindowResult.BUTTON1 );
                    Destroy( this.gameObject );
                }, StringTable.GetStringTable( StringTable.TableData.offpv_kick_message6 ),
                string.Format( StringTable.GetStringTable( StringTable.TableData.offpv_kick_message7 ), profile.character_name ) );
                // Returning here stops the failure dialog below from also opening after a success.
                return;
            }

            // On failure, closing the dialog reports RETRY, the same result as Back, and destroys
            // the window.
            OkWindowExec.Create( delegate( bool o_res )
            {
                result.Invoke( GameConstants.WindowResult.RETRY );
                Destroy( this.gameObject );
            }, StringTable.GetStringTable( StringTable.TableData.offpv_kick_message6 ),
                StringTable.GetStringTable( StringTable.TableData.offpv_kick_message8 ) );

        }, myTeamName, profile.character_no, profile.character_name, tournament_no );
    }

    /*  Unity上でUI_LowPanelをクリックした場合のみ反応するコールバック。
        クリックされたUI_LowPanelのGameObjectをパラメータとする。
        引数：スクリプト名、関数名、戻り値は固定。
        関数名も固定。*/
    public override void OnChildClick(GameObject component)
    {
        // Each click runs OnClickTask as a coroutine. Buttons are recognised by GameObject name,
        // so renaming them in the prefab changes which branch runs.
        StartCoroutine(OnClickTask(component));
    }

    //==========================================================================
    // [クリック]実行タスク
    //
    // [引　数] 
    //  component : クリックされたオブジェクト
    // [戻り値] 無し
    //==========================================================================
    protected virtual IEnumerator OnClickTask(GameObject component)
    {
        // Names must match the prefab objects exactly. A clicked child with any other name falls
        // through every branch and does nothing.
        if (component.name == "ApplyButton")
        {
            // 申請を実行する
            FriendApplyExec();
        }
        else if (component.name == "ForcedLeaveButton")
        {
            // Forced leave first asks for confirmation, using the title label to name the target.
            // ForcedLeaveExec starts only when the answer is yes.
            YesNoExec.Create(
                delegate ( bool res )
                {
                    // A "no" answer closes the confirmation and leaves this window open and
                    // unchanged.
                    if (res == true)
                    {
                        // 強制脱退処理を実行する
                        StartCoroutine(ForcedLeaveExec());
                    }
                },
                StringTable.GetStringTable(StringTable.TableData.offpv_kick_message6),
                string.Format(StringTable.GetStringTable(StringTable.TableData.offpv_kick_message9), LeftTitleLabel.text)
            ) ;
        }
        else if (component.name == "BackButton")
        {
            // 戻る
            result.Invoke(GameConstants.WindowResult.RETRY);
            // Back sends no request. It reports RETRY and destroys the window.
            Destroy(this.gameObject);
        }
        // Waits one frame. Every branch above has done its work before this point.
        yield return null;
    }



    /*  　ハードウェアの戻るボタンが押された際に呼び出されるコールバック
        　引数：スクリプト名、関数名、戻り値は固定。
        　　　　関数名も固定。*/
    public override void OnBackKey()
    {
        // 他のオーバーレイパネルが表示されている場合は、戻るボタンの操作はしない
        if (OverlayUiPanelControl.isExist)
            return;
        // The hardware back key does the same as the Back button: it reports RETRY and destroys
        // the window.
        result.Invoke(GameConstants.WindowResult.RETRY);
        Destroy(this.gameObject);
    }

    //=========================================================================
    // フォーカス設定
    //=========================================================================
    void SetFocus()
    {
        // Focus is built in ONLY_ONE mode from the list GetFocusObjList returns, rooted at this
        // window's GameObject.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ONLY_ONE, this.gameObject);
    }

    //---------------------------------------------------------------
    // フォーカスリスト取得
    //---------------------------------------------------------------
    public System.Collections.Generic.List<GameObject> GetFocusObjList()
    {
        var focusObjList = new System.Collections.Generic.List<GameObject>();

        // ボタン
        focusObjList.Add(ApplyButtonLabel.transform.parent.gameObject);
        // Apply, forced leave and back are added in that order. The forced-leave object is added
        // even when Init later deactivates it for a non-leader.
        focusObjList.Add(ForcedLeaveButtonObj);
        focusObjList.Add(BackButtonLabel.transform.parent.gameObject);

        return focusObjList;
    }
}
