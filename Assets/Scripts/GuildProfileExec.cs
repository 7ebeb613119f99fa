/*
 * Shows one guild member's profile in a panel and runs the guild actions a viewer may take on that
 * member. Create instantiates the panel and starts the setInfo coroutine, which loads the member's
 * profile and my-room capacity, fills the labels and then calls SetWindow to choose which buttons
 * are shown. Clicks arrive through OnChildClick and are dispatched by object name in OnClickTask
 * to friend request, leaving the guild, master transfer, exile, sub-master toggling, my-room entry
 * or close. Each action hides the panel while its dialog is open. A cancel reactivates the panel
 * and reruns SetWindow; a finished action reports a GuildManager.Result through the stored
 * callback and destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ギルド_メンバー個別情報
/// </summary>
public class GuildProfileExec : UiPanelControl
{
	// 固定情報
	[SerializeField] private UILabel	    LeftTitleLabel;
	[SerializeField] private UILabel        RightTitleLabel;
	[SerializeField] private UILabel		LevelTextLabel;
	[SerializeField] private UILabel		JobTextLabel;
	[SerializeField] private UILabel		GuildTextLabel;
	[SerializeField] private UILabel		MessageTextLabel;
    [SerializeField] private UILabel        TotalPaymentTextLabel;
    [SerializeField] private UILabel        InspectionTextLabel;
    [SerializeField] private UILabel		ApplyButtonLabel;
	[SerializeField] private UILabel		TrustButtonLabel;
	[SerializeField] private UILabel		ExileButtonLabel;
	[SerializeField] private UILabel		CloseButtonLabel;
    [SerializeField] private UILabel        MyRoomButtonLabel;
    [SerializeField] private UISprite       MyRoomSprite;
    [SerializeField] private UILabel        SubMasterButtonLabel;
    [SerializeField] private UISprite       SubMasterSprite;
    
    [SerializeField] private UILabel		PlayerNoLabel;
	[SerializeField] private UILabel		LevelLabel;
	[SerializeField] private UILabel		JobLabel;
	[SerializeField] private UILabel		GuildLabel;
	[SerializeField] private UILabel		MessageLabel;
    [SerializeField] private UILabel        TotalPaymentLabel;
    [SerializeField] private UILabel        InspectionLabel;
	
	[SerializeField] private GameObject		ApplyButtonObj;
	[SerializeField] private UISlicedSprite	ApplyButtonBack;
	[SerializeField] private GameObject		TrustButtonObj;
	[SerializeField] private GameObject		ExileButtonObj;
    [SerializeField] private GameObject     SubMasterButtonObj;

    /// <summary>
    /// Member being displayed; set once in setInfo and read by every later action and dialog text.
    /// </summary>
    GuildMemberInfo m_memberInfo;
	/// <summary>
	/// Whether the viewer is guild master, as passed by the caller; gates the Trust button, and
	/// together with m_subMasterFlag the Exile and SubMaster buttons.
	/// </summary>
	bool m_masterFlag;
    /// <summary>
    /// Whether the viewer is a sub-master, as passed by the caller; gives Exile and sub-master
    /// appointment rights but not Trust.
    /// </summary>
    bool m_subMasterFlag;

    /// <summary>
    /// True when the displayed member is the guild leader, found by comparing the guild's leader_no
    /// with the member's charactor_no.
    /// </summary>
    bool    m_member_master;
    /// <summary>
    /// True when the displayed member is already a sub-master (sub_leader_flg == 1); decides
    /// whether the SubMaster button appoints or dismisses and which caption it shows.
    /// </summary>
    bool    m_member_subMaster;
    /// <summary>
    /// Fallback cap on sub-masters, replaced in Awake when the constant table has an entry.
    /// </summary>
    int     m_subMasterMax = 2;

    /// <summary>
    /// Gray used to show the friend-request button as unavailable.
    /// </summary>
    readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);
    GuildMenuExec   guildMenu;

    /// <summary>
    /// Guild name from the profile response; shown in GuildLabel and inserted into the leave-guild
    /// confirmation.
    /// </summary>
    string guildName;

    /// <summary>
    /// Set by SetWindow when the member is the local player; it turns the friend-request button
    /// into a leave-guild button.
    /// </summary>
    bool myProfileFlag = false;
    /// <summary>
    /// Caller's callback, invoked with Close, Update or Back just before the panel destroys itself.
    /// </summary>
    System.Action<GuildManager.Result> result;

	/// <summary>
	/// Returns as soon as loading starts; the labels are filled later by the coroutine SetInfo
	/// starts, not before this returns.
	/// </summary>
	public static GuildProfileExec Create(System.Action<GuildManager.Result> res, bool in_masterFlag, bool in_subMasterFlag, GuildMemberInfo in_info)
	{
		GuildProfileExec panel = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildProfilePanel").GetComponent<GuildProfileExec>();
		panel.SetInfo(res, in_masterFlag, in_subMasterFlag, in_info);
		return panel;
    }

    /// <summary>
    /// Caches the guild menu, writes the fixed captions, reads the sub-master cap and registers
    /// keyboard focus. The my-room button starts disabled until MyRoomButtonCheck reports free
    /// capacity.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        guildMenu = GuildManager.m_inst.guildMenu;
        SetText();

        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_SUB_MASTER_MAX);

        if (element != null)
        {
            // Only the first value of the constant entry is used; it must parse as an integer, or
            // int.Parse throws here.
            m_subMasterMax = int.Parse(element.value[0]);
        }

        ChangeMyRoomButtonColor(false);

        SetFocus();
    }

    /// <summary>
    /// Fixed captions from the string table. ApplyButtonLabel and SubMasterButtonLabel are
    /// overwritten later by SetWindow, depending on whose profile this is.
    /// </summary>
    private void SetText()
    {
        JobTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MORD);
        GuildTextLabel.text = StringTable.GetStringTable(StringTable.TableData.RECI);
        MessageTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MORE);
        RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GP_OTHER_INFO);
        TotalPaymentTextLabel.text = StringTable.GetStringTable(StringTable.TableData.DAILY_TOTAL_AMOUNT);
        InspectionTextLabel.text = StringTable.GetStringTable(StringTable.TableData.GP_GUILD_APOSTROPHI);
        ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORF);
        TrustButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORG);
        ExileButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORH);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORJ);
        MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_NAME);
        SubMasterButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORK);
    }

    Coroutine SetInfo(System.Action<GuildManager.Result> res, bool in_masterFlag, bool in_subMasterFlag, GuildMemberInfo in_info)
	{
        return StartCoroutine(setInfo(res, in_masterFlag, in_subMasterFlag, in_info));
    }

    /// <summary>
    /// Stores the arguments before any request so the callbacks and SetWindow can read them. One
    /// connect dialog covers both server requests and is removed only after every label is written.
    /// </summary>
    IEnumerator setInfo(System.Action<GuildManager.Result> res, bool in_masterFlag, bool in_subMasterFlag, GuildMemberInfo in_info)
    {
        result = res;
        m_masterFlag = in_masterFlag;
        m_subMasterFlag = in_subMasterFlag;
        m_memberInfo = in_info;
        // Leader check reads the guild info cached on the guild menu, not the argument, so that
        // menu must already hold the current guild.
        m_member_master  = GuildManager.m_inst.guildMenu.m_guildInfo.leader_no == m_memberInfo.charactor_no;
        m_member_subMaster = in_info.sub_leader_flg == 1;

        CommonUtilBase.CreateConnectDialog();
        // Fills only the fields that come from the server profile. The message passes the NG-word
        // filter and then invalid-character replacement; inspection shows the money amount only
        // when release_enabled is true, otherwise a fixed string.
        System.Action<GetCharacterProfileRespons.CharacterProfileInfo> callback = (GetCharacterProfileRespons.CharacterProfileInfo prof) =>
        {
            MessageLabel.text = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(prof.message));
            guildName = prof.guild_name;
            InspectionLabel.text = prof.release_enabled ?
                CommonUtil.GetTextOfMoneyAmount(prof.inspection_index, false) : StringTable.GetStringTable(StringTable.TableData.SERVICE_039);
        };

        yield return CommonApi.GetCharacterProfileStart(callback, m_memberInfo.charactor_no);
        // Re-enables the my-room button only if the member's room reports capacity above zero.
        yield return MyRoomButtonCheck(m_memberInfo.charactor_no);

        LeftTitleLabel.text = m_memberInfo.name;
        // その他の情報
        // プレイヤーNO
        PlayerNoLabel.text = string.Format(StringTable.GetStringTable(
            StringTable.TableData.MORN), m_memberInfo.charactor_no);
        // Lv
        LevelLabel.text = m_memberInfo.lv.ToString();
        // 職業
        JobLabel.text    = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(m_memberInfo.job_no);
        GuildLabel.text = guildName;
        TotalPaymentLabel.text = CommonUtil.GetTextOfMoneyAmount(m_memberInfo.total_payment_new, false);

        CommonUtilBase.DeleteConnectDialog();
        // Buttons are set up only after the data is in, because the friend check and role flags
        // affect them.
        SetWindow();
    }
    /// <summary>
    /// 画面切り替え処理
    /// </summary>
    void SetWindow()
	{
        // Own profile: the friend-request button becomes "leave guild", the management buttons are
        // hidden and the my-room button's parent is deactivated.
        if (m_memberInfo.charactor_no == PlayerController.inst.fieldPlayer.playerNo)
        {
            myProfileFlag = true;
            ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MOWA);

            CommonUtilBase.SetActiveRecursively(TrustButtonObj, false);
            CommonUtilBase.SetActiveRecursively(ExileButtonObj, false);
            CommonUtilBase.SetActiveRecursively(SubMasterButtonObj, false);

            ApplyButtonLabel.color = Color.white;
            ApplyButtonBack.color = Color.white;
            ApplyButtonBack.transform.parent.GetComponent<Collider>().enabled = true;

            MyRoomButtonLabel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            myProfileFlag = false;
            ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MORF);

            // Example: the viewer is master and the member is an ordinary member, so Trust, Exile
            // and SubMaster are all shown. A sub-master viewing another sub-master sees Exile
            // only, because dismissal needs m_masterFlag. Anyone viewing the leader gets no Exile
            // or SubMaster button.
            if (m_masterFlag || m_subMasterFlag)
            {
                CommonUtilBase.SetActiveRecursively(TrustButtonObj, m_masterFlag);
                CommonUtilBase.SetActiveRecursively(ExileButtonObj, !m_member_master);

                if (m_member_master)
                {
                    CommonUtilBase.SetActiveRecursively(SubMasterButtonObj, false);
                }
                else if (!m_member_subMaster)
                {
                    CommonUtilBase.SetActiveRecursively(SubMasterButtonObj, true);
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(SubMasterButtonObj, m_masterFlag);
                }
            }
            else
            {
                CommonUtilBase.SetActiveRecursively(TrustButtonObj, false);
                CommonUtilBase.SetActiveRecursively(ExileButtonObj, false);
                CommonUtilBase.SetActiveRecursively(SubMasterButtonObj, false);
            }

            // Members already on the friend list get a grayed button with its collider disabled,
            // so it cannot be clicked.
            if (FriendCheck(m_memberInfo.charactor_no))
            {
                ApplyButtonLabel.color = OFF_BUTTON_COLOR;
                ApplyButtonBack.color = OFF_BUTTON_COLOR;
                ApplyButtonBack.transform.parent.GetComponent<Collider>().enabled = false;
            }
            else
            {
                ApplyButtonLabel.color = Color.white;
                ApplyButtonBack.color = Color.white;
                ApplyButtonBack.transform.parent.GetComponent<Collider>().enabled = true;
            }
        }

        // Caption follows the member's current sub-master state for both own and other profiles.
        SubMasterButtonLabel.text = m_member_subMaster ? StringTable.GetStringTable(StringTable.TableData.MORL) : StringTable.GetStringTable(StringTable.TableData.MORK);
	}

    /// <summary>
    /// フレンドチェック
    /// </summary>
    /// <returns>true:フレンドです false:フレンドではありません</returns>
    bool FriendCheck(int playerNo)
	{
        int i = 0;
        FriendInfo[] guildMember = guildMenu.m_friendInfo;
        for (i = 0; i < guildMember.Length; i++)
        {
            if (playerNo == guildMember[i].inCharaNo)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// ギルド辞退処理
    /// </summary>
    IEnumerator GuildSecession()
    {
        if (m_masterFlag)
        {
            CommonUtilBase.SetActiveRecursively(gameObject, false);
            OkWindowExec.Create((res) =>
            {
                CommonUtilBase.SetActiveRecursively(gameObject, true);
                SetWindow();
            }, StringTable.GetStringTable(StringTable.TableData.MOWA),
                StringTable.GetStringTable(StringTable.TableData.MO_000_038) + "\n" + StringTable.GetStringTable(StringTable.TableData.MO_000_039));
            yield break;
        }

        // Starts as ERROR, so a request whose callback never sets it counts as a failure.
        ServerApiResult s_result = ServerApiResult.ERROR;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.RemoveGuildMemberStart((result) =>
        {
            s_result = result;
        }, m_memberInfo.charactor_no, string.Empty);
        CommonUtilBase.DeleteConnectDialog();

        if (s_result == ServerApiResult.OK)
        {
            OkWindowExec.Create((res) =>
            {
                result.Invoke(GuildManager.Result.Close);
                DestroyImmediate(gameObject);
            }, StringTable.GetStringTable(StringTable.TableData.MOWA), 
                string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_040), guildMenu.m_guildInfo.name));
            // The guild name is wrapped in brackets for the chat line but not for the dialog.
            Chat.AddMessage(PlayerController.inst.fieldPlayer.playerName, string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_040), "【" + guildMenu.m_guildInfo.name + "】"), ChatType.SYSTEM);
            // レイド内でギルド脱退時にギルド回線に接続している場合はギルド回線へのアクセスを切る
            NetManager.inst.isGuildRoomOpen = false;
        }
        else
        {
            OkWindowExec.Create((res) =>
            {
                result.Invoke(GuildManager.Result.Close);
                DestroyImmediate(gameObject);
            }, StringTable.GetStringTable(StringTable.TableData.MOWA), StringTable.GetStringTable(StringTable.TableData.MO_000_023));
        }
    }

    /// <summary>
    /// フレンド申請 
    /// </summary>
    private void FriendApply()
	{
        GameObject child = this.gameObject;
        CommonUtilBase.SetActiveRecursively(child, false);
		FriendInputExec.Create((res, message) => 
        {
            if (res)
            {
                string _message = CommonUtilBase.ReplaceInvalidChars(message);
                FriendManager.m_inst.FriendApplyTask(m_memberInfo.charactor_no, m_memberInfo.name, _message, () => 
                {
                    result.Invoke(GuildManager.Result.Close);
                    DestroyImmediate(child);
                });
            }
            else
            {
                CommonUtilBase.SetActiveRecursively(child, true);
                SetWindow();
            }
        }, StringTable.GetStringTable(StringTable.TableData.MORF),
        string.Format(StringTable.GetStringTable(StringTable.TableData.LAST_LOGIN_STATE_DIALOG_ERROR_MESSAGE145), m_memberInfo.name),
        StringTable.GetStringTable(StringTable.TableData.PL_II_082) +"\"",
        StringTable.GetStringTable(StringTable.TableData.PL_II_083));
	}

	/// <summary>
	/// 追放
	/// </summary>
	private void MemberExile()
	{
        CommonUtilBase.SetActiveRecursively(gameObject, false);
        FriendInputExec.Create((res, message) =>
        {
            if (res)
            {
                string _message = message.Replace(' ', '　');
                string filteredMessage = CommonUtilBase.ReplaceInvalidChars(_message);
                // Started through CommonUtilBase rather than this component because this
                // GameObject is inactive here, and Unity cannot start a coroutine on an inactive
                // object.
                CommonUtilBase.StartCoroutine(GuildExileTask(() => { CommonUtilBase.SetActiveRecursively(gameObject, true); }, filteredMessage));
            }
            else
            {
                CommonUtilBase.SetActiveRecursively(gameObject, true);
                SetWindow();
            }
        }, StringTable.GetStringTable(StringTable.TableData.MORH),
        string.Format(StringTable.GetStringTable(StringTable.TableData.LAST_LOGIN_STATE_DIALOG_ERROR_MESSAGE177), m_memberInfo.name),
        "" + '\u201C' + StringTable.GetStringTable(StringTable.TableData.PL_II_084),
        StringTable.GetStringTable(StringTable.TableData.PL_II_085));
	}

    /// <summary>
    /// ギルド追放処理
    /// </summary>
    IEnumerator GuildExileTask(System.Action callBack, string message)
    {
        ServerApiResult s_result = ServerApiResult.ERROR;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.RemoveGuildMemberStart((result) =>
        {
            s_result = result;
        }, m_memberInfo.charactor_no, message);
        CommonUtilBase.DeleteConnectDialog();

        string title = StringTable.GetStringTable(StringTable.TableData.MORH);
        string content = string.Empty;

        if (s_result == ServerApiResult.OK)
        {
            content = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_044), m_memberInfo.name);
        }
        else
        {
            content = StringTable.GetStringTable(StringTable.TableData.MO_000_043);
        }

        OkWindowExec.Create((res) =>
        {
            callBack.Invoke();
            result.Invoke(GuildManager.Result.Update);
            DestroyImmediate(gameObject);
        }, title, content);
    }

    /// <summary>
    /// 新マスター移譲処理
    /// </summary>
    IEnumerator MasterTrust(System.Action callBack)
    {
        ServerApiResult s_result = ServerApiResult.ERROR;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.GuildChangeMasterAsk((result) =>
        {
            s_result = result;
        }, m_memberInfo.charactor_no);
        CommonUtilBase.DeleteConnectDialog();

        string title = string.Empty;
        string content = string.Empty;

        if (s_result == ServerApiResult.OK)
        {
            title = StringTable.GetStringTable(StringTable.TableData.MO_000_048);
            // Success text is the formatted notice, a reference-mark separator, then a second
            // note.
            content = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_046), m_memberInfo.name)
                    + '\u203B' + StringTable.GetStringTable(StringTable.TableData.MO_000_047);
        }
        else
        {
            title = StringTable.GetStringTable(StringTable.TableData.MO_000_028);
            content = StringTable.GetStringTable(StringTable.TableData.HOY_00_041);
        }

        OkWindowExec.Create((res) =>
        {
            callBack.Invoke();
            result.Invoke(GuildManager.Result.Close);
            DestroyImmediate(gameObject);
        }, title, content);
    }

    public override void OnChildClick(GameObject component)
	{
        // Clicks run as a coroutine so that each case can start dialogs and further coroutines.
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component)
    {
        // Cases match GameObject names in the prefab; a renamed button falls through to default
        // and does nothing.
        switch (component.name)
        {
            case "FriendApplyButton":
                {
                    if (!myProfileFlag)
                    {
                        FriendApply();
                    }
                    else
                    {
                        CommonUtilBase.SetActiveRecursively(gameObject, false);
                        string title = StringTable.GetStringTable(StringTable.TableData.MOWA);
                        // The confirmation uses guildName from the profile response, so it is
                        // empty if the profile callback never ran.
                        string text = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_036), guildName) + "\n" +
                            StringTable.GetStringTable(StringTable.TableData.MO_000_037);

                        YesNoExec.Create((res) =>
                        {
                            CommonUtilBase.SetActiveRecursively(gameObject, true);
                            if (res)
                            {
                                // The panel is reactivated first so that this component's
                                // StartCoroutine works, then its children are hidden while the
                                // request runs.
                                CommonUtilBase.SetChildActiveRecursively(gameObject, false);
                                StartCoroutine(GuildSecession());
                            }
                            else
                            {
                                SetWindow();
                            }
                        }, title, text);
                    }
                    break;
                }
            case "TrustButton":
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, false);

                    // Transfer is offered only when login_active is true; otherwise a notice is
                    // shown and the panel is restored.
                    if (m_memberInfo.login_active)
                    {
                        string title = StringTable.GetStringTable(StringTable.TableData.MO_000_048);
                        string text = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_050), m_memberInfo.name) + '\u203B' +
                            StringTable.GetStringTable(StringTable.TableData.MO_000_051) + StringTable.GetStringTable(StringTable.TableData.MO_000_052);

                        YesNoExec.Create((res) =>
                        {
                            if (res)
                            {
                                // Runs through CommonUtilBase because the panel is still inactive
                                // while the Yes/No dialog is answered.
                                CommonUtilBase.StartCoroutine(MasterTrust(() => { CommonUtilBase.SetActiveRecursively(gameObject, true); }));
                            }
                            else
                            {
                                CommonUtilBase.SetActiveRecursively(gameObject, true);
                                SetWindow();
                            }
                        }, title, text);
                    }
                    else
                    {
                        string title = StringTable.GetStringTable(StringTable.TableData.MO_000_028);
                        string text = StringTable.GetStringTable(StringTable.TableData.MO_000_029);
                        OkWindowExec.Create((res) =>
                        {
                            CommonUtilBase.SetActiveRecursively(gameObject, true);
                            SetWindow();
                        }, title, text);
                    }

                    break;
                }
            case "ExileButton":
                {
                    MemberExile();
                    break;
                }
            case "CloseButton":
                {
                    // Close and the back key both report Back without any server call.
                    result.Invoke(GuildManager.Result.Back);
                    DestroyImmediate(gameObject);
                    break;
                }
            case "MyRoomButton":
                {
                    StartCoroutine(EnterMyRoom());
                    break;
                }
            case "SubMasterButton":
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, false);

                    int count = guildMenu.m_subMasterCount;

                    // Only appointment is limited: it is refused when the sub-master count has
                    // reached the cap or login_active is false. Dismissal is never blocked here.
                    // Example: cap 2 and count 2 give the cap message formatted with 2; count 1
                    // with an inactive member gives the other message.
                    if (!m_member_subMaster && (count >= m_subMasterMax || !m_memberInfo.login_active))
                    {
                        string _title = StringTable.GetStringTable(StringTable.TableData.MO_000_003);
                        string _text = count >= m_subMasterMax
                            ? string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_020), m_subMasterMax)
                            : StringTable.GetStringTable(StringTable.TableData.MO_000_014);

                        OkWindowExec.Create((res) =>
                        {
                            CommonUtilBase.SetActiveRecursively(gameObject, true);
                            SetWindow();
                        }, _title, _text);
                    }
                    else
                    {
                        string title;
                        string text;

                        if (m_member_subMaster)
                        {
                            title = StringTable.GetStringTable(StringTable.TableData.MO_000_013);
                            text = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_032), m_memberInfo.name) + "\n" +
                                StringTable.GetStringTable(StringTable.TableData.MO_000_052) + "\n" + StringTable.GetStringTable(StringTable.TableData.MO_000_033);
                        }
                        else
                        {
                            title = StringTable.GetStringTable(StringTable.TableData.MO_000_012);
                            text = string.Format(StringTable.GetStringTable(StringTable.TableData.MO_000_030), m_memberInfo.name) + "\n" +
                                StringTable.GetStringTable(StringTable.TableData.MO_000_052) + "\n" + StringTable.GetStringTable(StringTable.TableData.MO_000_031);
                        }

                        YesNoExec.Create((res) =>
                        {
                            CommonUtilBase.SetActiveRecursively(gameObject, true);
                            if (res)
                            {
                                CommonUtilBase.SetChildActiveRecursively(gameObject, false);
                                // Passes the opposite of the current state: appoint when not a
                                // sub-master, dismiss when already one.
                                StartCoroutine(SubMasterSetEnable(!m_member_subMaster));
                            }
                            else
                            {
                                SetWindow();
                            }
                        }, title, text);
                    }

                    break;
                }
            default:
                {
                    break;
                }
        }
        yield break;
    }

    /// <summary>
    /// MYルームボタン切り替え
    /// </summary>
    private void ChangeMyRoomButtonColor(bool canEnter)
    {
        if (canEnter)
        {
            MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_NAME);
            MyRoomButtonLabel.color = Color.white;
            MyRoomSprite.color = Color.white;
            MyRoomSprite.transform.parent.GetComponent<Collider>().enabled = true;
        }
        else
        {
            MyRoomButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MYROOM_FULL);

            MyRoomButtonLabel.color = Color.gray;
            MyRoomSprite.color = Color.gray;
            MyRoomSprite.transform.parent.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// MYルームが満室かどうかのチェックを行う
    /// </summary>
    IEnumerator MyRoomButtonCheck(int playerNo)
    {
        //ここからapi
        ConnectCounter.GetInstance().PlusCount();
        yield return CommonApi.GetMyRoomBaseInfo((result, my_room_base_info) =>
        {
            ConnectCounter.GetInstance().MinusCount();
            ChangeMyRoomButtonColor((my_room_base_info.Capacity > 0));
        }, playerNo);
    }

    /// <summary>
    /// Asks for confirmation, waits, and on Yes loads the member's room info and then changes map
    /// to that room.
    /// </summary>
    IEnumerator EnterMyRoom()
    {
        bool isEnter = false;
        YesNoExec yesNo = YesNoExec.Create((res) =>
        {
            isEnter = res;
        }, StringTable.GetStringTable(StringTable.TableData.MYROOM_NAME), StringTable.GetStringTable(StringTable.TableData.TREASURE_CHEST_024));

        // Polls once per frame until the dialog object is gone; a destroyed Unity object compares
        // equal to null.
        while (yesNo != null)
        {
            yield return null;
        }

        if (isEnter)
        {
            yield return MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo(() =>
            {
                CommonApi.MapChangeCharactorRoom(m_memberInfo.charactor_no);
            }, m_memberInfo.charactor_no, false);
        }
    }
    /// <summary>
    /// 副ギルド長確認
    /// </summary>
    IEnumerator SubMasterSetEnable(bool _enable)
    {
        string closeText = null;
        string openText = null;

        if (_enable)
        {
            closeText = StringTable.GetStringTable(StringTable.TableData.MO_000_006);
            openText = StringTable.GetStringTable(StringTable.TableData.MO_000_003);
        }
        else
        {
            closeText = StringTable.GetStringTable(StringTable.TableData.MO_000_005);
            openText = StringTable.GetStringTable(StringTable.TableData.MO_000_002);
        }

        ServerApiResult s_result = ServerApiResult.ERROR;
        bool scout = false;
        bool garage = false;

        CommonUtilBase.CreateConnectDialog();
        // The callback's first argument is not used; only the two permission flags are kept for
        // the rollback.
        yield return CommonApi.GetGuildPermmisionStart((no, in_scout, in_garage) =>
        {
            scout = in_scout;
            garage = in_garage;
        }, m_memberInfo.charactor_no);

        yield return CommonApi.SetGuildPermmisionStart((res) =>
        {
            s_result = res;
        }, m_memberInfo.charactor_no, _enable || scout, _enable);

        if (s_result == ServerApiResult.OK)
        {
            yield return CommonApi.GuildSetSubLeader((res) =>
            {
                s_result = res;
            }, m_memberInfo.charactor_no, (_enable)?1:0);
            CommonUtilBase.DeleteConnectDialog();

            // Full success closes at once with no message dialog.
            if (s_result == ServerApiResult.OK)
            {
                result.Invoke(GuildManager.Result.Close);
                DestroyImmediate(gameObject);
                yield break;
            }

            // The sub-leader step failed, so the permissions read earlier are written back; this
            // call's result is ignored and no connect dialog is shown.
            yield return CommonApi.SetGuildPermmisionStart((res) => { }, m_memberInfo.charactor_no, scout, garage);
        }
        else
        {
            CommonUtilBase.DeleteConnectDialog();
        }

        // Failure dialog for either step, with openText as title and closeText as body; it still
        // ends with Close.
        OkWindowExec.Create((res) =>
        {
            result.Invoke(GuildManager.Result.Close);
            DestroyImmediate(gameObject);
        }, openText, closeText);
    }
    /// <summary>
    /// Hardware back behaves like the close button.
    /// </summary>
    public override void OnBackKey()
	{
		result.Invoke(GuildManager.Result.Back);
		DestroyImmediate(gameObject);
	}

    /// <summary>
    /// 各ボタンにフォーカスセット
    /// </summary>
    void SetFocus()
    {
        List<GameObject> focusObject = new List<GameObject>();
        focusObject.Add(ApplyButtonObj);
        focusObject.Add(MyRoomButtonLabel.gameObject);
        focusObject.Add(SubMasterButtonObj);
        focusObject.Add(TrustButtonObj);
        focusObject.Add(ExileButtonObj);
        focusObject.Add(CloseButtonLabel.gameObject);
        UIFocusableComponent.CreateAndSetFocus(focusObject.ToArray(), UIFocusableComponent.OperationMode.FocusLoopVertical, gameObject);
    }
}
