/*
 * Builds and drives the guild skill list panel: it fetches the guild's info and learned skills
 * from the server, then fills a scrolling grid with one bar per skill kind of the selected type
 * (active or passive) that the guild's level allows. Awake builds the labels, the lists, the
 * hidden detail window and keyboard focus; Start and Exec run the GetGuildInfo coroutine and then
 * InfoUpdate, which rebuilds the bars. Selecting a bar shows its skill in the shared detail window
 * and highlights the matching bar. The kind button toggles the type and rebuilds, and closing
 * reports Back through the callback given to Create and then destroys both objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class GuildSkillMenu : UiPanelControl
{
    /// <summary>
    /// Method name handed to each bar so that a bar can call back into SelectExec when it is
    /// chosen.
    /// </summary>
    readonly string SELECT_METHOD_NAME = "SelectExec";

    [SerializeField]
    private UILabel TitleLabel;			    //　タイトルラベル

    [SerializeField]
    private UILabel CloseButtonLabel;		//　閉じるボタンラベル

    [SerializeField]
    private UILabel SkillKindButtonLabel;   //　スキルの種類変更ボタンラベル
    
    [SerializeField]
    private UILabel GuildPointLabel;	    //　ギルドポイントラベル

    [SerializeField]
    private UIGrid Grid;

    [SerializeField]
    private UIDraggablePanel ParentDraggablePanel;

    /// <summary>
    /// Bars currently in the grid; DeleteBar empties it before every rebuild.
    /// </summary>
    private List<GuildSkillBar> barList;
    private GameObject m_barPrefab = null;
    /// <summary>
    /// Cached SpringPosition of the draggable panel, looked up once and disabled on each rebuild.
    /// </summary>
    private SpringPosition m_springPos = null;
    readonly private Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, -40f, 0);
    readonly private Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 500f, 480f);

    //　情報

    private long guildPoint;
    /// <summary>
    /// Guild level from the server, returned by GetGuildRank; it starts at 1 until the first fetch
    /// completes.
    /// </summary>
    private int guild_lv = 1;
    private GuildSkillElement.SkillType skillType = GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE;
    private bool isLeaderFlag = false;              //　リーダ権限を持っているか
    private bool isSubLeaderFlag = false;           //　サブリーダー権限もっているか

    private GuildInfo myGuildInfo = default(GuildInfo);
    private int loginMemberNum = 0;                 //　ログイン中のメンバーの数

    private GuildSkillInfo[] LearnSkillInfo;
    /// <summary>
    /// Active skills in use, kept for the detail window through Add/Remove/GetUsingSkillCount;
    /// GetGuildInfo clears it before each fetch.
    /// </summary>
    private List<GuildSkillInfo> UsingActiveSkills;

    private UIFocusableComponent m_FocusCom;

    public bool IsLeaderFlag()
    {
        // True for either the leader or the sub-leader.
        return isLeaderFlag || isSubLeaderFlag;
    }

    public long GetGuildPoint()
    {
        return guildPoint;
    }

    public int GetGuildRank()
    {
        return guild_lv;
    }
    public int GetLoginMemberNum()
    {
        return loginMemberNum;
    }

    public void AddUsingSkill( GuildSkillInfo info)
    {
        UsingActiveSkills.Add(info);
    }

    public void RemoveUsingSkill( GuildSkillInfo info)
    {
        UsingActiveSkills.Remove( info);
    }

    public int GetUsingSkillCount()
    {
        return UsingActiveSkills.Count;
    }

    //　詳細画面
    GuildSkillDetail DetailWindow;
    private Action<GuildManager.Result> result;


    //　生成
    public static GuildSkillMenu Create(System.Action<GuildManager.Result> res)
    {
        // Instantiates the panel under the UI root and stores the callback that later receives
        // GuildManager.Result.Back.
        GuildSkillMenu prefab = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GuildSkillMenu").GetComponent<GuildSkillMenu>();

        prefab.result = res;

        return prefab;
    }

    protected override void Awake()
    {
        base.Awake();
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_MENU_TITLE);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_CLOSE);
        SkillKindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_MENU_ACTIVE);
        // barList must exist before SetFocus, because GetFocusObjList walks it.
        barList = new List<GuildSkillBar>();

        UsingActiveSkills = new List<GuildSkillInfo>();

        m_barPrefab = (GameObject)Resources.Load("UI/Prefab/UI_1st/guild_skill_bar_dummy");

        // The detail window is created once, hidden, and reused for every selection; it has to
        // exist before SetFocus, which also collects its focus parts.
        DetailWindow = GuildSkillDetail.Create(this);
        CommonUtilBase.SetActiveRecursively(DetailWindow.gameObject, false);

        SetFocus();
    }

    private IEnumerator Start()
    {
        //　ギルド情報を取得する（詳細画面にも使うのでフロントページのAwakeには依存させない様に）
        yield return GetGuildInfo();

        // When the guild has learned no skills the panel opens on the passive list instead.
        if (LearnSkillInfo.Length <= 0)
        {
            skillType = GuildSkillElement.SkillType.SKILL_TYPE_PASSIVE;
            SkillKindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_MENU_PASSIVE);
        }

        InfoUpdate();
        // Registers the rebuilt focus list again, this time passing true where InfoUpdate passes
        // false.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    public Coroutine Exec( bool enable)
    {
        // Returns a Coroutine the caller can wait on while the panel refreshes; hiding instead
        // destroys the bars and returns null.
        CommonUtilBase.SetActiveRecursively(gameObject, enable);
        if( enable == true)
        {
            return StartCoroutine(Exec());
        }
        DeleteBar();
        return null;
    }
    public IEnumerator Exec()
    {
        yield return GetGuildInfo();

        InfoUpdate();
    }

    private IEnumerator GetGuildInfo()
    {
        // A connecting dialog stays up while both requests run and is removed once they finish.
        CommonUtilBase.CreateConnectDialog();
        // Reset before the fetch so the member count and the in-use list don't pile up across
        // refreshes.
        UsingActiveSkills.Clear();
        loginMemberNum = 0;

        //　ギルド情報受け取り
        
        yield return CommonApi.GetGuildInfoStart((GuildInfo info, GuildMemberInfo[] menbers) =>
        {
            myGuildInfo = info;
            guildPoint = info.deliveryPoint;
            GuildPointLabel.text = guildPoint.ToString();
            // Finds the logged-in character's own member entry to read its sub-leader flag.
            GuildMemberInfo find = System.Array.Find(menbers, (GuildMemberInfo member_info) => ShortCutManager.m_inst.loginCharaNo == member_info.charactor_no);
            // A flag value of 1 marks a sub-leader.
            isSubLeaderFlag = (find.sub_leader_flg == (byte)1);

            guild_lv = info.lv;

            // Leadership is decided by comparing the guild's leader number with the logged-in
            // character; isLeaderFlag is only ever set to true here.
            if (info.leader_no == ShortCutManager.m_inst.loginCharaNo)
            {
                isLeaderFlag = true;
            }

            // Counts the members flagged login_active, which GetLoginMemberNum returns.
            foreach (GuildMemberInfo i in menbers)
            {
                if (i.login_active)
                {
                    loginMemberNum++;
                }
            }
        }, 0, true, true, true);

        //　ギルドスキル一覧を取得する
        yield return CommonApi.GuildSkillListStart((GuildSkillInfo[] info) =>
        {
            // Learned skills; GetGuildSkillElement scans these for kinds that have no fixed level
            // field.
            LearnSkillInfo = info;
        });

        CommonUtilBase.DeleteConnectDialog();
    }

    private void InfoUpdate()
    {
        DeleteBar();

        // The SpringPosition is disabled so that it stops moving the panel while the list is
        // rebuilt.
        if (m_springPos == null)
        {
            m_springPos = ParentDraggablePanel.GetComponent<SpringPosition>();
        }

        if (m_springPos != null)
        {
            m_springPos.enabled = false;
        }

        // Tries skill kinds 1 through 19, turning the loop index into the kind number with i + 1.
        for( int i = 0; i < 19; i++)
        {
            GuildSkillInfo?  skillInfo = null;
            bool learn = false;

            var ele = GetGuildSkillElement((GuildSkillInfo? info, bool learnFlag) =>
            {
                skillInfo = info;
                learn = learnFlag;
            }, i + 1);

            if (ele == null)
            {
                continue;
            }

            if (ele.skill_type != (byte)skillType)
            {
                continue;
            }

            // A kind is left out while the guild is below its required level; for example, at
            // guild level 3 an element with learn_guild_lv 5 gets no bar.
            if (myGuildInfo.lv < ele.learn_guild_lv)
            {
                continue;
            }

            CreateBar(ele, skillInfo, learn);
        }

        // A placeholder bar stands in for an empty list, which also hides the detail window.
        if (barList.Count == 0)
        {
            CreateDummyBar();
        }

        // Lays out the new bars. The old ones must already be gone by this point, which is why
        // DeleteBar destroys them at once.
        Grid.Reposition();

        // The focus order changes with the bars, so it is registered again after each rebuild.
        m_FocusCom.SetParts(GetFocusObjList(), false);
    }

    private void CreateBar( GuildSkillElement ele, GuildSkillInfo? skillInfo, bool learn)
    {
        if (m_barPrefab != null)
        {
            GameObject newObj = ChatWindowExec.CreatePreUI(m_barPrefab, Grid.transform);

            if (newObj == null)
            {
                return;
            }

            // Lets a drag that starts on a bar scroll the parent draggable panel.
            UIDragPanelContents contents = newObj.AddComponent<UIDragPanelContents>();

            contents.draggablePanel = ParentDraggablePanel;

            GuildSkillBar thisBar = newObj.GetComponent<GuildSkillBar>();

            thisBar.InfoUpdate(this, SELECT_METHOD_NAME, ele, skillInfo, learn);

            barList.Add( thisBar);

            // If the detail window still shows a skill with the same effect_kind, that bar is
            // selected again, so the selection survives a rebuild.
            if( DetailWindow.element != null)
            {
                if( DetailWindow.element.effect_kind == ele.effect_kind)
                {
                    SelectExec( thisBar);
                }
            }
        }
    }

    private void CreateDummyBar()
    {
        if( barList.Count > 0)
        {
            return;
        }

        if (m_barPrefab != null)
        {
            GameObject newObj = ChatWindowExec.CreatePreUI(m_barPrefab, Grid.transform);

            if (newObj == null)
            {
                return;
            }

            GuildSkillBar thisBar = newObj.GetComponent<GuildSkillBar>();

            thisBar.DummyInfoUpdate();

            barList.Add(thisBar);

            // The placeholder has no skill to show, so an open detail window is closed.
            if (DetailWindow.gameObject.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(DetailWindow.gameObject, false);
            }
        }
    }

    private void DeleteBar()
    {
        if (barList != null)
        {
            for( int i = 0; i < barList.Count; i++)
            {
                // DestroyImmediate removes the objects in this frame, so the Grid.Reposition that
                // follows in InfoUpdate no longer sees them.
                UnityEngine.Object.DestroyImmediate(barList[ i].gameObject);
            }
            barList.Clear();
        }
    }

    private void SelectExec( GuildSkillBar bar)
    {
        GuildSkillElement skill = bar.GetElement();

        // Opens the detail window on the first selection, then fills it with the bar's element,
        // cool time and learn flag.
        if( !DetailWindow.gameObject.activeInHierarchy)
        {
            CommonUtilBase.SetActiveRecursively(DetailWindow.gameObject, true);
        }

        DetailWindow.InfoUpdate( skill, bar.GetCoolTime(),bar.GetLearnFlag());

        // Each bar compares its own skill with the selected effect_kind to set its background
        // colour.
        foreach( GuildSkillBar i in barList)
        {
            i.BackColorCheck(skill.effect_kind);
        }
    }

    /// <summary>
    /// Resolves one skill kind to its element and reports through dst the learned-skill info (only
    /// filled in the default branch) and whether a matching element was found.
    /// </summary>
    private GuildSkillElement GetGuildSkillElement(Action<GuildSkillInfo?, bool> dst, int in_kind)
    {
        byte lv = 0;
        GuildSkillElement.SkillKind kind;
        GuildSkillElement ele = null;
        GuildSkillInfo? ret = null;

        // Kinds that have their own level field look the element up by kind and the guild's
        // current level in that field, cast to a byte.
        kind = (GuildSkillElement.SkillKind)(short)in_kind;

        switch (kind)
        {
            case GuildSkillElement.SkillKind.SKILL_KIND_MHP:
                lv = (byte)myGuildInfo.ability_mhp_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_MSP:
                lv = (byte)myGuildInfo.ability_msp_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_DEX:
                lv = (byte)myGuildInfo.ability_dex_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GARAGE:
                lv = (byte)myGuildInfo.garage_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_SHIELD:
                lv = (byte)myGuildInfo.ability_facility_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_ADD_MEMBER:
                lv = (byte)myGuildInfo.extend_member_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_DEF:
                lv = (byte)myGuildInfo.ability_men_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_INT:
                lv = (byte)myGuildInfo.ability_int_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_ATK:
                lv = (byte)myGuildInfo.ability_power_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GUARD:
                lv = (byte)myGuildInfo.ability_guard_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GARDIAN:
                lv = (byte)myGuildInfo.ability_gardian_lv;
                ele = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, lv);
                break;

            default:
                // For other kinds the learned skills are scanned, and the last one whose element's
                // effect_kind equals the kind wins, giving both the element and its info.
                foreach( var k in LearnSkillInfo)
                {
                    //　どのスキルかの情報を持ってきて
                    var i = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(k.skill_no);

                    if (i != null && in_kind == i.effect_kind)
                    {
                        ele = i;
                        ret = k;
                    }
                }
                break;
        }

        // A found element is reported as learned.
        if (ele != null)
        {
            dst(ret, true);
            return ele;
        }

        // Otherwise the level-1 element of the kind is returned with learn false, so a bar can
        // still list it; it may be null, which InfoUpdate skips.
        dst(ret, false);
        return GlobalResources.GLOBAL_RESOURCES.guildSkillData.find((short)in_kind, 1);
    }


    /// <summary>
    /// Gives a guild's level for a kind using the same field mapping as GetGuildSkillElement; kinds
    /// without a field return 0.
    /// </summary>
    public static int GetGuildSkillLevel( GuildInfo info, int in_kind)
    {
        byte lv = 0;

        switch ((GuildSkillElement.SkillKind)(short)in_kind)
        {
            case GuildSkillElement.SkillKind.SKILL_KIND_MHP:
                lv = (byte)info.ability_mhp_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_MSP:
                lv = (byte)info.ability_msp_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_DEX:
                lv = (byte)info.ability_dex_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GARAGE:
                lv = (byte)info.garage_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_SHIELD:
                lv = (byte)info.ability_facility_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_ADD_MEMBER:
                lv = (byte)info.extend_member_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_DEF:
                lv = (byte)info.ability_men_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_INT:
                lv = (byte)info.ability_int_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_ATK:
                lv = (byte)info.ability_power_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GUARD:
                lv = (byte)info.ability_guard_lv;
                break;
            case GuildSkillElement.SkillKind.SKILL_KIND_GARDIAN:
                lv = (byte)info.ability_gardian_lv;
                break;

            default:
                break;
        }

        return lv;

    }

    private void SkillKindChange()
    {
        // Switches between the active and passive types and sets the button label to match.
        if( skillType == GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE)
        {
            skillType = GuildSkillElement.SkillType.SKILL_TYPE_PASSIVE;
            SkillKindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_MENU_PASSIVE);
        }
        else
        {
            skillType = GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE;
            SkillKindButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_SKILL_MENU_ACTIVE);
        }
    }

    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        switch (component.name)
        {
            //　スキルの種類変更ボタン
            case "GuildSkillMenuSkillKindButton":
                // Clearing the shown element stops CreateBar from reselecting a bar of the
                // previous type.
                DetailWindow.element = null;
                if (DetailWindow.gameObject.activeInHierarchy)
                {
                    CommonUtilBase.SetActiveRecursively(DetailWindow.gameObject, false);
                }

                SkillKindChange();
                DeleteBar();

                // Puts the scroll panel back to its default position and clip range, so the new
                // list starts from the top.
                ParentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
                ParentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;

                // Guild info is fetched again only when switching back to active skills.
                if (skillType == GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE)
                {
                    yield return GetGuildInfo();
                }

                InfoUpdate();
                // Waits one frame after the rebuild.
                yield return null;
                break;

            //　閉じるボタン
            case "CloseButton":
                // The callback runs before the detail window and the panel are destroyed. The
                // detail window is destroyed on its own here, and OnBackKey does the same.
                result(GuildManager.Result.Back);
                DestroyImmediate(DetailWindow.gameObject);
                DestroyImmediate(gameObject);
                break;
        }
    }

    public override void OnBackKey()
    {
        result(GuildManager.Result.Back);
        DestroyImmediate(DetailWindow.gameObject);
        DestroyImmediate(gameObject);
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
    }

    /// <summary>
    /// The order set here (kind button, bars top to bottom, close button, then the detail window's
    /// parts) is the vertical focus order.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> ret = new List<GameObject>();
        ret.Add(SkillKindButtonLabel.transform.parent.gameObject);
        foreach( var i in barList)
        {
            ret.Add( i.gameObject);
        }
        ret.Add(CloseButtonLabel.transform.parent.gameObject);
        ret.AddRange(DetailWindow.GetFocusObjList());

        return ret;
    }
}
