/*
 * Shows a scrollable list of skill bars for the job handed to Init, with a description panel for
 * the selected bar and an OK button that sends the choice to the server. Awake builds the focus
 * component with only the fixed controls; Init then builds the bars from the global skill tree and
 * registers them for focus. Clicks and the back key share a one-per-frame guard that Update
 * clears. OK runs a coroutine on the menu manager while this panel is hidden, and the panel is
 * shown again once the coroutine ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdJobChangeSkillListMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_OKButtonLabel;
    [SerializeField]
    private UILabel m_BackButtonLabel;
    [SerializeField]
    private ItemDescPanel m_SkillDescPanel;
    [SerializeField]
    private UILabel m_SkillNameLabel;
    [SerializeField]
    private UISprite m_SkillIconSprite;
    [SerializeField]
    private UISprite m_SkillFrameSprite;
    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;
    [SerializeField]
    private UISprite m_OKButtonSprite;
    [SerializeField]
    private GameObject m_OKButton;

    /// <summary>
    /// Set by the first click or back key in a frame and cleared in Update, so later input in the
    /// same frame is ignored.
    /// </summary>
    private bool m_isClick;
    /// <summary>
    /// Blocks the back key before Init has run and while the OK request is in progress.
    /// </summary>
    private bool m_isBackKey;
    private JobElement m_JobInfo;
    private List<ThirdJobChangeSkillBar> m_SkillBarList;
    /// <summary>
    /// Stays null when no bar was created, because only CreateBar assigns it.
    /// </summary>
    private ThirdJobChangeSkillBar m_NowSelectBar;
    private UIFocusableComponent m_FocusCom;

    protected override void Awake()
    {
        base.Awake();

        m_isBackKey = false;

        m_SkillBarList = new System.Collections.Generic.List<ThirdJobChangeSkillBar>();
        this.SetText();
        this.SetFocus();
    }

    public void Init(ThirdJobChangeMenuBar bar)
    {
        m_JobInfo = bar.JobInfo;

        m_OKButton.SetActive(false);

        this.CreateBar();
        // SetFocus in Awake ran while the bar list was still empty, so the focus parts are set
        // again here once the bars exist.
        m_FocusCom.SetParts(this.GetFocusObjList(), true);

        m_isBackKey = true;
    }

    private void SetText()
    {
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.THIRD_JOB_CHANGE_TITLE);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.JOB_INFO_OK);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LR_UD, this.gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        // The focus order is the skill bars, then the back button's parent, then the description
        // panel's own controls, then OK.
        foreach (ThirdJobChangeSkillBar bar in m_SkillBarList)
        {
            focusObjs.Add(bar.gameObject);
        }
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);
        focusObjs.AddRange(m_SkillDescPanel.GetFocusObjList());
        focusObjs.Add(m_OKButton);
        return focusObjs;
    }

    void Update()
    {
        m_isClick = false;
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_isClick)
            return;

        m_isClick = true;

        string compName = component.name;

        if (compName == "Back")
        {
            ClickBackButton();
        }
        else if (compName == "OKButton")
        {
            // The coroutine runs on the manager because deactivating this GameObject on the next
            // line stops any coroutine running on this component.
            ThirdJobChangeMenuManager.Inst.StartCoroutine(ClickOKButton());
            this.gameObject.SetActive(false);
        }
        else if (compName == "Bar")
        {
            ClickBar(component);
        }
    }

    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            if (!m_isClick)
            {
                ClickBackButton();
                // The flag is set after the call, so the next OnChildClick in the same frame is
                // still ignored.
                m_isClick = true;
            }
        }
    }

    private void ClickBackButton()
    {
        ThirdJobChangeMenuManager.Inst.ChangeMainMenu();
    }

    /// <summary>
    /// OK押した
    /// </summary>
    private IEnumerator ClickOKButton()
    {
        // The back key stays disabled until every exit path below turns it on again.
        m_isBackKey = false;

        CommonUtilBase.CreateConnectDialog();
        // Starts as ERROR, so the failure window is shown unless the callback reports SUCCESS.
        ServerApiResult res = ServerApiResult.ERROR;
        // The request sends the highest-level learned skill in the selected node, not the selected
        // item itself; if nothing has been learned, the panel is restored and nothing is sent.
        var skillItem = this.GetSkillLearningMaxLevel(m_NowSelectBar.SkillNode.skillItem.skill_item_no);
        if (skillItem == null)
        {
            CommonUtilBase.DeleteConnectDialog();
            this.gameObject.SetActive(true);
            m_isBackKey = true;
            yield break;
        }
        int skillItemNo = skillItem.skill_item_no;

        yield return CommonApi.ModifyJobStrageInfo(new Action<ServerApiResult>((result) =>
        {
            res = result;
        }), m_JobInfo.id, skillItemNo);
        CommonUtilBase.DeleteConnectDialog();

        if (res == ServerApiResult.SUCCESS)
        {
            this.RemoveShortCutPreMasterSkill(skillItemNo);

            var com = OKWindowWithFrame.Create(false);
            com.SetModal();
            com.SetMsg(
                StringTable.GetStringTable(StringTable.TableData.THIRD_JOB_CHANGE_TITLE),
                string.Format(
                    StringTable.GetStringTable(StringTable.TableData.THIRD_JOB_CHANGE_WINDOW_BODY_1),
                    m_NowSelectBar.SkillNode.skillItem.japanese_name
                ),
                StringTable.GetStringTable(StringTable.TableData.CHANGE_3RD_JOB_WINDOW_BODY_2)
            );

            // A destroyed Unity object compares as false, so this loop waits until the player
            // closes the window.
            while (com)
            {
                yield return null;
            }

            CommonUtilBase.CreateConnectDialog();
            // Reloads the job storage info after a success, before the panel is shown again.
            yield return ThirdJobChangeMenuManager.Inst.StartCoroutine(ThirdJobChangeMenuManager.Inst.GetJobStrageInfo());
            CommonUtilBase.DeleteConnectDialog();
        }
        else
        {
            var com = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.PATH_COMMON_OK_WINDOW);
            var ok = com.AddComponent<OKWindow>();
            ok.SetModal();
            ok.SetButtonText(StringTable.GetStringTable(StringTable.TableData.CLOSE));
            ok.SetText(StringTable.GetStringTable(StringTable.TableData.CHANGE_3RD_JOB_WINDOW_TITLE), StringTable.GetStringTable(StringTable.TableData.CHANGE_3RD_JOB_WINDOW_BODY_1));

            while (ok)
            {
                yield return null;
            }
        }

        this.gameObject.SetActive(true);
        m_isBackKey = true;
    }

    private void ClickBar(GameObject obj)
    {
        // Clicking the bar that is already selected does nothing.
        if (obj == m_NowSelectBar.gameObject)
            return;

        ThirdJobChangeSkillBar bar = obj.GetComponent<ThirdJobChangeSkillBar>();
        bar.Select();
        m_NowSelectBar.NonSelect();
        m_NowSelectBar = bar;
        SetSkillDesc(bar.SkillNode);
    }

    private void SetSkillDesc(SkillTreeNodeElement ele)
    {
        // A null node clears the name, description and icon, sets the plain frame and hides OK.
        // The right-hand title is left as it was.
        if (ele == null) {
            m_SkillDescPanel.DescText = string.Empty;
            m_SkillNameLabel.text = string.Empty;
            m_SkillIconSprite.atlas = AtlasResources.inst.novice_atlas1;
            m_SkillIconSprite.spriteName = string.Empty;
            m_SkillFrameSprite.atlas = AtlasResources.inst.novice_atlas1;
            m_SkillFrameSprite.spriteName = GameConstants.UI_COMMON_NORMAL_FRAME_SPRITE_NAME;
            m_OKButton.SetActive(false);
            return;
        }

        m_RightTitleLabel.text = ele.skillItem.japanese_name;
        SkillDescription skillDesc = new SkillDescription(ele.skillItem);
        m_SkillDescPanel.DescText = skillDesc.GetDescriptionText();
        m_SkillNameLabel.text = ele.skillItem.japanese_name;
        AtlasResources.inst.SetSkillSpriteAtlas(m_SkillIconSprite, ele.skillItem.icon_texture_name);
        // The frame uses the same atlas that SetSkillSpriteAtlas chose for the icon.
        m_SkillFrameSprite.atlas = m_SkillIconSprite.atlas;
        m_SkillFrameSprite.spriteName = GameConstants.UI_COMMON_EFFECT_FRAME_SPRITE_NAME;
        m_OKButton.SetActive(true);
    }

    private List<SkillTreeNodeElement> GetDispSkillList()
    {
        List<SkillTreeNodeElement> list = new List<SkillTreeNodeElement>();

        // Keeps the node list's order and keeps only nodes whose jobNo equals the id of the job
        // given to Init.
        foreach (var o in GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList)
        {
            if (o.jobNo != m_JobInfo.id)
                continue;

            list.Add(o);
        }

        return list;
    }

    private SkillItemElement GetSkillLearningMaxLevel(int skillNodeID)
    {
        bool isFindGroup = false;
        // The item is first looked up by the number passed in. It is then replaced by any learned
        // skill that CompareSkill_Node matches and whose level is at least the current one.
        // Because the comparison uses the current item, the result climbs to the highest level.
        // Example: the selected item is level 1 and learned levels 3 and 2 come in that order. 1 ≤
        // 3 picks level 3, then 3 ≤ 2 fails, so level 3 is returned.
        SkillItemElement item = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillNodeID);

        foreach (var o in ThirdJobChangeMenuManager.Inst.LearningSkillList)
        {
            var groupItem = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(o);

            if (GlobalResources.GLOBAL_RESOURCES.skillItemData.CompareSkill_Node(groupItem.skill_item_no, item.skill_item_no) == true)
            {
                if (item.skill_level <= groupItem.skill_level)
                {
                    item = groupItem;
                    isFindGroup = true;
                }
            }
        }

        // Returns null unless at least one learned skill matched.
        if (isFindGroup == false)
        {
            item = null;
        }

        return item;
    }

    private void RemoveShortCutPreMasterSkill(int newSkillNo)
    {
    }

    #region 表示
    private void CreateBar()
    {
        // Clears any earlier bars, so calling Init again does not add bars twice.
        this.BarDestroy();

        List<SkillTreeNodeElement> skillNodeList = this.GetDispSkillList();

        foreach (var o in skillNodeList)
        {
            if (o.skillItem == null)
                continue;
            // A skill whose condition_display is 1 gets a bar only if a learned skill in its node
            // exists.
            if (o.skillItem.condition_display == 1)
            {
                if (this.GetSkillLearningMaxLevel(o.skillItem.skill_item_no) == null)
                    continue;
            }

            var obj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.PATH_SKILL_BAR, true);
            ThirdJobChangeSkillBar bar = obj.GetComponent<ThirdJobChangeSkillBar>();
            bar.SkillNode = o;
            m_ScrollBarPanel.AddBar(bar.gameObject, this);
            m_SkillBarList.Add(bar);
            // Turning the bar off and on again runs its disable and enable cycle after SkillNode
            // has been set.
            bar.gameObject.SetActive(false);
            bar.gameObject.SetActive(true);
        }

        m_ScrollBarPanel.ScrollReset(false);

        // Resets the panel first, so an empty list shows a blank description with OK hidden.
        SetSkillDesc(null);

        // When bars exist, the first one is selected and described.
        if (m_SkillBarList.Count != 0) {
            m_SkillBarList[0].Select();
            SetSkillDesc(m_SkillBarList[0].SkillNode);
            m_NowSelectBar = m_SkillBarList[0];
        }
    }

    private void BarDestroy()
    {
        m_SkillBarList.Clear();
        m_ScrollBarPanel.AllBarDestroy();
    }
    #endregion
 }
