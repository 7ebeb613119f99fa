/*
 * Lists the skill tree nodes of one job, shows the description of the selected node, and lets the
 * player send a learn request for a master skill. Awake builds the text and an initial focus set,
 * then Init must be called with a menu bar to pick the job, build the bars and refresh focus.
 * Clicks arrive through OnChildClick and are dispatched by GameObject name. m_isClick blocks
 * repeated clicks until the next Update clears it. The OK path runs as a coroutine on the manager:
 * it calls the server, clears old shortcut slots, re-fetches job storage and then reactivates this
 * window.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///  二次職チェンジ変化習得スキル一覧ウィンドウクラス
/// </summary>
public class SecondJobChangeSkillListMenu : UiPanelControl
{
    //左上タイトル
    [SerializeField]
    private UILabel m_LeftTitleLabel;

    //右上タイトル
    [SerializeField]
    private UILabel m_RightTitleLabel;

    //OKボタンのラベル
    [SerializeField]
    private UILabel m_OKButtonLabel;

    //戻るボタンのラベル
    [SerializeField]
    private UILabel m_BackButtonLabel;

    //説明文パネル
    [SerializeField]
    private ItemDescPanel m_SkillDescPanel;

    //説明文上のタイトル文字
    [SerializeField]
    private UILabel m_SkillNameLabel;

    //説明文上のアイコン画像
    [SerializeField]
    private UISprite m_SkillIconSprite;

    //説明文上の枠画像
    [SerializeField]
    private UISprite m_SkillFrameSprite;

    //スクロール可能なバー置き場
    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;

    //OKボタン画像
    [SerializeField]
    private UISprite m_OKButtonSprite;

    //OKボタンオブジェクト
    [SerializeField]
    private GameObject m_OKButton;

    //クリックしたら多重クリック防止
    private bool m_isClick;

    //戻るキー
    private bool m_isBackKey;

    //上級職かフラグ。trueで上級職
    private bool m_isMaster;

    //JobStrageのプロパティ。顔画像用
    private JobElement m_JobInfo;

    //習得している、もしくは習得可能の条件を満たしているスキルのリスト
    private List<SecondJobChangeSkillBar> m_SkillBarList;

    //現在選択中のバー
    private SecondJobChangeSkillBar m_NowSelectBar;

    //フォーカスコンポーネント
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// オブジェクト有効化の初回に呼ばれる
    /// </summary>
    protected override void Awake()
    {
        // Awake runs before Init, so m_SkillBarList is still empty when SetFocus runs below; the
        // initial focus set holds only the back button, the description panel objects and the OK
        // button until Init calls SetParts.
        base.Awake();
        m_isBackKey = false;

        SetText();

        // The list must exist before SetFocus, because GetFocsuObjList iterates it.
        m_SkillBarList = new List<SecondJobChangeSkillBar>();

        SetFocus();
    }

    /// <summary>
    /// 各初期化
    /// </summary>
    /// <param name="selectBar">バー</param>
    public void Init(SecondJobChangeMenuBar selectBar)
    {
        m_JobInfo = selectBar.JobInfo;

        // Rank 1 jobs never get the OK button, and higher ranks get it only in the Master state.
        // CreateBar then calls SetSkillDesc, which sets the OK button again for the selected skill
        // using m_isMaster.
        if (m_JobInfo.jobRank == 1)
        {
            //OKボタンの非表示
            m_OKButton.SetActive(false);
            m_isMaster = false;
        }
        else
        {
            if (selectBar.JobState == SecondJobChangeMenuBar.SecondJobState.Master)
            {
                m_isMaster = true;
                m_OKButton.SetActive(true);
            }
            else
            {
                m_isMaster = false;
                m_OKButton.SetActive(false);
            }
        }

        //習得できるスキル一覧表示
        CreateBar();

        //フォーカスの再セット
        m_FocusCom.SetParts(GetFocsuObjList(), true);

        //戻るキー
        m_isBackKey = true;
    }

    /// <summary>
    /// テキストをセットする
    /// </summary>
    private void SetText()
    {
        m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Spr_Second_Job_SkillSelect_Desc );
        m_OKButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Spr_Second_Job_Learn );
        m_BackButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Spr_Back );
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Clearing the flag once per frame allows at most one click or back key to be handled per
        // frame.
        m_isClick = false;
    }

    /// <summary>
    /// 子供がクリックされたときの処理
    /// </summary>
    /// <param name="component">子供のGameObject</param>
    public override void OnChildClick(GameObject component)
    {
        string name = null;

        if (m_isClick)
        {
            return;
        }
        m_isClick = true;

        name = component.name;

        if (name == GameConstants.BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_OK_BUTTON)
        {
            // The coroutine runs on the manager because the next line deactivates this GameObject,
            // and Unity stops coroutines owned by an inactive object. ClickOKButton reactivates
            // the window when it ends.
            SecondJobChangeMenuManager.Inst.StartCoroutine(ClickOKButton());
            gameObject.SetActive(false);
        }
        else if (name == GameConstants.BUTTON_NAME_SECOND_JOB_CHANGE_SKILL_BACK_BUTTON)
        {
            ClickBackButton();
        }
        else if (name == GameConstants.PREFAB_NAME_SECOND_JOB_CHANGE_SKILL_NODE)
        {
            ClickBar(component);
        }
    }

    /// <summary>
    /// Android端末のキー処理
    /// </summary>
    public override void OnBackKey()
    {
        // m_isBackKey stays false until Init completes and while the OK coroutine is running.
        if (!m_isBackKey)
        {
            return;
        }
        if (!m_isClick)
        {
            m_isClick = true;
            ClickBackButton();
        }
    }

    /// <summary>
    /// OKボタン押下処理
    /// </summary>
    private IEnumerator ClickOKButton()
    {
        ServerApiResult res;
        int skillNo;
        OKWindowWithFrame window;
        GameObject windowObj;
        OKWindow errorWindow;

        m_isBackKey = false;

        CommonUtilBase.CreateConnectDialog();
        // The result starts as an error, so the error window is shown unless the callback reports
        // ServerApiOK.
        res = ServerApiResult.ServerApiError;
        // The request sends the highest-level learned skill in the selected node, not the node's
        // own skill. After Init, the OK button is visible only when SetSkillDesc found such a
        // learned skill.
        skillNo = GetSkillLearningMaxLevel(m_NowSelectBar.SkillNode.skillItem.skill_item_no).skill_item_no;
        yield return CommonApi.ModifyJobStrageInfo(result => { res = result; },
	                      m_JobInfo.id,
	                      skillNo);
        CommonUtilBase.DeleteConnectDialog();

        if (res == ServerApiResult.ServerApiOK)
        {
            //ショートカット割当を解除
            RemoveShortCutPreMasterSkill(skillNo);

            window = OKWindowWithFrame.Create(false);
            window.SetModal();
            window.SetMsg(StringTable.GetStringTable(StringTable.TableData.Spr_Second_Job_SkillSelect_Desc),
                          string.Format(StringTable.GetStringTable(StringTable.TableData.Spr_Second_Job_Learn_Msg), m_NowSelectBar.SkillNode.skillItem.japanese_name),
                          StringTable.GetStringTable(StringTable.TableData.Spr_Second_Job_Learn_Sub_Msg));

            // The loop waits frame by frame until the window object is destroyed, because a
            // destroyed Unity object compares as false.
            while (window)
            {
                yield return null;
            }

            CommonUtilBase.CreateConnectDialog();
            // The job storage is refreshed only after a successful learn request.
            yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenuManager.Inst.GetJobStrageInfo());
            CommonUtilBase.DeleteConnectDialog();
        }
        else
        {
            windowObj = CommonApiBase.CreateUi(GameConstants.MODAL_UI_ROOT_PATH, GameConstants.PREFAB_NAME_OK_WINDOW);
            errorWindow = windowObj.AddComponent<OKWindow>();
            errorWindow.SetModal();
            errorWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.Spr_OK));
            errorWindow.SetText(StringTable.GetStringTable(StringTable.TableData.Spr_Second_Job_Error_Title),
                                StringTable.GetStringTable(StringTable.TableData.Spr_Communication_Error));

            while (errorWindow)
            {
                yield return null;
            }
        }

        // Both the success path and the error path end here, restoring the window and the back
        // key.
        gameObject.SetActive(true);
        m_isBackKey = true;
    }

    /// <summary>
    /// マスター化される前のスキルのショートカット割当を消す
    /// </summary>
    /// <param name="newSkillNo">新規スキルの番号</param>
    private void RemoveShortCutPreMasterSkill(int newSkillNo)
    {
        // When no job_no matches m_JobInfo.id, this fresh instance supplies the master skill
        // number.
        JobStrageRespons.JobStrageInfo SelectJob = new JobStrageRespons.JobStrageInfo();
        int skillNo;

        foreach (JobStrageRespons.JobStrageInfo JobInfo in SecondJobChangeMenuManager.Inst.JobStrageList)
        {
            if (m_JobInfo.id == JobInfo.job_no)
            {
                SelectJob = JobInfo;
                break;
            }
        }

        skillNo = SelectJob.master_skillitem_no;

        // A master skill number of 0 means no earlier master skill is recorded, so there is
        // nothing to clear.
        if (skillNo == 0)
        {
            return;
        }

        int [] skillIndexs = ShortCutManager.m_inst.myCharaShortcut.GetSkillIndexs(skillNo);
        int i = 0;

        // Re-learning the same skill keeps its shortcuts. For example, an old skill 1203 with a
        // new skill 1203 returns here, while an old 1203 with a new 1305 resets each slot that
        // holds 1203.
        if (newSkillNo == skillNo)
        {
            return;
        }

        for (i = 0; i < skillIndexs.Length; i++)
        {
            ShortCutManager.m_inst.ShortcutReset(skillIndexs[i]);
        }

        // The buttons are refreshed once, after all slots are reset.
        ShortCutManager.m_inst.ShortCutButtonUpdate();
    }

    /// <summary>
    /// 選択した習得スキルと同じ条件のスキルの最大レベルの習得スキル要素を取得
    /// </summary>
    /// <param name="skillNodeID">スキルノードID</param>
    /// <returns>習得スキル要素</returns>
    private SkillItemElement GetSkillLearningMaxLevel(int skillNodeID)
    {
        SkillItemElement ele = null;
        // The node's own skill element is the starting baseline for the level comparison.
        SkillItemElement lerningEle = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skillNodeID);
        int lerningNo;

        bool isCompare = false;
        bool isFind = false;

        //レベルが最大の習得スキルを探す
        foreach (int lerning in SecondJobChangeMenuManager.Inst.LearningSkillList)
        {
            lerningNo = lerning;
            ele = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(lerningNo);

            // CompareSkill_Node decides whether a learned skill belongs to the same node as the
            // baseline.
            isCompare = GlobalResources.GLOBAL_RESOURCES.skillItemData.CompareSkill_Node(ele.skill_item_no, lerningEle.skill_item_no);

            if (!isCompare)
            {
                continue;
            }
            
            // Because the test is <=, an equal level also replaces the baseline and marks it
            // found. For example, with a baseline at level 1 and learned levels 2 and 3 in the
            // node, the level 3 element is returned.
            if (lerningEle.skill_level <= ele.skill_level)
            {
                lerningEle = ele;
                isFind = true;
            }
        }

        // If no learned skill shares the node, the result is null even though the baseline element
        // exists; callers read this as "not learned".
        if (!isFind)
        {
            lerningEle = null;
        }

        return lerningEle;
    }

    /// <summary>
    /// 戻るボタンを押されたときの処理
    /// </summary>
    private void ClickBackButton()
    {
        SecondJobChangeMenuManager.Inst.ChangeMainMenu();
    }

    /// <summary>
    /// バーがクリック時の処理
    /// </summary>
    /// <param name="barObject">クリックしたバー</param>
    private void ClickBar(GameObject barObject)
    {
        SecondJobChangeSkillBar bar;

        // Clicking the bar that is already selected does nothing. A bar click implies CreateBar
        // selected a first bar, so m_NowSelectBar is set.
        if (barObject == m_NowSelectBar.gameObject)
        {
            return;
        }
        
        bar = barObject.GetComponent<SecondJobChangeSkillBar>();
        bar.Select();
          
        m_NowSelectBar.NonSelect();
        m_NowSelectBar = bar;

        SetSkillDesc(bar.SkillNode);
    }

    /// <summary>
    /// 表示するスキルのリストを返す
    /// </summary>
    /// <returns>SkillTreeNodeElement型のリスト</returns>
    private List<SkillTreeNodeElement> GetDispSkillList()
    {
        List<SkillTreeNodeElement> returnList = new List<SkillTreeNodeElement>();

        // Nodes for this job are kept in the global list order, and that order becomes the bar
        // order.
        foreach(SkillTreeNodeElement ele in GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList)
        {
            if (ele.jobNo != m_JobInfo.id)
            {
                continue;
            }

            returnList.Add(ele);
        }

        return returnList;
    }

    /// <summary>
    /// スキルのリスト表示(バーを作る)
    /// </summary>
    private void CreateBar()
    {
        List<SkillTreeNodeElement> SkillList = GetDispSkillList();
        SecondJobChangeSkillBar bar;

        // Old bars are removed first, so calling Init again does not stack lists.
        BarDestroy();

        foreach(SkillTreeNodeElement ele in SkillList)
        {
            // Nodes without a skill item are skipped, because every later step reads skillItem.
            if (ele.skillItem == null)
            {
                continue;
            }

            //表示条件付きのスキルは習得済みの場合のみ表示
            if (ele.skillItem.condition_display == 1 && GetSkillLearningMaxLevel(ele.skillItem.skill_item_no) == null)
            {
                continue;
            }

            // Each bar receives its node before it is added to the scroll panel and to
            // m_SkillBarList.
            bar = CommonApi.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.PREFAB_NAME_SECOND_JOB_CHANGE_SKILL_NODE, true).GetComponent<SecondJobChangeSkillBar>();
            bar.SkillNode = ele;

            m_ScrollBarPanel.AddBar(bar.gameObject, this);

            m_SkillBarList.Add(bar);

            // Toggling the object off and on runs the bar's OnDisable and OnEnable after SkillNode
            // is assigned.
            bar.gameObject.SetActive(false);
            bar.gameObject.SetActive(true);
        }

        // The scroll position is reset once, after all bars are added.
        m_ScrollBarPanel.ScrollReset(false);

        // The description is cleared and the OK button hidden first. If any bar exists, the first
        // one is then selected and described.
        SetSkillDesc(null);

        // With no bars, m_NowSelectBar is not reassigned here.
        if (m_SkillBarList.Count != 0)
        {
            m_SkillBarList[0].Select();
            SetSkillDesc(m_SkillBarList[0].SkillNode);
            m_NowSelectBar = m_SkillBarList[0];
        }
    }

    /// <summary>
    /// スキルの説明文をセットする
    /// </summary>
    /// <param name="ele"></param>
    private void SetSkillDesc(SkillTreeNodeElement ele)
    {
        SkillDescription skillDesc;

        if (ele == null)
        {
            // Only the description text and name are cleared; the right title and the icons keep
            // their previous contents.
            m_SkillDescPanel.DescText = string.Empty;
            m_SkillNameLabel.text = string.Empty;
            m_OKButton.SetActive(false);
            return;
        }

        skillDesc = new SkillDescription(ele.skillItem);
        m_RightTitleLabel.text = ele.skillItem.japanese_name;

        m_SkillDescPanel.DescText = skillDesc.GetDescriptionText();

        m_SkillNameLabel.text = ele.skillItem.japanese_name;
        AtlasResources.inst.SetSkillSpriteAtlas(m_SkillIconSprite,ele.skillItem.icon_texture_name);
        // The frame uses the same atlas that was just chosen for the icon.
        m_SkillFrameSprite.atlas = m_SkillIconSprite.atlas;
        m_SkillFrameSprite.spriteName = "icon001";

        SkillItemElement lernEle = GetSkillLearningMaxLevel(ele.skillItem.skill_item_no);

        if (lernEle != null)
        {
            // Only when the learned element's isMasterRegist is 2 are the icon and frame replaced,
            // and only then can the OK button show, and only for a Master job.
            if (lernEle.isMasterRegist == 2)
            {
                m_SkillIconSprite.atlas = AtlasResources.inst.novice_atlas1;
                m_SkillIconSprite.spriteName = "icon_job_8";
                m_SkillFrameSprite.atlas = AtlasResources.inst.novice_atlas1;
                m_SkillFrameSprite.spriteName = "icon001";

                if (m_isMaster)
                {
                    m_OKButton.SetActive(true);
                }
                else
                {
                    m_OKButton.SetActive(false);
                }
            }
            else
            {
                m_OKButton.SetActive(false);
            }
        }
        else
        {
            m_OKButton.SetActive(false);
        }
    }

    /// <summary>
    /// バーの破棄
    /// </summary>
    private void BarDestroy()
    {
        // The list is cleared here, and the panel destroys the bar objects.
        m_SkillBarList.Clear();
        m_ScrollBarPanel.AllBarDestroy();
    }

    /// <summary>
    /// フォーカスをセットする
    /// </summary>
    private void SetFocus()
    {
        // The focus component is created once, on this window, with OperationMode.NONE. Init later
        // replaces its parts.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocsuObjList().ToArray(), UIFocusableComponent.OperationMode.NONE, this.gameObject);
    }

    /// <summary>
    /// フォーカスコンポーネントに渡すオブジェクトリストを取得する
    /// </summary>
    /// <returns>GameObjectリスト</returns>
    private List<GameObject> GetFocsuObjList()
    {
        List<GameObject> returnList = new List<GameObject>();

        foreach (SecondJobChangeSkillBar bar in m_SkillBarList)
        {
            returnList.Add(bar.gameObject);
        }

        // The back button is the parent object of its label.
        returnList.Add( m_BackButtonLabel.transform.parent.gameObject);
        returnList.AddRange( m_SkillDescPanel.GetFocusObjList());
        // The OK button is always added to the focus list, even while it is hidden.
        returnList.Add( m_OKButton );

        return returnList;
    }
}
