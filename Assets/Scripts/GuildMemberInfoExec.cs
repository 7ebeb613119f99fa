/*
 * Shows a popup listing guild members as scrollable bars built from a prefab, ordered leader first
 * and then sub-leaders, and reports how it closed through a callback passed to Create. Awake fills
 * the labels, loads the bar prefab, caches the guild menu and sets up focus; Start then runs
 * InfoUpdate, which fetches the guild info, stores it on the guild menu, works out the member cap
 * and rebuilds the bars and focus list. Choosing a bar hides this panel and opens a profile popup,
 * whose result decides whether the panel comes back or reports and destroys itself. The OK button
 * sends the member settings and then reports Back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildMemberInfoExec : UiPanelControl
{

    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel CharaLabel;
    [SerializeField]
    private UILabel PermmisionLabel;
    [SerializeField]
    private UILabel MemberCountLabel;
    [SerializeField]
    private UILabel OkLabel;
    [SerializeField]
    private UILabel MemberCount;
    [SerializeField]
    private UILabel LoginDateLabel;
    [SerializeField]
    private UIDraggablePanel draggablePanel;
    [SerializeField]
    private UIGrid Grid;


    /// <summary>
    /// Bars currently shown; DeleteBar destroys them before InfoUpdate builds new ones.
    /// </summary>
    private List<GuildMemberBar> m_memberList;
    private GameObject m_barPrefab;
    int memberNum;
    /// <summary>
    /// Starts at 10 and is replaced by the skill-based cap in InfoUpdate.
    /// </summary>
    private int memberMax = 10;
    private System.Action<GuildManager.Result> result;
    private GuildMenuExec guildMenu;
    /// <summary>
    /// Name of the private SelectExec method, handed to each bar together with this GameObject as
    /// its selection target.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";

    
    private UIFocusableComponent m_FocusCom;

    // インスタンス化
    public static GuildMemberInfoExec Create(System.Action<GuildManager.Result> res)
    {
        GuildMemberInfoExec popup = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/Guild/v2/pop_guild_member_info").GetComponent<GuildMemberInfoExec>();
        popup.result = res;
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();

        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_645);
        CharaLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_646);
        PermmisionLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_647);
        MemberCountLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_651);
        OkLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_648);
        LoginDateLabel.text = StringTable.GetStringTable(StringTable.TableData.st_table_texts_data_657);

        // Must exist before SetFocus below, because GetFocusObjList iterates this list.
        m_memberList = new List<GuildMemberBar>();

        m_barPrefab = Resources.Load(GameDefine.GUILD_MEMBER_BAR_PREAFAB) as GameObject;

        guildMenu = GuildManager.m_inst.guildMenu;

        // No bars exist yet, so the first focus list holds only the OK button's parent. InfoUpdate
        // replaces it once the bars are built.
        SetFocus();
    }

    private IEnumerator Start()
    {
        yield return InfoUpdate();
    }

    public IEnumerator InfoUpdate()
    {
        DeleteBar();

        // 送信中画面
        CommonUtilBase.CreateConnectDialog();

        // This call is not awaited; the friend list is stored on the guild menu whenever its
        // callback runs.
        CommonApi.ListingFriend(delegate (FriendInfo[] info)
        {
            guildMenu.m_friendInfo = info;
        }, false);

        List<GuildMemberInfo> memberList = new List<GuildMemberInfo>();
        yield return CommonApi.GetGuildInfoStart(delegate (GuildInfo info, GuildMemberInfo[] member)
        {
            guildMenu.m_guildInfo = info;
            guildMenu.m_member_infos = member;

            memberList.AddRange(member);

            // The cap is DefaultMemberMax plus the effect value of the member-extension skill at
            // the guild's extend level. A found entry with effect_value 5 gives DefaultMemberMax +
            // 5, and a missing entry gives the default alone.
            GuildSkillElement element = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)ProtocolEnum.GuildSkillKind.EXTEND_MEMBER_NO, (byte)(info.extend_member_lv));
            if (element != null)
            {
                memberMax = GuildManager.DefaultMemberMax + element.effect_value;
            }
            else
            {
                memberMax = GuildManager.DefaultMemberMax;
            }
        }, 0, true, true, true);

        // Runs after GetGuildInfoStart has been awaited, so m_guildInfo and memberList already hold
        // this fetch's data.
        GuildMemberInfo leader = memberList.Find(delegate (GuildMemberInfo info)
        {
            return info.charactor_no == guildMenu.m_guildInfo.leader_no;
        });

        // Moves the leader to index 0 only when the match has a positive charactor_no.
        if (leader.charactor_no > 0)
        {
            memberList.Remove(leader);
            memberList.Insert(0, leader);
        }

        var findList = memberList.FindAll(delegate (GuildMemberInfo info)
        {
            return info.sub_leader_flg == 1;
        });

        if (findList != null && findList.Count > 0)
        {
            // Sub-leaders go to index 1 onward in their current order. For example, [L, A, S1, B,
            // S2] becomes [L, S1, A, B, S2] and then [L, S1, S2, A, B].
            int i = 0;
            foreach (var data in findList)
            {
                memberList.Remove(data);

                memberList.Insert(++i, data);

            }
        }

        
        memberNum = memberList.Count;

        // For example, 7 members with a cap of 15 shows "7/15".
        MemberCount.text = memberNum + "/" + memberMax;

        foreach (GuildMemberInfo info in memberList)
        {
            GameObject barObj = ChatWindowExec.CreatePreUI(m_barPrefab, Grid.transform);
            // A null bar is skipped, so m_memberList can end up shorter than memberNum.
            if (barObj != null)
            {
                // Links the bar to the draggable panel so that dragging a bar scrolls the list.
                UIDragPanelContents contents = barObj.AddComponent<UIDragPanelContents>();
                contents.draggablePanel = draggablePanel;

                GuildMemberBar bar = barObj.GetComponent<GuildMemberBar>();
                bar.SetInfo(gameObject, SELECT_METHOD_NAME, info, guildMenu.m_masterFlag, guildMenu.m_subMasterFlag);
                m_memberList.Add(bar);
            }

        }

        Grid.Reposition();

        // 前ビュー破棄
        CommonUtilBase.DeleteConnectDialog();

        // Rebuilds the focus parts now that the bars exist, replacing the list set in Awake.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    void DeleteBar()
    {
        if (m_memberList != null)
        {
            for (int i = 0; i < m_memberList.Count; i++)
            {
                GameObject.Destroy(m_memberList[i].gameObject);
            }
            m_memberList.Clear();
        }
    }

    /// <summary>
    /// Hides this panel while the profile is open. Back shows it again. Update is forwarded before
    /// the panel is destroyed, and Close or any other result is forwarded as Close before
    /// destruction.
    /// </summary>
    private void SelectExec(GuildMemberBar bar)
    {
        CommonUtilBase.SetActiveRecursively(gameObject, false);

        GuildProfileExec.Create(delegate (GuildManager.Result res)
        {
            switch (res)
            {
                case GuildManager.Result.Update:
                    result(GuildManager.Result.Update);
                    GameObject.DestroyImmediate(gameObject);
                    break;
                case GuildManager.Result.Back:
                    CommonUtilBase.SetActiveRecursively(gameObject, true);
                    break;

                case GuildManager.Result.Close:
                default:
                    result(GuildManager.Result.Close);
                    GameObject.DestroyImmediate(gameObject);
                    break;
            }
        }, bar.GetMasterFlag(), bar.GetSubMasterFlag(), bar.GetMemberInfo());
    }

    /// <summary>
    /// Once the send finishes, the panel reports Back and destroys itself, whatever the response.
    /// </summary>
    public IEnumerator SendPermmision()
    {
        // 送信中画面
        CommonUtilBase.CreateConnectDialog();
        ServerApiResult s_result = ServerApiResult.NONE;
        yield return CommonApi.SendGuildMenberSetting(delegate (ServerApiResult obj)
        {
            s_result = obj;
        }, true);

        // 前ビュー破棄
        CommonUtilBase.DeleteConnectDialog();
        result(GuildManager.Result.Back);
        GameObject.DestroyImmediate(gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // Only the object named "Ok_Button" triggers the send; any other click ends the coroutine
        // with nothing done.
        if (component.name == "Ok_Button")
        {
            yield return SendPermmision();

        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }

        result(GuildManager.Result.Back);
        GameObject.DestroyImmediate(gameObject);
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> FocusObjList = new List<GameObject>();

        foreach (var var in m_memberList)
        {
            FocusObjList.Add(var.gameObject);
            // Each bar adds itself and then its child "Tw_Button_" plus btnNo minus one, so btnNo
            // 3 looks up "Tw_Button_2". The OK button's parent is added last, giving the vertical
            // focus order.
            FocusObjList.Add(var.transform.Find("Tw_Button_" + (var.btnNo - 1)).gameObject);
        }

        // 変更ボタン
        FocusObjList.Add(OkLabel.transform.parent.gameObject);

        return FocusObjList;
    }
}
