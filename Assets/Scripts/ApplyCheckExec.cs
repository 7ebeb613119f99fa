/*
 * Shows a paged window of pending party, friend and guild applications and lets the player answer
 * them. Awake builds a fixed pool of bars once, wires the page control to UpdateBar and bar clicks
 * to ClickBar, and sets up two focus groups: one for the tab and close buttons, one for the bars
 * and page controls. UpdateBar fills the pool from the apply list of the selected kind, or from
 * m_ApplyInfoArray for guild entries, and hides bars with nothing to show. Answering an entry
 * hides this panel, opens a prompt or runs a guild server call, then reactivates the panel and
 * refreshes through InfoUpdate. Closing or backing out restores the main UI, and destruction
 * clears the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ApplyCheckExec : UiPanelControl
{
    /// <summary>
    /// Values are cast straight to FriendManager.ApplyKind in UpdateBar, ClickBar and
    /// ApplyFailureTask, so the order of these members must keep the same numbers as that enum.
    /// </summary>
    public enum BarKind : int
    {
        Party,
        Friend,
        Guild
    }

    // ボタンカラー
    readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);
    /// <summary>
    /// Used to grey out the guild button and its label when the player can neither manage
    /// applications nor answer a master transfer.
    /// </summary>
    readonly Color32 OFF_COLOR = new Color32(141, 141, 141, 255);
    // バー最大数
    readonly int MAX_BAR_COUNT = 10;

    // テキスト系
    [SerializeField] UILabel     m_TitleLabel;      // タイトル
    [SerializeField] UILabel     m_PartyApplyLabel; // パーティ申請ボタン
    [SerializeField] UILabel     m_FriendApplyLabel;// フレンド申請ボタン
    [SerializeField] UILabel     m_GuildApplyLabel; // ギルド申請ボタン
    [SerializeField] UILabel     m_CloseLabel; // 閉じるボタン
    [SerializeField] UILabel     m_ApplyNumLabel; // 申請数

    // バックボタン
    [SerializeField] UISprite m_PartyButtonBack;
    [SerializeField] UISprite m_FriendButtonBack;
    [SerializeField] UISprite m_GuildButtonBack;

    /// <summary>
    /// Its collider is switched off by ButtonColorChange to block taps, not just recoloured.
    /// </summary>
    [SerializeField] GameObject m_GuildButtonObj;           /**< ギルド申請ボタン */
    [SerializeField] BarPageControl m_BarPageCtrl;          // ページ管理
    [SerializeField] ScrollBarPanel_lambda m_ScrollBarPanel;       // スクロール

    /// <summary>
    /// Hidden in Awake when no help book entry is found; OnClickTask still compares clicks against
    /// its name.
    /// </summary>
    [SerializeField] GameObject m_helpBookButton = null;    /**< 冒険の書Btn */
    HelpBookElement helpBookElement = null;
    /// <summary>
    /// Filled once by CreateBar and reused for every page and tab; bars are shown or hidden rather
    /// than created or destroyed.
    /// </summary>
    List<FriendApplyPlayerBar> m_BarList;   // バー情報リスト
    GameObject m_BarPrefab;                 // プレハブ情報

    /// <summary>
    /// The tab whose entries the bars currently show; UpdateBar, AddBar and the refresh after each
    /// answer all read it.
    /// </summary>
    BarKind m_SelectKind;

    // フレンド申請 プロフィール
    CompactDictionary<int, GetCharacterProfileRespons.CharacterProfileInfo> m_ProfDict;
    /// <summary>
    /// m_FocusCom moves between the tab and close buttons, m_ApplyFocusCom between the bars and
    /// page controls; Start disables the second until a tab button is submitted.
    /// </summary>
    UIFocusableComponent m_FocusCom;        /**< フォーカスコンポーネント */
    UIFocusableComponent m_ApplyFocusCom;   /**< フォーカスコンポーネント */

    // ギルド申請
    List<GuildApplicationListRespons.GuildApplicationInfo> m_ApplyInfoArray = new List<GuildApplicationListRespons.GuildApplicationInfo>();


    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so inst is null whenever no window exists.
    /// </summary>
    static ApplyCheckExec m_Instance;
    public static ApplyCheckExec inst
    {
        get { return m_Instance; }
    }

    /// <summary>
    /// Instantiates the window prefab through CreateUi and returns its component; Awake has already
    /// run by then, so inst already points at it.
    /// </summary>
    public static ApplyCheckExec Create()
    {
        var inst = CommonApiBase.CreateUi("Prefabs/WindowConnect/ApplyCheckWindow", "ApplyCheckWindow").GetComponent<ApplyCheckExec>();
        return inst;
    }

    protected override void Awake()
    {
        base.Awake();
        // The bar prefab is loaded here because CreateBar, called a few lines later, instantiates
        // it ten times.
        m_BarPrefab = (GameObject)Resources.Load("Prefabs/WindowConnect/friend_apply_bar");
        m_BarList = new List<FriendApplyPlayerBar>();
        m_ProfDict = new CompactDictionary<int, GetCharacterProfileRespons.CharacterProfileInfo>();

        m_TitleLabel    .text = StringTable.GetStringTable(StringTable.TableData._1651_application_check);  // タイトル
        m_PartyApplyLabel   .text = StringTable.GetStringTable(StringTable.TableData._1652_party_application);  // パーティ申請ボタン
        m_FriendApplyLabel  .text = StringTable.GetStringTable(StringTable.TableData._1653_friend_application);  // フレンド申請ボタン
        m_GuildApplyLabel   .text = StringTable.GetStringTable(StringTable.TableData._1662_guild_application);  // ギルド申請ボタン
        m_CloseLabel     .text = StringTable.GetStringTable(StringTable.TableData._1654_close);

        m_Instance = this;

        // 【ヘルプブック】表示
        var inviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.MessageBoard);
        // The help book is offered only when the MessageBoard invite entry exists and is enabled;
        // then helpBookElement is looked up by its help_book_id, otherwise it stays null.
        bool isPrivate = (inviteData != null && inviteData.Value.isEnable == true);
        helpBookElement = (isPrivate) ? GlobalResources.GLOBAL_RESOURCES.helpBookData.find(inviteData.Value.help_book_id) : null;

        if(this.helpBookElement == null) {
            m_helpBookButton.SetActive(false);
        }

        // Hides the main UI while this window is open; both close paths set it back to true.
        UIManager.MainUIVisible = false;

        // The bars must exist before SetFocus, because GetApplyFocusObjList collects them into the
        // bar focus group.
        CreateBar();

        // ページ更新処理登録
        m_BarPageCtrl.UpdateFunc = (page) =>
            {
                UpdateBar();
            };

        m_ScrollBarPanel.BarClickFunc = (bar) =>
            {
                ClickBar(bar);
            };

        // Creates both focus components; AddFocusEle in Start then adds links to m_ApplyFocusCom,
        // so this has to run first.
        SetFocus();
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // フォーカスの追加処理
        AddFocusEle();

        if (this.m_ApplyFocusCom != null)
        {
            this.m_ApplyFocusCom.enabled = false;
        }

        // 申請のある一覧を表示
        if (FriendManager.m_inst.GetApplyList(FriendManager.ApplyKind.Party).Count > 0)
        {
            // Opens the first tab with pending entries, checking Party then Friend; with none at
            // all it falls back to Party, and the guild tab is never chosen here.
            yield return InfoUpdate(BarKind.Party);
        }
        else if (FriendManager.m_inst.GetApplyList(FriendManager.ApplyKind.Friend).Count > 0)
        {
            yield return InfoUpdate(BarKind.Friend);
        }
        else
        {
            yield return InfoUpdate(BarKind.Party);
        }
    }

    // ボタンの色更新
    void ButtonColorChange()
    {
        // With the guild permission the guild button is reset to white on Party and Friend tabs;
        // without it the greyed colours set just below are left in place.
        bool isPermission = GuildManager.permmisionFlag;

        // 権限も委任申請もなければギルド申請ボタンを無効化
        if (isPermission == false && FriendManager.m_inst.isGuildMasterTrustApply() == false)
        {
            // The collider is not switched back on by any branch below, so once disabled the
            // button stays untappable for this window.
            m_GuildButtonObj.GetComponent<Collider>().enabled = false;
            m_GuildButtonBack.color = OFF_COLOR;
            m_GuildApplyLabel.color = OFF_COLOR;
        }
        switch (m_SelectKind)
        {
        case BarKind.Party:
            // パーティ
            m_PartyButtonBack.color = SELECT_COLOR;
            m_FriendButtonBack.color = Color.white;

            if (isPermission == true)
            {
                m_GuildButtonBack.color = Color.white;
                m_GuildApplyLabel.color = Color.white;
            }
            break;
        case BarKind.Friend:
            // フレンド
            m_PartyButtonBack.color = Color.white;

            m_FriendButtonBack.color = SELECT_COLOR;

            if (isPermission == true)
            {
                m_GuildButtonBack.color = Color.white;
                m_GuildApplyLabel.color = Color.white;
            }
            break;
        case BarKind.Guild:
            // ギルド
            m_PartyButtonBack.color = Color.white;
            m_FriendButtonBack.color = Color.white;
            // The label is whitened here even without permission, since the guild tab can be
            // selected through a master transfer request.
            m_GuildApplyLabel.color = Color.white;
            m_GuildButtonBack.color = SELECT_COLOR;
            break;
        }
    }

    /**
     * バー作成
     */
    void CreateBar()
    {
        for (int i = 0; i < MAX_BAR_COUNT; ++i)
        {
            // Each bar gets a UIDragPanelContents pointing at the scroll panel's draggable panel
            // so that dragging on a bar scrolls the list.
            var bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<FriendApplyPlayerBar>();
            var drag = bar.gameObject.AddComponent<UIDragPanelContents>();
            drag.draggablePanel = m_ScrollBarPanel.draggablePanel;
            m_ScrollBarPanel.AddBar(bar.gameObject);
            bar.gameObject.SetActive(false);
            m_BarList.Add(bar);
        }

        // Bars start inactive and are activated by UpdateBar; Reposition lays out the grid once
        // after all of them are added.
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /**
     * バー更新
     */
    void UpdateBar()
    {
        // NowPage starts at 1, so this is the index of the first entry on the page: page 2 gives
        // (2 - 1) * 10 = 10, and the bars show entries 10 to 19.
        int page = (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

        // Fetched even on the guild tab, where it is only used to mark which guild entries are
        // new.
        var friendInfos = FriendManager.m_inst.GetApplyList((FriendManager.ApplyKind)m_SelectKind);

        // ギルド申請
        if (m_SelectKind == BarKind.Guild)
        {
            for (int i = 0; i < MAX_BAR_COUNT; ++i)
            {
                int index = page + i;

                // Bars past the end of the list are hidden: with 13 guild entries, page 2 shows
                // bars 0 to 2 and hides bars 3 to 9.
                if (this.m_ApplyInfoArray.Count <= index)
                {
                    m_BarList[i].gameObject.SetActive(false);
                    continue;
                }

                m_BarList[i].gameObject.SetActive(true);
                m_BarList[i]._GuildApplyInfo = this.m_ApplyInfoArray[index];
                m_BarList[i].Kind = this.m_SelectKind;

                if (friendInfos.Count > 0)
                {
                    var applyInfo = friendInfos.Find((FriendManager.ApplyInfo info) =>
                    {
                        // Guild entries are matched to apply list entries by name only, since the
                        // two record types come from different lists.
                        return this.m_ApplyInfoArray[index].name == info.name;
                    });

                    if (applyInfo != null)
                    {
                        // The bar shows the New state from before this refresh; master transfer
                        // entries are kept as Old, while plain guild entries are removed from the
                        // list GetApplyList returned.
                        m_BarList[i].IsNew = (applyInfo.newOld == FriendManager.ApplyInfo.NewOld.New);
                        if (applyInfo.guildMasterTrust)
                        {
                            applyInfo.newOld = FriendManager.ApplyInfo.NewOld.Old;
                        }
                        else
                        {
                            friendInfos.Remove(applyInfo);
                        }
                    }
                }
            }
        }
        // フレンド/パーティ申請処理
        else
        {
            for (int cnt = 0; cnt < MAX_BAR_COUNT; ++cnt)
            {
                int index = page + cnt;

                if (index >= friendInfos.Count)
                {
                    m_BarList[cnt].gameObject.SetActive(false);
                    continue;
                }

                m_BarList[cnt].gameObject.SetActive(true);
                m_BarList[cnt]._ApplyInfo = friendInfos[index];
                m_BarList[cnt].Kind = m_SelectKind;

                // A profile is attached only if one is already cached in m_ProfDict under the
                // player number; otherwise the bar's Profile is left as it is.
                if (GenericDictionaryExtention.ContainsKey<int, GetCharacterProfileRespons.CharacterProfileInfo>(this.m_ProfDict, friendInfos[index].playerNo) == true)
                {
                    m_BarList[cnt].Profile = this.m_ProfDict[friendInfos[index].playerNo];
                }

                // Every friend or party entry that gets displayed is marked Old, so it no longer
                // counts as new on the next refresh.
                friendInfos[index].newOld = FriendManager.ApplyInfo.NewOld.Old;
            }
        }

        // スクロールバーリセット
        m_ScrollBarPanel.ScrollReset();
    }

    /**
     * /機能クリック
     */
    void ClickBar(GameObject barObject)
    {
        // The scroll panel may report a click on something that is not a bar; both null checks end
        // the click without any effect.
        if (barObject == null) return;

        var bar = barObject.GetComponent<FriendApplyPlayerBar>();

        if(bar == null) return;

        if (bar.Kind == BarKind.Guild)
        {
            var info = bar._GuildApplyInfo;

            // ギルドマスター委任申請
            if (info.master_trust)
            {
                // Guild bars bypass the friend prompt: master transfer entries go to the yes/no
                // transfer dialog and ordinary ones to the join dialog, both run on CommonUtilBase
                // so they keep going while this panel is hidden.
                CommonUtilBase.StartCoroutine(this.GuildMasterTrustAnswerExec((info)));
                return;
            }
            // ギルド申請
            else
            {
                CommonUtilBase.StartCoroutine(this.ApplyAnswerExec(info));
                return;
            }
        }

        // 削除フラグなら申請失敗
        if (bar.IsDeleteFlag == true)
        {
            // An entry flagged for deletion cannot be answered, so the player is told it is gone
            // and the entry is dropped instead of opening the prompt.
            ApplyFailureTask(bar.Kind, bar._ApplyInfo);
            return;
        }

        FriendPromptExec.Create(
            (GameConstants.WindowResult res) =>
            {
                // The prompt closes with Cancel once answered (No keeps it pending), so the entry
                // is removed from the apply list before the refresh.
                if (res == GameConstants.WindowResult.Cancel)
                {
                    FriendManager.m_inst.GetApplyList((FriendManager.ApplyKind)bar.Kind).Remove(bar._ApplyInfo);
                }
                // Reactivated before the refresh coroutine starts, because StartCoroutine on this
                // component needs the GameObject to be active.
                this.gameObject.SetActive(true);

                StartCoroutine(this.InfoUpdate(this.m_SelectKind));
            },
            bar._ApplyInfo.playerNo,
            bar._ApplyInfo.name,
            bar._ApplyInfo.message,
            bar.Kind,
            bar._ApplyInfo.party_no);

        // Hidden after the prompt is created; the prompt callback above is what shows it again.
        this.gameObject.SetActive(false);
    }

    /**
     * バーの情報更新
     */
    public void AddBar(FriendManager.ApplyInfo in_info, BarKind in_kind)
    {
        // Only refreshes when the new entry belongs to the visible tab; guild entries are not held
        // in the friend apply list, so they are ignored too.
        if (m_SelectKind != in_kind) return;

        if (in_kind == BarKind.Guild) return;

        UpdateBar();
    }

    /**
     * プロフィール取得
     */
    UnityEngine.Coroutine GetProfile(int pl_no, System.Action<GetCharacterProfileRespons> prof)
    {
        // Runs getProfile on this component, so the request stops if the window is destroyed or
        // deactivated before the reply comes.
        return this.StartCoroutine(this.getProfile(pl_no, prof));
    }

    System.Collections.IEnumerator getProfile(int pl_no, System.Action<GetCharacterProfileRespons> prof)
    {

        GetCharacterProfileRespons profileRespons;

        if(GenericDictionaryExtention.ContainsKey<int, GetCharacterProfileRespons.CharacterProfileInfo>(this.m_ProfDict, pl_no) == true)
        {
            // A cached profile is reported as null, so callers must read m_ProfDict themselves in
            // that case; this coroutine never writes to the cache.
            prof(null);
            yield break;
        }

        // パケット送信
        profileRespons = null;
        NetManager.inst.SendPacket(new GetCharacterProfileRequest(pl_no), true);
        // Responses for other characters are ignored, so only a profile whose character_no equals
        // pl_no ends the wait below.
        PacketRecieveHandler handle = (_packetType, packet) =>
        {
            if (packet is GetCharacterProfileRespons)
            {
                if (((GetCharacterProfileRespons)packet).info.character_no == pl_no)
                {
                    profileRespons = (GetCharacterProfileRespons)packet;
                }
            }
        };
        NetManager.inst.packetRecieveEvent += handle;

        // Waits one frame at a time until a matching reply arrives; the handler is unsubscribed
        // before the callback so it cannot fire again.
        while (profileRespons == null)
        {
            yield return null;
        }

        NetManager.inst.packetRecieveEvent -= handle;
        prof(profileRespons);

        yield break;
    }

    public void ApplyFailureTask(BarKind in_kind, FriendManager.ApplyInfo in_applyInfo)
    {
        this.gameObject.SetActive(false);

        OkWindowExec.Create((bool res) =>
        {
            this.gameObject.SetActive(true);
            // The entry is removed only after the OK dialog closes, and the refresh always opens
            // the Party tab whatever in_kind was.
            FriendManager.m_inst.GetApplyList((FriendManager.ApplyKind)in_kind).Remove(in_applyInfo);
            StartCoroutine(this.InfoUpdate(BarKind.Party));
        }, StringTable.GetStringTable(StringTable.TableData._1683_is_empty), StringTable.GetStringTable(StringTable.TableData._1684_please_apply_again));
    }

    /**
     * 申請回答
     */
    IEnumerator ApplyAnswerExec(GuildApplicationListRespons.GuildApplicationInfo info)
    {
        // These locals are filled in by the callbacks below, and each yield return waits for the
        // server call or dialog before they are read.
        int memberNum = 0;
        int MemberMaxCount = 0;
        bool isReserve = false;
        bool YesNoflag = false;
        string message = string.Empty;

        this.gameObject.SetActive(false);
        CommonUtilBase.CreateConnectDialog();

        // ギルドの人数を取得
        yield return CommonApi.GetGuildInfoStart((GuildInfo guildInfo, GuildMemberInfo[] memberInfo) =>
        {
            memberNum = memberInfo.Length;

            // The member cap is DefaultMemberMax plus the effect_value of the guild skill found
            // for extend_member_lv; if no skill is found it is DefaultMemberMax alone.
            var skill = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(2, (byte)guildInfo.extend_member_lv);
            if (skill != null)
            {
                MemberMaxCount = GuildManager.DefaultMemberMax + skill.effect_value;
            }
            else
            {
                MemberMaxCount = GuildManager.DefaultMemberMax;
            }
        }, 0, true, false, true);

        CommonUtilBase.DeleteConnectDialog();

        // 加入申請の確認
        yield return CommonUtilBase.StartCoroutine(GuildManager.CreateJoinApplyWindowTask((sbyte res) =>
        {
            // The dialog answers with 0 for hold, 1 for accept and anything else for refuse; a
            // hold sets isReserve and leaves YesNoflag false.
            if (res == 0)
            {
                isReserve = true;
                return;
            }
            YesNoflag = (res == 1);
        },
        info.name + " " + info.lv.ToString(),
        string.Format(StringTable.GetStringTable(StringTable.TableData._1569_guild_join_from), info.name) + "\n" + StringTable.GetStringTable(StringTable.TableData._1570_guild_join_confirm)));

        // 保留
        if (isReserve)
        {
            // On hold nothing is sent to the server; the panel returns and the entry stays in the
            // list.
            this.gameObject.SetActive(true);
            StartCoroutine(this.InfoUpdate(this.m_SelectKind));
            yield break;
        }

        CommonUtilBase.CreateConnectDialog();
        message = string.Empty;

        if (YesNoflag)
        {
            // A full guild turns acceptance into a refusal: with a cap of 30, 29 members means the
            // player is added, 30 means the application is refused with the guild-full message.
            if (memberNum < MemberMaxCount)
            {
                // 加入
                yield return CommonApi.AddGuildMemberStart((ServerApiResult result) =>
                {
                    message = (result == ServerApiResult._0016_SUCCESS)
                        ? string.Format(StringTable.GetStringTable(StringTable.TableData._1572_guild_member_added), info.name)
                        : StringTable.GetStringTable(StringTable.TableData._1573_guild_member_add_failed);
                }, info.charactor_no);
            }
            else
            {
                // 人数上限のため拒否
                yield return CommonApi.RefuseGuildApplicationStart((ServerApiResult result) =>
                {
                    message = (result == ServerApiResult._0016_SUCCESS)
                        ? StringTable.GetStringTable(StringTable.TableData._1574_guild_member_full)
                        : StringTable.GetStringTable(StringTable.TableData._1577_guild_application_refuse_failed);
                }, info.charactor_no);
            }
        }
        else
        {
            // 拒否
            yield return CommonApi.RefuseGuildApplicationStart((ServerApiResult result) =>
            {
                message = (result == ServerApiResult._0016_SUCCESS)
                    ? StringTable.GetStringTable(StringTable.TableData._1576_guild_application_refused)
                    : StringTable.GetStringTable(StringTable.TableData._1577_guild_application_refuse_failed);
            }, info.charactor_no);
        }

        CommonUtilBase.DeleteConnectDialog();

        // One result dialog covers every outcome, and message holds the success or failure text
        // chosen above.
        OkWindowExec.Create((bool res) =>
        {
            this.gameObject.SetActive(true);
            // 一覧更新
            StartCoroutine(this.InfoUpdate(this.m_SelectKind));
        }, StringTable.GetStringTable(StringTable.TableData._1571_guild_application), message);
    }

    /**
     * ギルドマスター委任申請回答
     */
    IEnumerator GuildMasterTrustAnswerExec(GuildApplicationListRespons.GuildApplicationInfo info)
    {
        ServerApiResult _result;
        bool YesNoflag = false;

        // Unlike ApplyAnswerExec this leaves the panel active and shows no connect dialog around
        // the server call.
        yield return GuildManager.CreateYesNoWindowTask((bool res) =>
        {
            YesNoflag = res;
        }, StringTable.GetStringTable(StringTable.TableData._1687_guild_master), string.Format(StringTable.GetStringTable(StringTable.TableData._1685_do_you_want_recieve_guild_master), info.name) + "\n" + StringTable.GetStringTable(StringTable.TableData._1686_act_ok_when_pushing));

        // Preset to an error so that if the callback never sets it, the answer is handled as
        // failed.
        _result = ServerApiResult._0001_ERROR;

        // ギルドマスター委任の通信
        yield return CommonApi.GuildChangeMasterAns((ServerApiResult result)=>
        {
            // The answer is sent whether the player chose yes or no, as 1 or 0.
            _result = result;
        }, (YesNoflag) ? 1 : 0);

        if (_result == ServerApiResult._0016_SUCCESS)
        {
            // On success the master transfer entry is removed from the apply list and the Party
            // tab is shown; on failure an OK dialog is shown first.
            FriendManager.m_inst.ApplyListRemoveGuildMaster();
            StartCoroutine(this.InfoUpdate(BarKind.Party));
        }
        else
        {
            OkWindowExec.Create((bool res) =>
            {
                StartCoroutine(this.InfoUpdate(BarKind.Party));
            }, StringTable.GetStringTable(StringTable.TableData._1688_your_role_guildmaster), StringTable.GetStringTable(StringTable.TableData._1689__master));
        }
    }

    void WindowOnOff(bool in_active)
    {
        // Works on the direct children one by one, so the root GameObject itself stays active
        // either way.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            CommonUtilBase.SetActiveRecursively(child, in_active);
        }
    }

    // タッチ処理
    public override void OnChildClick(GameObject component)
    {
        this.StartCoroutine(this.OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are identified by GameObject name, so renaming them in the prefab stops these
        // branches from matching.
        string btn_name = component.name;

        if (btn_name == "PartyApplyBtn")
        {
            yield return InfoUpdate(BarKind.Party);
        }
        else if (btn_name == "FriendApplyBtn")
        {
            yield return InfoUpdate(BarKind.Friend);
        }
        else if (btn_name == "GuildMasterApplyButton")
        {
            yield return InfoUpdate(BarKind.Guild);
        }
        else if (btn_name == this.m_CloseLabel.transform.parent.gameObject.name)
        {
            // Restores what Awake changed before destroying the window; Destroy takes effect at
            // the end of the frame, while OnBackKey uses DestroyImmediate for the same cleanup.
            FriendManager.m_inst.ApplyListCountCheck();
            UIManager.MainUIVisible = true;
            SceneManager.invalidGamePlay = false;
            Destroy(this.gameObject);
        }
        else if (btn_name == this.m_helpBookButton.name)
        {
            this.OnClickHelpBook();
        }
    }

    void OnClickHelpBook() {

        // Nothing happens when no help book was found in Awake, whose button is then already
        // hidden.
        if(this.helpBookElement == null) return;

        // The panel hides while the help window is open and comes back in its close callback.
        this.gameObject.SetActive(false);
        var help = HelpContentExec.Create((bool res) =>
            {
                this.gameObject.SetActive(true);

            }, this.helpBookElement);
    }

    public override void OnBackKey()
    {
        FriendManager.m_inst.ApplyListCountCheck();
        UIManager.MainUIVisible = true;
        SceneManager.invalidGamePlay = false;
        DestroyImmediate(gameObject);
    }

    void OnDestroy()
    {
        // Clears the static reference so inst does not point at a destroyed window.
        m_Instance = null;
    }

    private void SetFocus()
    {
        this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT_UP_DOWN, this.gameObject);
        this.m_FocusCom.onSubmitKeyAction = (GameObject focusedObject) =>
        {
            if (focusedObject != null)
            {
                // Submitting on a tab button hands control to the bar focus group and resets its
                // selection; the close button falls through and is handled by the click path.
                if (focusedObject.name == "PartyApplyBtn" || focusedObject.name == "FriendApplyBtn" || focusedObject.name == "GuildMasterApplyButton")
                {
                    this.m_ApplyFocusCom.enabled = true;
                    this.m_ApplyFocusCom.SelectReset();
                }
            }
        };
        this.m_FocusCom.onCancelKeyAction = () =>
        {
            // Cancel on the tab row jumps focus to the close button rather than closing the
            // window.
            this.m_FocusCom.SelectObject(this.m_CloseLabel.transform.parent.gameObject, false);
        };

        this.m_ApplyFocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetApplyFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT_UP_DOWN, this.gameObject);
        this.m_ApplyFocusCom.onCancelKeyAction = () =>
        {
            // Cancel on the bars only disables their focus group, handing control back to the tab
            // row in m_FocusCom.
            this.m_ApplyFocusCom.enabled = false;
        };
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        objList.Add(this.m_PartyApplyLabel.transform.parent.gameObject);
        objList.Add(this.m_FriendApplyLabel.transform.parent.gameObject);
        objList.Add(this.m_GuildApplyLabel.transform.parent.gameObject);
        objList.Add(this.m_CloseLabel.transform.parent.gameObject);

        return objList;
    }

    private List<GameObject> GetApplyFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        foreach (var bar in this.m_BarList)
        {
            objList.Add(bar.gameObject);
        }
        // The page controls follow the bars, so this group covers the whole bar area and its
        // paging arrows.
        objList.AddRange(this.m_BarPageCtrl.GetFocusObjList());

        return objList;
    }

    public void AddFocusEle()
    {
        // Left/right moves come only from the explicit links added below, not from the default
        // layout-based moves.
        this.m_ApplyFocusCom.disableDefaultLRMove = true;

        for (int i = 0; i < this.m_BarList.Count; ++i)
        {
            GameObject upObj;
            if (i > 0)
            {
                upObj = this.m_BarList[i - 1].gameObject;
            }
            else
            {
                // The column wraps: pressing up on the first bar goes to the right arrow and
                // pressing down on the last bar goes to the left arrow.
                upObj = this.m_BarPageCtrl.RightArrowObject;
            }
            GameObject downObj;
            if (i < this.m_BarList.Count - 1)
            {
                downObj = this.m_BarList[i + 1].gameObject;
            }
            else
            {
                downObj = this.m_BarPageCtrl.LeftArrowObject;
            }
            this.m_ApplyFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_BarList[i].gameObject, upObj, downObj, null, null));
        }
        // The page input and both arrows go up to the last bar and down to the first; their last
        // two links join the three page controls into a ring, using MAX_BAR_COUNT - 1 as the last
        // index, which relies on CreateBar having filled exactly that many bars.
        this.m_ApplyFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_BarPageCtrl.PageInputObject, this.m_BarList[MAX_BAR_COUNT-1].gameObject, this.m_BarList[0].gameObject, this.m_BarPageCtrl.RightArrowObject, this.m_BarPageCtrl.LeftArrowObject));
        this.m_ApplyFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_BarPageCtrl.LeftArrowObject, this.m_BarList[MAX_BAR_COUNT - 1].gameObject, this.m_BarList[0].gameObject, this.m_BarPageCtrl.PageInputObject, this.m_BarPageCtrl.RightArrowObject));
        this.m_ApplyFocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_BarPageCtrl.RightArrowObject, this.m_BarList[MAX_BAR_COUNT - 1].gameObject, this.m_BarList[0].gameObject, this.m_BarPageCtrl.LeftArrowObject, this.m_BarPageCtrl.PageInputObject));
    }
}
