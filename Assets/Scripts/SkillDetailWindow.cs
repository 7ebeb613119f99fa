/*
 * Shows the details of one skill chosen in the skill menu and drives the actions that start from
 * it: learning, levelling up or branching, registering a shortcut, toggling a master skill's
 * refresh use, and starting or cancelling a skill boost. The skill menu creates the window through
 * Create and fills it through InfoUpdate, which picks the labels, buttons and layout from the
 * skill's trigger type and learned state. Each action runs as a coroutine that hides this window
 * and the menu, opens a dialog or calls the server, then shows both again and re-initialises the
 * menu when something changed. A refresh timer on the selected skill is redrawn every frame in
 * LateUpdate, and boost state comes from PlayerController events subscribed in Awake and removed
 * in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillDetailWindow : UiPanelControl
{
    /// <summary>
    /// Layout for the normal detail view. The clip range matches the 430 by 444 scale, and
    /// SkillBoostDetailState derives its smaller boost layout from these same values.
    /// </summary>
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15.0f, -52.0f, 0.0f);
    private readonly Vector3 DEFAULT_PANEL_SCALE = new Vector3(430.0f, 444.0f, 1.0f);
    private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 430.0f, 444.0f);
    private readonly Vector3 DEFAULT_DETAIL_POS = new Vector3(-200.0f, 200.0f, -1.0f);

    [SerializeField] UILabel m_TitleLabel;
    [SerializeField] UILabel m_SkillNameLabel;
    [SerializeField] UILabel m_SkillLevelLabel;
    [SerializeField] UILabel m_SkillSpLabel;
    [SerializeField] UILabel m_SkillLvTextLabel;
    [SerializeField] UISprite m_SkillTexture;
    [SerializeField] GameObject m_DetailWindow;
    [SerializeField] GameObject m_ShortCutButton;
    [SerializeField] GameObject m_LevelUpButton;
    [SerializeField] UIDraggablePanel m_DraggablePanel;
    [SerializeField] UIPanel m_Panel;
    [SerializeField] GameObject m_ScrollBarBackObj;
    [SerializeField] GameObject m_ScrollBarForGrObj;
    [SerializeField] UIFilledSprite m_ProgressBarSprite;
    [SerializeField] UILabel m_ShortCutButtonLabel;
    [SerializeField] UILabel m_LevelUpButtonLabel;
    [SerializeField] UILabel m_SkillDetailLabel;

    [SerializeField] GameObject m_SkillBoostButton;
    [SerializeField] UILabel m_SkillBoostButtonLabel;
    [SerializeField] Collider m_SkillBoostButtonCollider;
    [SerializeField] UISprite m_SkillBoostButtonSprite;
    [SerializeField] UILabel m_SkillBoostDescriptionLable;
    [SerializeField] UILabel m_SkillBoostEffectTimeTextLabel;
    [SerializeField] UILabel m_SkillBoostEffectTimeLabel;
    [SerializeField] UILabel m_SkillBoostCoolTimeTextLabel;
    [SerializeField] UILabel m_SkillBoostCoolTimeLabel;
    [SerializeField] UILabel m_SkillBoostNeedJexpTextLabel;
    [SerializeField] UILabel m_SkillBoostNeedJexpLabel;
    [SerializeField] UILabel m_SkillBoostSettingTextLabel;
    [SerializeField] UISlider skillBoostSettingSlider;
    [SerializeField] GameObject m_SkillBoostRemainingTimeDispRoot;
    [SerializeField] UILabel m_SkillBoostRemainingTimeTextLabel;
    [SerializeField] GameObject m_NormalSkillDispRoot;
    [SerializeField] GameObject m_SkillBoostDispRoot;

    /// <summary>
    /// Owning menu, set by Create. Every action hides and later re-shows it together with this
    /// window, and asks it to Init or InfoUpdate after a change.
    /// </summary>
    private SkillMenuWindow m_SkillMenuWindow;
    private SkillItemElement m_SelectSkill;
    /// <summary>
    /// Next-level candidates for the selected skill from SkillWindowManager. More than one entry
    /// sends EnterTask to the branch window, exactly one to the level-up window, and null or empty
    /// ends EnterTask early.
    /// </summary>
    private List<SkillItemElement> m_NextLvSkills;
    /// <summary>
    /// True when the skill is learned from any source counted by IsLearnNormal, or when the
    /// shortcut manager's debug flag is set. It picks between level-up and learn behaviour across
    /// the window.
    /// </summary>
    private bool m_IsLearnFlag;
    private bool m_IsMaster;
    /// <summary>
    /// Maximums read from game constants in Awake and divided by 60 in SetRefreshUsing, giving the
    /// denominator of the refresh progress bar.
    /// </summary>
    private int m_RefreshSkillRestTimeMax;
    private int m_RefreshSkillChargeTimeMax;

    private float m_BuffRemainingTime;

    //フォーカス移動関連フィールド
    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Number of skill boost table entries, and the chosen entry, kept in the range 1 to
    /// skillBoostTableNum by InitSkillBoostInfo and GetSkillBoostSettingSliderValueToStep.
    /// </summary>
    private int skillBoostTableNum;
    private int skillBoostSettingID;
    /// <summary>
    /// The list most recently built by GetFocusObjList, used by the focus ignore condition to find
    /// an item's index.
    /// </summary>
    private List<GameObject> focusList;

    public SkillItemElement SelectSkill { get { return m_SelectSkill; } }

    /// <summary>
    /// Creates the UI object and attaches the menu afterwards, so code that runs while the object
    /// is created cannot rely on m_SkillMenuWindow; the cancel action in SetFocus checks it for
    /// null.
    /// </summary>
    public static SkillDetailWindow Create(SkillMenuWindow menu)
    {
        var cmp = CommonApiBase.CreateUi(CommonApi.UiName.UiRoot, CommonApi.UiName.SkillDetailWindow).GetComponent<SkillDetailWindow>();
        cmp.m_SkillMenuWindow = menu;
        return cmp;
    }

    /// <summary>
    /// Runs before InfoUpdate has chosen a skill, so m_SelectSkill is still null here and
    /// ChangeSkillBoostDispState always applies the normal layout. InfoUpdate later applies the
    /// boost layout where it fits.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetText();

        // int.Parse throws if the first constant value is not an integer, which stops the rest of
        // Awake.
        m_RefreshSkillRestTimeMax = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REFRESH_SKILL_REST_TIME_MAX).value[0]);
        m_RefreshSkillChargeTimeMax = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REFRESH_SKILL_CHARGE_TIME_MAX).value[0]);

        // Adds UiComponentControl to the boost button and points it at this panel, so the button's
        // clicks reach OnChildClick along with the other buttons.
        AddRedirectComponent();

        //スキルブースト関連初期化
        InitSkillBoostInfo();
        SetFocus();

        //スキルブースト状態反映
        ChangeSkillBoostDispState(PlayerController.inst.skillBoostState != SKILLBOOST_STATE.NONE);
    }

    /// <summary>
    /// Boost and cool-down timers are polled every frame only while a boost state is active; the
    /// state changes themselves arrive through the events set up in InitSkillBoostInfo.
    /// </summary>
    void Update()
    {
        if (PlayerController.inst.skillBoostState != SKILLBOOST_STATE.NONE)
        {
            SkillBoostDispChangeTask();
        }
    }


    /// <summary>
    /// Removes the three PlayerController event handlers so the controller does not keep calling a
    /// destroyed window.
    /// </summary>
    private void OnDestroy()
    {
        TermRegistEvent();
    }

    /// <summary>
    /// Redraws the detail text and progress bar every frame while the refresh skill tracked by
    /// SkillWindowManager is the selected skill. It skips frames where the manager is missing, is
    /// busy updating the refresh skill, or nothing is selected.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
        if (SkillWindowManager.m_inst == null)
        {
            return;
        }
        if (SkillWindowManager.m_inst.IsRefreshSkillUpdate)
        {
            return;
        }
        var lProcessLockedSkill = SkillWindowManager.m_inst.RefreshSkill;

        if (m_SelectSkill == null || lProcessLockedSkill == null)
        {
            return;
        }
        var info = lProcessLockedSkill.Value;
        if (info.skillitem_no != m_SelectSkill.skill_item_no)
        {
            return;
        }
        // A null enable value counts as not in use.
        bool isProcessLockedSkill = info.enable != null && info.enable.Value;
        int refreshSkillRestTime = GetRefreshSkillRestTime();

        m_SkillDetailLabel.text = DetailTextSet(isProcessLockedSkill, refreshSkillRestTime);
        SetRefreshUsing(isProcessLockedSkill, refreshSkillRestTime);
    }

    private void AddRedirectComponent()
    {
        var element = m_SkillBoostButton.AddComponent<UiComponentControl>();
        element.panelControll = this;
    }

    void SetText()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail);
        m_ShortCutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_ShortCutButton);
        m_LevelUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLevelUp);

        //スキルブースト項目
        m_SkillBoostButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_BTN);
        m_SkillBoostDescriptionLable.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_TEXT);
        m_SkillBoostEffectTimeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_ThetimeExecuted);
        m_SkillBoostCoolTimeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_CoolTimeGeneration);
        m_SkillBoostNeedJexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_JobPoint);
        m_SkillBoostSettingTextLabel.text = StringTable.GetStringTable(StringTable.TableData.SkillBoost_LevelSetting);
    }

    /// <summary>
    /// Entry point for showing a skill. It stores the selection, recomputes the learned flag and
    /// next-level list, resets the scroll panel to its default position and clip, then lets
    /// ChangeDispState set buttons, labels and layout.
    /// </summary>
    public void InfoUpdate(SkillItemElement ele, bool isMaster)
    {
        m_SelectSkill = ele;

        m_IsMaster = isMaster;

        m_BuffRemainingTime = 0.0f;

        m_NextLvSkills = SkillWindowManager.m_inst.FindNextLevelSkill(m_SelectSkill.skill_item_no);

        m_IsLearnFlag = (IsLearnNormal(m_SelectSkill.skill_item_no) || ShortCutManager.m_inst.DebugSkillFlag) && true;

        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;

        // Stops any running spring motion so the reset position set above holds.
        m_DraggablePanel.DisableSpring();

        m_SkillNameLabel.text = m_SelectSkill.japanese_name;
        m_SkillLevelLabel.text = m_SelectSkill.skill_level.ToString();
        AtlasResources.inst.SetSkillSpriteAtlas(m_SkillTexture, m_SelectSkill.icon_texture_name);

        ChangeDispState(ele);

        // Turns on the detail window's collider only when the detail label is taller than the
        // window minus 10. For example, a label 440 units high in a 444-unit window gives 440 >
        // 434, so dragging is enabled; a 300-unit label leaves it off.
        m_DetailWindow.GetComponent<Collider>().enabled = m_SkillDetailLabel.relativeSize.y * m_SkillDetailLabel.transform.localScale.y > m_DetailWindow.transform.localScale.y - 10.0f;
    }

    /// <summary>
    /// refreshMin is forced to 0 while SkillWindowManager is updating the refresh skill, so the
    /// text and bar do not show stale remaining time.
    /// </summary>
    private void ChangeDispState(SkillItemElement setSkillItem)
    {
        var isRefreshSkillUsing = GetIsRefreshUsing();
        int refreshMin = SkillWindowManager.m_inst.IsRefreshSkillUpdate ? 0 : GetRefreshSkillRestTime();

        {
            // Refreshes m_NextLvSkills again; its boolean result is not used here.
            CheckSKillLevelUp(setSkillItem.skill_item_no);
        }

        if (!m_IsLearnFlag)
        {
            m_ProgressBarSprite.enabled = false;
        }
        else
        {
            m_ProgressBarSprite.enabled = m_IsLearnFlag;
        }

        m_SkillLvTextLabel.enabled = (!setSkillItem.unique_flg);

        // The boost layout is used while a boost is active or cooling down and the skill is a
        // boost target or is itself the SkillBoost trigger.
        bool isSkillBoost = PlayerController.inst.skillBoostState != SKILLBOOST_STATE.NONE &&
            (PlayerController.inst.CheckSkillBoostTargetSkill(setSkillItem.skill_item_no) ||
             setSkillItem.trigger == (int)SkillItemElement.SkillTrigger.SkillBoost);
        m_SkillBoostRemainingTimeDispRoot.SetActive(isSkillBoost);
        ChangeSkillBoostDispState(isSkillBoost);

        // These defaults are reset before the switch, so each trigger case only turns on what it
        // needs. The level-up button is shown only when a next level exists and the skill is not mastered,
        // or the skill is not yet learned.
        m_ShortCutButton.SetActive(false);
        m_LevelUpButton.SetActive(((m_NextLvSkills != null && 0 < m_NextLvSkills.Count) && !m_IsMaster) || !m_IsLearnFlag);
        m_SkillLevelLabel.enabled = true;
        m_NormalSkillDispRoot.SetActive(true);
        m_SkillBoostDispRoot.SetActive(false);
        // Each case adjusts only what differs from the defaults above. Only Active and Attack show
        // the SP cost and can show the shortcut button here, and SkillBoost swaps the normal view
        // for the boost view and hides the level-up button.
        switch ((SkillItemElement.SkillTrigger)setSkillItem.trigger)
        {
            case SkillItemElement.SkillTrigger.Passive:
                m_SkillSpLabel.enabled = false;
                m_SkillLevelLabel.enabled = false;
                m_SkillLvTextLabel.enabled = false;
                m_ProgressBarSprite.enabled = false;
                break;
            case SkillItemElement.SkillTrigger.FixedAttack:
                m_SkillSpLabel.enabled = false;
                break;
            case SkillItemElement.SkillTrigger.Shot:
                m_SkillSpLabel.enabled = false;
                break;
            case SkillItemElement.SkillTrigger.ShotByAll:
                m_SkillSpLabel.enabled = false;
                break;
            case SkillItemElement.SkillTrigger.SkillBoost:
                m_SkillSpLabel.enabled = false;
                m_NormalSkillDispRoot.SetActive(false);
                m_SkillBoostDispRoot.SetActive(true);
                m_LevelUpButton.SetActive(false);
                break;
            case SkillItemElement.SkillTrigger.Reinforce:
                m_SkillSpLabel.enabled = false;
                m_SkillLevelLabel.enabled = false;
                break;
            case SkillItemElement.SkillTrigger.Active:
            case SkillItemElement.SkillTrigger.Attack:
                m_SkillSpLabel.enabled = true;
                m_ShortCutButton.SetActive(m_IsLearnFlag);
                // The SP cost comes from the skill data found by charge0_normal_skill_id; when
                // none is found the label stays enabled with its previous text.
                var skill = GlobalResources.GLOBAL_RESOURCES.skillData.find(setSkillItem.charge0_normal_skill_id);
                if (skill != null)
                {
                    m_SkillSpLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillPoint), skill.consume_skill_point);
                }
                break;
            case SkillItemElement.SkillTrigger.ActiveMaster:
                m_SkillSpLabel.enabled = false;
                m_SkillLevelLabel.enabled = false;
                break;
            default:
                m_SkillSpLabel.enabled = false;
                m_SkillLevelLabel.enabled = false;
                m_SkillLvTextLabel.enabled = false;
                break;
        }

        // These run after the switch, and LearnButtonChange may override the shortcut button state
        // set inside the switch.
        m_SkillDetailLabel.text = DetailTextSet(isRefreshSkillUsing, refreshMin);
        SetRefreshUsing(isRefreshSkillUsing, refreshMin);

        LearnButtonChange(m_IsLearnFlag, isRefreshSkillUsing);
    }

    private bool CheckSKillLevelUp(int skillNo)
    {
        m_NextLvSkills = SkillWindowManager.m_inst.FindNextLevelSkill(m_SelectSkill.skill_item_no);
        return m_NextLvSkills == null || m_NextLvSkills.Count <= 0;
    }

    /// <summary>
    /// Builds the detail text from SkillDescription. A learned skill gets level-up text with the
    /// refresh state and minutes; an unlearned one gets its learn condition. The general
    /// description is appended in both cases.
    /// </summary>
    public string DetailTextSet(bool isRefreshUsing, int refreshMinute)
    {
        string temp = string.Empty;
        var descriptionObj = new SkillDescription(m_SelectSkill);
        descriptionObj.charged_time_minutes = refreshMinute;

        if (m_IsLearnFlag)
        {
            descriptionObj.charged_enabled = isRefreshUsing;
            temp = temp + descriptionObj.GetLevelUpText();
        }
        else
        {
            temp = temp + descriptionObj.GetLeanConditionText();
        }

        temp = temp + descriptionObj.GetDescriptionText();

        return temp;
    }

    /// <summary>
    /// True only when the manager's refresh skill is the selected skill and its enable value is set
    /// and true.
    /// </summary>
    public bool GetIsRefreshUsing()
    {
        var lProcessLockedSkill = SkillWindowManager.m_inst.RefreshSkill;
        if (m_SelectSkill != null && lProcessLockedSkill != null)
        {
            var info = lProcessLockedSkill.Value;
            if (info.enable != null && info.skillitem_no == m_SelectSkill.skill_item_no)
            {
                return info.enable.Value;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns remaining refresh time in whole minutes for the selected skill, otherwise 0. One
    /// minute is added whenever any time remains, so 90 seconds gives 1 plus 1, which is 2.
    /// </summary>
    public int GetRefreshSkillRestTime()
    {
        var lProcessLockedSkill = SkillWindowManager.m_inst.RefreshSkill;
        if (m_SelectSkill != null && lProcessLockedSkill != null)
        {
            var info = lProcessLockedSkill.Value;
            int min = (int)info.charged_time.TotalMinutes;
            var seconds = (int)info.charged_time.TotalSeconds;
            if (0 < seconds)
            {
                min++;
            }

            if (info.skillitem_no == m_SelectSkill.skill_item_no)
            {
                return min;
            }
        }
        return 0;
    }

    /// <summary>
    /// Fills the progress bar in sixths. In use, the bar is red and grows with remaining minutes;
    /// otherwise it is green and grows as minutes fall. Example in use: a maximum of 3600 gives 60
    /// minutes, and 25 minutes gives 0.4167, which falls into sixth 2, plus 1, for a fill of 0.5.
    /// Example not in use: a maximum of 3600 and 25 minutes gives 1 minus 0.4167, which is 0.5833,
    /// sixth 3, for a fill of 0.5.
    /// </summary>
    public void SetRefreshUsing(bool enable, int minute)
    {
        int i = 0;
        int maxMin = 0;
        float progress = 0;
        if (enable)
        {
            m_ProgressBarSprite.color = new Color(1.0f, 0.25f, 0.25f, 1.0f);
            maxMin = m_RefreshSkillRestTimeMax / 60;
            progress = (float)minute / maxMin;
            i = 1;
        }
        else
        {
            m_ProgressBarSprite.color = new Color(0.2f, 1.0f, 0.36f, 1.0f);
            maxMin = m_RefreshSkillChargeTimeMax / 60;
            progress = 1f - (float)minute / maxMin;
            i = 0;
        }

        // Clears the fill first, so a zero maximum leaves the bar empty and avoids dividing by
        // zero further down.
        m_ProgressBarSprite.fillAmount = 0f;
        if (maxMin <= 0)
        {
            return;
        }

        progress = Mathf.Clamp01(progress);

        float ratio = (Mathf.FloorToInt(progress / (1f / 6f)) + i) / 6f;

        m_ProgressBarSprite.fillAmount = ratio;
    }

    /// <summary>
    /// A skill counts as learned if its number appears in any of the three manager lists: learned
    /// skills, skills from slots, or reinforcement bonus skills. Repeats only raise the count.
    /// </summary>
    public bool IsLearnNormal(int _skillItemNo)
    {
        int count = 0;
        var loadSkills = SkillWindowManager.m_inst.LearnSkills;
        foreach (var skill in loadSkills)
        {
            if (skill.skillitem_no == _skillItemNo)
            {
                count++;
            }
        }

        var slotSkills = SkillWindowManager.m_inst.LearnSkillsFromSlot;
        foreach (var skill in slotSkills)
        {
            if (skill == _skillItemNo)
            {
                count++;
            }
        }

        var bonusSkills = SkillWindowManager.m_inst.LearnSkillsFromReinBonus;
        foreach (var skill in bonusSkills)
        {
            if (skill == _skillItemNo)
            {
                count++;
            }
        }
        return count > 0;
    }

    /// <summary>
    /// Sets the level-up and shortcut button labels from the learned state. Unlearned default
    /// skills show the shortcut button; other unlearned skills show the level-up label. Learned
    /// ActiveMaster skills label the button by refresh use, while other learned skills get the
    /// master label. The shortcut button shows for learned Active, Attack or default skills.
    /// </summary>
    private void LearnButtonChange(bool learnFlag, bool isRefreshSkillUsing)
    {
        if (!learnFlag)
        {
            if (!m_SelectSkill.IsDefaultSKill)
            {
                m_LevelUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLevelUp);
                m_LevelUpButtonLabel.transform.localScale = new Vector3(30f, 30f, 1f);
                m_ShortCutButton.SetActive(false);
            }
            else
            {
                m_ShortCutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_ShortCutButton);
                m_ShortCutButton.SetActive(true);
            }
        }
        else
        {
            var trigger = (SkillItemElement.SkillTrigger)m_SelectSkill.trigger;
            if (trigger != SkillItemElement.SkillTrigger.ActiveMaster)
            {
                m_LevelUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillMasterButton);
            }
            else
            {
                if (isRefreshSkillUsing)
                {
                    m_LevelUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DevelopmentWindow_Log1);
                }
                else
                {
                    m_LevelUpButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DevelopmentWindow_Log2);
                }
            }
            m_LevelUpButtonLabel.transform.localScale = new Vector3(25f, 30f, 1f);

            if (trigger == SkillItemElement.SkillTrigger.Active || trigger == SkillItemElement.SkillTrigger.Attack)
            {
                m_ShortCutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_ShortCutButton);
                m_ShortCutButton.SetActive(true);
            }
            else if (m_SelectSkill.IsDefaultSKill)
            {
                m_ShortCutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_ShortCutButton);
                m_ShortCutButton.SetActive(true);
            }
            else
            {
                m_ShortCutButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs the level-up button for a learned skill. For ActiveMaster it first sends the opposite
    /// of the current refresh use to the server and re-initialises the menu. It then opens a branch
    /// or level-up window when next levels exist.
    /// </summary>
    public IEnumerator EnterTask()
    {
        if (m_SelectSkill.trigger == (int)SkillItemElement.SkillTrigger.ActiveMaster)
        {
            bool isRefreshUsing = GetIsRefreshUsing();
            // The server result callback is empty, so the menu is re-initialised whether or not
            // the call succeeded.
            yield return CommonApi.LerningSkillUseStart(
                (ServerApiResult res) =>
                {
                }, m_SelectSkill.skill_item_no, !isRefreshUsing);

            yield return StartCoroutine(m_SkillMenuWindow.Init());
        }

        if (m_NextLvSkills == null || m_NextLvSkills.Count <= 0)
        {
            yield break;
        }

        // Both windows stay hidden until the dialog callback shows them again.
        m_SkillMenuWindow.gameObject.SetActive(false);
        gameObject.SetActive(false);

        if (m_NextLvSkills.Count > 1)
        {
            SkillBranchWindow.Create(
                (GameConstants.WindowResult res, SkillItemElement ele) =>
                {
                    gameObject.SetActive(true);
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    if (res == GameConstants.WindowResult.Yes)
                    {
                        // On Yes, the selection moves to the chosen branch or to the single next
                        // level before the menu is re-initialised.
                        m_SelectSkill = ele;
                        StartCoroutine(m_SkillMenuWindow.Init());
                    }
                }, m_SelectSkill, m_NextLvSkills.ToArray());
        }
        else
        {
            SkillLevelUpWindow.Create(
                (GameConstants.WindowResult res) =>
                {
                    gameObject.SetActive(true);
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    if (res == GameConstants.WindowResult.Yes)
                    {
                        m_SelectSkill = m_NextLvSkills[0];
                        StartCoroutine(m_SkillMenuWindow.Init());
                    }
                }, m_NextLvSkills[0]);
        }
    }

    /// <summary>
    /// Does nothing during cool-down. With no boost active it starts a boost with the chosen
    /// setting entry; while boosting it cancels the boost. Both callbacks show the windows again
    /// and re-initialise the menu only on success.
    /// </summary>
    IEnumerator ClickBoostButton()
    {
        if (PlayerController.inst.skillBoostState == SKILLBOOST_STATE.COOL)
        {
            yield break;
        }

        m_SkillMenuWindow.gameObject.SetActive(false);
        gameObject.SetActive(false);

        if (PlayerController.inst.skillBoostState == SKILLBOOST_STATE.NONE)
        {
            yield return CommonUtilBase.StartCoroutine(SkillBoost.SkillBoostExec.UseSkillBoostExec(
                (bool isBoost) =>
                {
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    gameObject.SetActive(true);

                    if (isBoost)
                    {
                        StartCoroutine(m_SkillMenuWindow.Init());
                    }
                    return;
                },
                skillBoostSettingID, false
            ));
        }
        else
        {
            yield return CommonUtilBase.StartCoroutine(SkillBoost.SkillBoostExec.CancelSkillBoostExec(
                (bool isCancel) =>
                {
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    gameObject.SetActive(true);

                    if (isCancel)
                    {
                        StartCoroutine(m_SkillMenuWindow.Init());
                    }
                    return;
                }
            ));
        }
    }

    /// <summary>
    /// Learn flow for an unlearned skill: check requirements, confirm, call the server, then for
    /// active skills offer to register a shortcut. Every exit path shows the menu and this window
    /// again, either directly or from a dialog callback.
    /// </summary>
    IEnumerator LearnTask()
    {
        if (m_SelectSkill == null)
        {
            yield break;
        }

        m_SkillMenuWindow.gameObject.SetActive(false);
        gameObject.SetActive(false);

        string message = string.Empty;
        // Checks run in this order and only the first failure is reported: job points, then player
        // level, then the precondition skill. If the precondition skill is not found, the message
        // stays empty and learning continues.
        if (m_SelectSkill.costPoint > PlayerController.inst.playerStatus.jobExperience)
        {
            message = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SetShortCut_NeedJobPoint_UnderOne);
        }
        else if (m_SelectSkill.limitLv > PlayerController.inst.playerStatus.level)
        {
            message = StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SetShortCut_PlayerLevel_UnderOne);
        }
        else if (SkillWindowManager.m_inst.IsPreconditionSkill(m_SelectSkill.precondition_skill_item_no))
        {
            var preconditionSkill = SkillWindowManager.m_inst.GetPreconditionSkill(m_SelectSkill.precondition_skill_item_no);
            if (preconditionSkill != null)
            {
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLeanCondition),
                    string.Concat(preconditionSkill.japanese_name, StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLeanConditionText), preconditionSkill.skill_level, "]"));
            }
        }

        if (!string.IsNullOrEmpty(message))
        {
            OkWindowExec.Create(
                (closed) =>
                {
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                },
                StringTable.GetStringTable(StringTable.TableData.Error_Title_Message),
                message);
            yield break;
        }

        // The flag is set by the dialog callback and read after the dialog object is gone. The
        // WaitUntil relies on a destroyed Unity object comparing as false.
        bool leanConfirmationResult = false;
        {
            var leanConfirmationWindow = YesNoExec.Create(
                (bool isYes) =>
                {
                    leanConfirmationResult = isYes;
                }, StringTable.GetStringTable(StringTable.TableData.Error_Title_Message),
                StringTable.GetStringTable(StringTable.TableData.Skill_Detail_Confirmation_Lean) +
                string.Format(StringTable.GetStringTable(StringTable.TableData.Skill_Detail_Confirmation_Lean_Question), m_SelectSkill.japanese_name, m_SelectSkill.skill_level)
                );

            // 選択待ち
            yield return new WaitUntil(
                () => !leanConfirmationWindow);
        }
        if (leanConfirmationResult == false)
        {
            m_SkillMenuWindow.gameObject.SetActive(true);
            gameObject.SetActive(true);
            yield break;
        }

        bool skillUpdateResult = false;
        {
            // The connecting dialog stays up only for the duration of the server call. Success
            // means the result is NO_ERROR.
            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.LerningSkillLernStart(
                (ServerApiResult res) =>
                {
                    skillUpdateResult = (res == ServerApiResult.NO_ERROR);
                }, m_SelectSkill.skill_item_no);
            CommonUtilBase.DeleteConnectDialog();
        }

        if (!skillUpdateResult)
        {
            OkWindowExec.Create(
                (closed) =>
                {
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                },
                StringTable.GetStringTable(StringTable.TableData.Error_Title_Message),
                StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLeanFailed));
            yield break;
        }

        UISoundManager.PlaySound(UISoundManager.SoundType.SkillLearn);
        // The menu is re-initialised before the follow-up dialogs, so a later shortcut prompt sees
        // the new learned state.
        yield return m_SkillMenuWindow.Init();

        if (!m_SelectSkill.IsActiveSkill)
        {
            OkWindowExec.Create(
                (closed) =>
                {
                    m_SkillMenuWindow.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                },
                StringTable.GetStringTable(StringTable.TableData.Error_Title_Message),
                StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SkillLeanComplete));
            yield break;
        }

        // Active
        bool isSetShortcut = false;
        {
            var setShortcutConfirmationResult = YesNoExec.Create(
                (isYes) =>
                {
                    isSetShortcut = isYes;
                }, StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SaveShortCut_Title),
                StringTable.GetStringTable(StringTable.TableData.Skill_Detail_SaveShortCut));

            // 選択待ち
            yield return new WaitUntil(
                () => !setShortcutConfirmationResult);
        }

        if (!isSetShortcut)
        {
            m_SkillMenuWindow.gameObject.SetActive(true);
            gameObject.SetActive(true);
            yield break;
        }

        // Builds the shortcut data from the skill data found by charge0_normal_skill_id, the same
        // way the shortcut button does in OnClickTask.
        var data2 = GlobalResources.GLOBAL_RESOURCES.skillData.find(m_SelectSkill.charge0_normal_skill_id);
        var skill = new SkillInfo(m_SelectSkill.japanese_name, m_SelectSkill.limitLv, data2.consume_skill_point, m_SelectSkill.icon_texture_name);
        skill.skillNo = data2.skill_no;
        skill.skillName = m_SelectSkill.japanese_name;
        skill.skillLevel = m_SelectSkill.skill_level;
        skill.skillItemNo = m_SelectSkill.skill_item_no;

        bool isShortCutChange = false;
        var shortCutWindow = ShortCutRegistExec.Create(
            (bool res) =>
            {
                isShortCutChange = res;
            }, skill, ShortcutKind.Skill, ShortcutMode.Normal);

        yield return new WaitUntil(() => !shortCutWindow);

        if (isShortCutChange)
        {
            m_SkillMenuWindow.InfoUpdate();
        }
        m_SkillMenuWindow.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Click handler for child buttons. The work is a coroutine because each action waits on
    /// dialogs or server calls.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are matched by GameObject name, so renaming a button in the scene stops its
        // handler from running.
        string componentName = component.name;
        if (componentName == "@ShortCutButton")
        {
            m_SkillMenuWindow.gameObject.SetActive(false);
            gameObject.SetActive(false);

            // Default skills register as Attack shortcuts using the element itself. Other skills
            // register as Skill shortcuts through a SkillInfo built from their skill data.
            if (m_SelectSkill.IsDefaultSKill)
            {
                ShortCutRegistExec.Create(
                    (bool res) =>
                    {
                        gameObject.SetActive(true);
                        m_SkillMenuWindow.gameObject.SetActive(true);
                        if (res)
                        {
                            m_SkillMenuWindow.InfoUpdate();
                        }
                    }, m_SelectSkill, ShortcutKind.Attack, ShortcutMode.Normal);
            }
            else
            {
                var data = GlobalResources.GLOBAL_RESOURCES.skillData.find(m_SelectSkill.charge0_normal_skill_id);
                var skill = new SkillInfo(m_SelectSkill.japanese_name, m_SelectSkill.limitLv, data.consume_skill_point, m_SelectSkill.icon_texture_name);
                skill.skillName = m_SelectSkill.japanese_name;
                skill.skillLevel = m_SelectSkill.skill_level;
                skill.skillNo = data.skill_no;
                skill.skillItemNo = m_SelectSkill.skill_item_no;

                ShortCutRegistExec.Create(
                    (bool res) =>
                    {
                        gameObject.SetActive(true);
                        m_SkillMenuWindow.gameObject.SetActive(true);
                        if (res)
                        {
                            m_SkillMenuWindow.InfoUpdate();
                        }
                    }, skill, ShortcutKind.Skill, ShortcutMode.Normal);
            }
        }
        else if (componentName == "@LevelUpButton")
        {
            // The same button learns an unlearned skill and levels up a learned one.
            if (m_IsLearnFlag)
            {
                yield return EnterTask();
            }
            else
            {
                yield return CommonUtilBase.StartCoroutine(LearnTask());
            }
        }
        else if (componentName == "@SkillBoostButton")
        {
            yield return ClickBoostButton();
        }
    }

    /// <summary>
    /// Reads the saved setting and fits it to the table. With 5 entries, a saved value of 3 puts
    /// the slider at 1/4 times 2, which is 0.5. A saved value of 7 becomes 5, and 0 or below
    /// becomes 1; in both of those cases the slider value is left as it was. The boost events
    /// subscribed here are removed again in TermRegistEvent.
    /// </summary>
    void InitSkillBoostInfo()
    {
        skillBoostTableNum = GlobalResources.GLOBAL_RESOURCES.skillBoostTableData.GetSkillBoostTableNum();
        PlayerController.inst.ChangeSkillBoostNoneState += ChangeSkillBoostNoneState;
        skillBoostSettingSlider.onValueChange = UpdateSkillBoostSettingInfo;
        skillBoostSettingID = CommonApi.LoadSkillBoostSetting();
        if (skillBoostSettingID >= 1 && skillBoostSettingID <= skillBoostTableNum)
        {
            skillBoostSettingSlider.sliderValue = (1f / (skillBoostTableNum - 1) * (skillBoostSettingID - 1));
        }
        else if (skillBoostSettingID >= 1)
        {
            skillBoostSettingID = skillBoostTableNum;
        }
        else
        {
            skillBoostSettingID = 1;
        }
        skillBoostSettingSlider.numberOfSteps = skillBoostTableNum;
        PlayerController.inst.ChangeSkillBoostBoostState += ChangeSkillBoostState;
        PlayerController.inst.ChangeSkillBoostCoolTimeState += ChangeSkillBoostCoolState;
    }

    /// <summary>
    /// スキルブーストセーブ
    /// </summary>
    public void SaveSkillBoostInfo()
    {
        CommonApi.SetSkillBoostSetting(skillBoostSettingID);
    }

    /// <summary>
    /// イベント登録解除
    /// </summary>
    public void TermRegistEvent()
    {
        PlayerController.inst.ChangeSkillBoostBoostState -= ChangeSkillBoostState;
        PlayerController.inst.ChangeSkillBoostCoolTimeState -= ChangeSkillBoostCoolState;
        PlayerController.inst.ChangeSkillBoostNoneState -= ChangeSkillBoostNoneState;
    }




    /// <summary>
    /// スキルブーストのスライダーの調整
    /// </summary>
    /// <param name="val"></param>
    void UpdateSkillBoostSettingInfo(float val)
    {
        skillBoostSettingID = GetSkillBoostSettingSliderValueToStep(val);

        var data = GlobalResources.GLOBAL_RESOURCES.skillBoostTableData.FindIdx(skillBoostSettingID);
        if (data == null)
        {
            skillBoostSettingID = 1;
            skillBoostSettingSlider.sliderValue = 0f;
            data = GlobalResources.GLOBAL_RESOURCES.skillBoostTableData.FindIdx(1);
        }
        m_SkillBoostEffectTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SkillBoost_Min), data.effectTime);
        m_SkillBoostCoolTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SkillBoost_Min), data.coolTime);
        m_SkillBoostNeedJexpLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SkillBoost_Jexp), data.needJobExp);
    }


    /// <summary>
    /// ステップ補正でのスライダーの数値調整
    /// </summary>
    /// <param name="sliderValue"></param>
    /// <returns></returns>
    int GetSkillBoostSettingSliderValueToStep(float sliderValue)
    {
        int step;
        int sttepCnt = skillBoostTableNum - 1;
        float stepValue = 1f / sttepCnt;
        step = (1 + Mathf.RoundToInt(sliderValue / stepValue));
        if (step > skillBoostTableNum)
        {
            step = skillBoostTableNum;
        }
        else if (step <= 0)
        {
            step = 1;
        }
        return step;
    }

    /// <summary>
    /// フォーカスオブジェクトを登録する
    /// </summary>
    private void SetFocus()
    {
        // Registers the three buttons for key or pad focus, and sends cancel back to the skill
        // menu's focus.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.USE_SELECTOBJ, this.gameObject);

        //キャンセルボタンの動作定義
        m_FocusCom.onCancelKeyAction = () =>
        {
            if (m_SkillMenuWindow != null) m_SkillMenuWindow.ReqFocus();
        };

        // Each link names one button and its neighbours for focus movement; a null means no
        // neighbour in that slot.
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
                                        m_ShortCutButton
                                        , m_SkillBoostButton
                                        , null
                                        , null
                                        , m_LevelUpButton
                                    ));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
                                        m_SkillBoostButton
                                        , null
                                        , m_LevelUpButton
                                        , null
                                        , null
                                    ));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
                                        m_LevelUpButton
                                        , m_SkillBoostButton
                                        , null
                                        , m_ShortCutButton
                                        , null
                                    ));
        // An item is skipped only when infwnd_count is positive and the item's index is at or
        // beyond it. GetFocusObjList records the count before adding any item, so the value it
        // stores is 0 and this returns false.
        m_FocusCom.defaultMoveIgnoreCond = (_selobj) =>
        {
            return 0 < infwnd_count && infwnd_count <= focusList.IndexOf(_selobj);
        };
    }
    private int infwnd_count = -1;
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObj = new List<GameObject>();

        infwnd_count = focusObj.Count;
        focusObj.Add(m_SkillBoostButton);

        focusObj.Add(m_LevelUpButton);
        focusObj.Add(m_ShortCutButton);
        focusList = focusObj;
        return focusObj;
    }

    /// <summary>
    /// Takes focus for this window and rebuilds the focus parts from a fresh button list.
    /// </summary>
    public void ReqFocus()
    {
        UIFocusManager.RequestFocus(m_FocusCom);
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    /// <summary>
    /// The normal layout is used whenever no skill is selected, even if a boost is active.
    /// </summary>
    void ChangeSkillBoostDispState(bool isSkillBoost)
    {
        if (m_SelectSkill == null)
        {
            NormalDetaileState();
            return;
        }

        if (isSkillBoost)
        {
            SkillBoostDetailState();
        }
        else
        {
            NormalDetaileState();
        }
    }

    /// <summary>
    /// Restores the default window size, position and scroll bar height. It keeps the clip panel at
    /// the window's position and hides the remaining-time display.
    /// </summary>
    void NormalDetaileState()
    {
        m_DetailWindow.transform.localScale = DEFAULT_PANEL_SCALE;
        Vector3 scrollScale = m_ScrollBarBackObj.transform.localScale;
        m_DetailWindow.transform.localPosition = DEFAULT_PANEL_POS;
        m_ScrollBarBackObj.transform.localScale = new Vector3(scrollScale.x, DEFAULT_PANEL_SCALE.y, scrollScale.z);
        m_ScrollBarForGrObj.transform.localScale = new Vector3(scrollScale.x, DEFAULT_PANEL_SCALE.y, scrollScale.z);

        m_Panel.clipRange = new Vector4(0, 0, DEFAULT_PANEL_SCALE.x, DEFAULT_PANEL_SCALE.y);
        m_Panel.transform.localPosition = m_DetailWindow.transform.localPosition;
        m_SkillDetailLabel.transform.localPosition = DEFAULT_DETAIL_POS;

        m_SkillBoostRemainingTimeDispRoot.SetActive(false);
    }

    /// <summary>
    /// Shrinks the detail area by 100 units to 344 and moves it up 50, from y -52 to -2. The label
    /// moves down 50, to y 150, so there is room for the remaining-time display above the text.
    /// </summary>
    void SkillBoostDetailState()
    {
        var height = DEFAULT_PANEL_SCALE.y - 100.0f;
        m_DetailWindow.transform.localScale = new Vector3(DEFAULT_PANEL_SCALE.x, height, DEFAULT_PANEL_SCALE.z);
        m_DetailWindow.transform.localPosition = new Vector3(DEFAULT_PANEL_POS.x, DEFAULT_PANEL_POS.y + 50, DEFAULT_PANEL_POS.z);
        var scrollScale = m_ScrollBarBackObj.transform.localScale;
        m_ScrollBarBackObj.transform.localScale = new Vector3(scrollScale.x, height, scrollScale.z);
        m_ScrollBarForGrObj.transform.localScale = new Vector3(scrollScale.x, height, scrollScale.z);

        m_Panel.clipRange = new Vector4(0, 0, DEFAULT_PANEL_SCALE.x, height);
        m_Panel.transform.localPosition = m_DetailWindow.transform.localPosition; //ドラックパネルの更新（位置情報を更新しなければ表示出来なくなる）
        m_SkillDetailLabel.transform.localPosition = new Vector3(DEFAULT_DETAIL_POS.x, DEFAULT_DETAIL_POS.y - 50, DEFAULT_DETAIL_POS.z);   //詳細の表示位置

        m_SkillBoostRemainingTimeDispRoot.SetActive(true);
    }

    /// <summary>
    /// Updates the button and the remaining time. The boost limit is shown while boosting;
    /// otherwise the cool-down limit is shown, labelled as cool time.
    /// </summary>
    void SkillBoostDispChangeTask()
    {
        SetSkillBoostButtonEnable(PlayerController.inst.skillBoostState);
        if (PlayerController.inst.skillBoostState == SKILLBOOST_STATE.NONE)
        {
            return;
        }
        m_BuffRemainingTime = (PlayerController.inst.isSkillBoost ? PlayerController.inst.GetBoostLimitTime() : PlayerController.inst.GetCoolLimitTime());
        SetBoostTime(!PlayerController.inst.isSkillBoost, m_BuffRemainingTime);
    }

    /// <summary>
    /// During cool-down the button stops taking clicks and is greyed out; while boosting its text
    /// changes to cancel.
    /// </summary>
    void SetSkillBoostButtonEnable(SKILLBOOST_STATE state)
    {
        bool isCool = (state == SKILLBOOST_STATE.COOL);
        m_SkillBoostButtonCollider.enabled = (!isCool);
        Color color = isCool ? Color.grey : Color.white;
        m_SkillBoostButtonSprite.color = color;
        m_SkillBoostButtonLabel.color = color;
        //ボタンテキストの変更
        m_SkillBoostButtonLabel.text = state == SKILLBOOST_STATE.BOOST ? StringTable.GetStringTable(StringTable.TableData.SkillBoost_CANCEL_BTN) : StringTable.GetStringTable(StringTable.TableData.SkillBoost_BTN);
    }

    /// <summary>
    /// Only the Minutes and Seconds parts of the span are shown, so 125.7 seconds displays as 2 and
    /// 5. The time is coloured red with an inline colour tag.
    /// </summary>
    void SetBoostTime(bool isCool, float time)
    {
        var ts = TimeSpan.FromSeconds(time);
        var remainingStr = string.Format(StringTable.GetStringTable(StringTable.TableData.Time_Disp), ts.Minutes, ts.Seconds);
        m_SkillBoostRemainingTimeTextLabel.text = (isCool ? StringTable.GetStringTable(StringTable.TableData.SkillBoost_CoolTimeGeneration_For) : StringTable.GetStringTable(StringTable.TableData.SkillBoost_ThetimeExecuted_For)) + "<color=red>" + remainingStr + "</color>";
    }

    //スキルブーストの状態変更
    void ChangeSkillBoostState()
    {
        ChangeSkillBoostDispState(true);
        SetSkillBoostButtonEnable(SKILLBOOST_STATE.BOOST);
    }
    void ChangeSkillBoostCoolState()
    {
        ChangeSkillBoostDispState(true);
        SetSkillBoostButtonEnable(SKILLBOOST_STATE.COOL);
    }
    void ChangeSkillBoostNoneState()
    {
        ChangeSkillBoostDispState(false);
        SetSkillBoostButtonEnable(SKILLBOOST_STATE.NONE);
    }
}
