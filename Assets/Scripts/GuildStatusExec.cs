/*
 * Shows the guild status panel. InitInfo runs three server requests one after another behind a
 * connect dialog: guild info with members, learned skills, then the style list. It fills up to
 * three active-skill icons and three style icons from the results. The level-up button is shown
 * only to the leader or a sub-leader. Button clicks and the back key start coroutines that close
 * the panel, open the level-up window, or open the style list detail. m_eventSkip blocks all input
 * once the detail view is open, and only InitInfo clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildStatusExec : UiPanelControl
{
	// ローカライズのラベル
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_ActiveSkillLabel;
    [SerializeField] private UILabel m_CloseBtnLabel;
    [SerializeField] private UILabel m_LevelUpBtnLabel;
    [SerializeField] private UILabel m_GuildLvLabel;
    [SerializeField] private UILabel m_GuildStyleLabel;
    [SerializeField] private UILabel m_GuildStyleListBtnLabel;

    [SerializeField] private GuildStatusActiveSkillIcon m_ActiveSkillIcon1;
    [SerializeField] private GuildStatusActiveSkillIcon m_ActiveSkillIcon2;
    [SerializeField] private GuildStatusActiveSkillIcon m_ActiveSkillIcon3;

    [SerializeField] private GuildStatusActiveStyleIcon m_ActiveStyleIcon1;
    [SerializeField] private GuildStatusActiveStyleIcon m_ActiveStyleIcon2;
    [SerializeField] private GuildStatusActiveStyleIcon m_ActiveStyleIcon3;

    [SerializeField] private GameObject   m_LvUpButtonObj;

    private GuildInfo        m_guildInfo;
    private GuildSkillInfo[] m_LearnSkill;
    private GuildStyleEnableInfo[] m_styleEnableInfo;
    private GuildStyleStatusInfo[] m_styleStatusInfo;

    /// <summary>
    /// Set to true when the style list detail opens and cleared only at the start of InitInfo.
    /// While it is true, both OnChildClick and OnBackKey return at once.
    /// </summary>
    private bool m_eventSkip     = false;
    private bool m_isLeader      = false;
    private bool m_isSubLeader      = false;
    private int  m_memberCnt     = 0;

    /// <summary>
    /// Each icon's InitInfo receives one of these event names together with this gameObject.
    /// </summary>
    private readonly string ACTIVE_ICON_SELECT_EVENT = "SelectActiveSkill";
    private readonly string ACTIVE_STYLE_SELECT_EVENT = "SelectActiveStyle";

    // ギルド情報
    public GuildInfo GuildInfo { get { return m_guildInfo; } }
    // 習得済みスキル
    public GuildSkillInfo[] LearnSkill { get { return m_LearnSkill; } }
    // ギルドLv
    public int GuildLv { get { return m_guildInfo.lv; } }
    // ギルドリーダーかのフラグ
    public bool isLeader { get { return m_isLeader || m_isSubLeader; } }
    // ギルドメンバー数
    public int  GuildMemberCnt { get { return  m_memberCnt; } }

    public void TestLvUp()
    {
    }

    public void TestLvReset()
    {
    }

    /// <summary>
    /// The panel is hidden before the labels are localized, so it stays invisible until InitInfo
    /// finishes and turns it on. The guild level label is filled later in InitInfo because it needs
    /// the fetched level.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        AllWindowOnOff(false);

        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_04);
        m_ActiveSkillLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_05);
        m_CloseBtnLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_06);

        m_LevelUpBtnLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_07);
        

        m_GuildStyleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_09);
        m_GuildStyleListBtnLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_10);

        SetFocus();
    }

    // 情報の取得
    public IEnumerator InitInfo()
    {
        // Children stay hidden while loading. m_LearnSkill is reset to null so that, if the skill
        // callback never runs, the skill icon loop is skipped instead of reusing old data.
        CommonUtilBase.SetChildActiveRecursively(gameObject, false);
        m_eventSkip = false;
        m_LearnSkill = null;

        CommonUtilBase.CreateConnectDialog();

        // The local player number is read once before the requests so the callback can compare it
        // with the leader and each member.
        int player_no = PlayerController.inst.fieldPlayer.playerNo;

        yield return CommonApi.GetGuildInfoStart((_info, _menbers) =>
        {
            m_guildInfo = _info;

            // 自分がリーダーかどうかのチェック
            if (_info.leader_no == player_no)
            {
                m_isLeader = true;
            }

            // ぎるメンの副リーダーかどうかのチェック
            GuildMemberInfo my_info = Array.Find(_menbers, member_info => player_no == member_info.charactor_no);
            // Sub-leader status comes from the member entry whose charactor_no matches the local
            // player.
            m_isSubLeader = (my_info.sub_leader_flg == (int)GuildSubLeaeder.GuildSubLeaederEnum.SUB_LEADER);

            // メンバー数取得
            m_memberCnt = _menbers.Length;
        }, 0,true,false,true);

        // Each request is yielded, so they run in order and all three results exist before any
        // icon is filled.
        yield return CommonApi.GuildSkillListStart((_skill_list) =>
        {
            m_LearnSkill = _skill_list;
        });

        yield return CommonApi.GuildStyleListStart((_obj) =>      
        {
            m_styleEnableInfo = _obj.infoS;
            m_styleStatusInfo = _obj.status_infoS;
        });

        // All six icons are reset first, so a slot that gets no data keeps its reset state. Style
        // icons are numbered 1 to 3 and receive the guild level.
        ResetActiveIcon();

        // The level is appended to the localized prefix, so a level of 5 shows as that text
        // followed by "5".
        m_GuildLvLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_08) + GuildLv;

        if (m_LearnSkill != null)
        {
            var icon = new GuildStatusActiveSkillIcon[] { m_ActiveSkillIcon1, m_ActiveSkillIcon2, m_ActiveSkillIcon3 };
            int icon_idx = 0;
            // A skill fills a slot only if its enable_time is positive and its master record is
            // ACTIVE. icon_idx advances only when a slot is filled. For example, learned [passive,
            // active A, active B] puts A in slot 1 and B in slot 2, and slot 3 stays reset. Active
            // skills after the third are dropped.
            foreach (var skill in m_LearnSkill)
            {
                // 有効時間間が0以上ならアクティブ
                if (skill.enable_time.Ticks > 0)
                {
                    var active_skill = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(skill.skill_no);
                    if (active_skill != null && active_skill.skill_type == (int)SkillMaster.SKILL_TYPE.ACTIVE)
                    {
                        if (icon.Length > icon_idx && icon[icon_idx] != null)
                        {
                            icon[icon_idx].InitInfo(gameObject, ACTIVE_ICON_SELECT_EVENT, active_skill);
                            ++icon_idx;
                        }
                    }
                }
            }

            // Slots fill from index 0, so whenever any icon was filled, slot 1 holds a skill and
            // becomes the selected one.
            if (icon_idx > 0)
            {
                IconSelectExec(m_ActiveSkillIcon1);
            }
        }

        if (m_styleEnableInfo != null)
        {
            var icon = new GuildStatusActiveStyleIcon[] { m_ActiveStyleIcon1, m_ActiveStyleIcon2, m_ActiveStyleIcon3 };
            int icon_idx = 0;
            // Style entries are not filtered; they fill slots in array order. The slot number
            // icon_idx + 1 matches the numbering used in ResetInfo, and entries after the third
            // are ignored.
            foreach (var enable_info in m_styleEnableInfo)
            {
                if (icon.Length > icon_idx)
                {
                    icon[icon_idx].InitInfo(gameObject, ACTIVE_STYLE_SELECT_EVENT, (icon_idx + 1), enable_info ,GuildLv);
                    ++icon_idx;
                }
            }
        }

        // isLeader is true for either the leader or a sub-leader.
        CommonUtilBase.SetActiveRecursively(m_LvUpButtonObj, isLeader);

        CommonUtilBase.DeleteConnectDialog();

        AllWindowOnOff(true);
    }

    // 全パネルのOn/Off設定
    private void AllWindowOnOff(bool _b)
    {
        CommonUtilBase.SetActiveRecursively(this.gameObject, _b);
    }

    // アクティブスキルアイコンの取得数で非表示にする
    private void ResetActiveIcon()
    {
        m_ActiveSkillIcon1.ResetInfo();
        m_ActiveSkillIcon2.ResetInfo();
        m_ActiveSkillIcon3.ResetInfo();

        m_ActiveStyleIcon1.ResetInfo(1, GuildLv);
        m_ActiveStyleIcon2.ResetInfo(2, GuildLv);
        m_ActiveStyleIcon3.ResetInfo(3, GuildLv);
    }

    // アイコンが押下された際の処理（他の選択フラグをOFF）
    private void IconSelectExec(GuildStatusActiveSkillIcon _icon)
    {
        m_ActiveSkillIcon1.SelectExec(_icon == m_ActiveSkillIcon1);
        m_ActiveSkillIcon2.SelectExec(_icon == m_ActiveSkillIcon2);
        m_ActiveSkillIcon3.SelectExec(_icon == m_ActiveSkillIcon3);
    }

    /// <summary>
    /// The guild info panel's bulletin board is refreshed before this panel is hidden and that
    /// panel is shown, so it appears already updated.
    /// </summary>
    private IEnumerator WindowClose()
    {
        CommonUtilBase.SetChildActiveRecursively(gameObject, false);

        //最新のお知らせ情報を反映させる
        yield return GuildManager.m_inst.guildMenu.guildInfo.BulletinBoardInfoUpdate();

        AllWindowOnOff(false);

        CommonUtilBase.SetActiveRecursively(GuildManager.m_inst.guildMenu.guildInfo.gameObject, true);
    }

    /// <summary>
    /// Hides this panel's children and opens the detail view with the fetched style statuses. A
    /// null style number is what the list button passes.
    /// </summary>
    private void DispGuildStyleListDetail(int? _style_no)
    {
        CommonUtilBase.SetChildActiveRecursively(gameObject, false);
        CommonUtilBase.SetActiveRecursively(GuildManager.m_inst.guildMenu.guildStyleListDetail.gameObject,true);
        GuildManager.m_inst.guildMenu.guildStyleListDetail.InitInfo(_style_no, m_styleStatusInfo);
        m_eventSkip = true;
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_eventSkip)
        {
            return;
        }

        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// Buttons are recognized by comparing their GameObject names with localized strings, so the
    /// button object names must equal those table texts. The three checks are independent ifs, not
    /// else-if.
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        // 閉じるボタン押下
        if (component.name == StringTable.GetStringTable(StringTable.TableData.SELECT_WINDOW_BTN_CANCEL))
        {
            yield return WindowClose();
        }

        // レベルアップウィンドウ表示押下
        if (component.name == StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_07))
        {
            CommonUtilBase.SetChildActiveRecursively(gameObject, false);
            CommonUtilBase.SetActiveRecursively(GuildManager.m_inst.guildMenu.guildLvUpInfo.gameObject, true);
            // This panel is hidden only after the level-up window has finished its own InitInfo.
            yield return GuildManager.m_inst.guildMenu.guildLvUpInfo.InitInfo();
            AllWindowOnOff(false);
        }

        if (component.name == StringTable.GetStringTable(StringTable.TableData.GUILD_TEXT_10))
        {
            DispGuildStyleListDetail(null);
        }
    }

    /// <summary>
    /// Back key behaves like the close button unless the detail view is open.
    /// </summary>
    public override void OnBackKey()
    {
        if (m_eventSkip)
        {
            return;
        }
        StartCoroutine(WindowClose());
    }

    /// <summary>
    /// Each button label's grandparent is taken as the focusable button object. The focus order is
    /// level-up, style list, then close.
    /// </summary>
    private void SetFocus()
    {
        var components = new List<GameObject>();
        components.Add(m_LevelUpBtnLabel.transform.parent.parent.gameObject);
        components.Add(m_GuildStyleListBtnLabel.transform.parent.parent.gameObject);
        components.Add(m_CloseBtnLabel.transform.parent.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(components.ToArray(), UIFocusableComponent.OperationMode.PAD, gameObject);
    }
}
