/*
 * Builds and drives the skill menu: a scrolling list of skill bars for one job's skill tree, a
 * detail window that shows the selected bar, and a job button that moves between skill trees.
 * Create instantiates the prefab and stores the close callback. Awake wires the labels, help book,
 * bar clicks, detail window and focus. Start then fetches the character status, any master skills
 * for the base job and the learned skills before the first InfoUpdate. InfoUpdate reuses the bars
 * in m_BarList by index, creates new ones only when the pool runs out, and hides the surplus.
 * m_JobNo chooses the tree shown, with zero or below meaning the master skill page, while
 * m_BaseJobNo keeps the character's own job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スキルメニューのウィンドウ処理を記述するクラス
/// </summary>
    public class SkillMenuWindow : UiPanelControl
{
    /******************************
  変数宣言
******************************/

    #region 変数宣言

    [SerializeField]
    private ScrollBarPanel_lambda m_ScrollBarPanel;
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_CloseButtonLabel;
    [SerializeField]
    private UILabel m_JexpPointLabel;
    [SerializeField]
    private UILabel m_JobTitleLabel;
    [SerializeField]
    private UILabel m_JobButtonLabel;
    [SerializeField]
    private UISlicedSprite m_JobButtonBack;
    [SerializeField]
    private UISlicedSprite m_ArrowSprite;
    [SerializeField]
    private GameObject m_JobButtonObj;
    /// <summary>
    /// Viewport whose source camera and full size are set in CameraSetting from the background
    /// camera.
    /// </summary>
    [SerializeField]
    private UIViewport m_effectCameraVP;
    [SerializeField]
    private UILabel m_JexpTextLabel;
    /// <summary>
    /// Deactivated in Awake when no enabled help book is found for this window.
    /// </summary>
    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>表示中のスキルバー</summary>
    private List<SkillItemBar> m_BarList;
    /// <summary>スキルバーのプレハブ</summary>
    private GameObject m_BarPrefab;
    /// <summary>選択中のスキル</summary>
    private SkillItemElement m_SelectSkill;
    /// <summary>マスタースキルのID</summary>
    private List<int> m_MasterSkillsId;
    /// <summary>スキルデータ</summary>
    private SkillItemData m_SkillItemData;
    /// <summary>選択中のスキルバー</summary>
    private SkillItemBar m_SelectSkillBar;
    /// <summary>スキル詳細画面</summary>
    private SkillDetailWindow m_SkillDetailWindow;
    /// <summary>閉じるボタンタップ時の処理</summary>
    private Action<GameConstants.WindowResult> m_Result;
    /// <summary>フォーカス制御</summary>
    private UIFocusableComponent m_FocusCom;
    /// <summary>ヘルプ本</summary>
    private HelpBookElement helpBookElement;
    /// <summary>ジョブ経験値</summary>
    private int jobExp;

    /// <summary>ジョブ情報</summary>
    private int m_BaseJobNo = 1;
    /// <summary>ジョブ情報</summary>
    private int m_JobNo = 1;
    /// <summary>ノービスのジョブID</summary>
    private readonly int NOVICE_JOB_ID = 1;

    #endregion

    /******************************
    プロパティ
  ******************************/

    #region プロパティ

    // ジョブがNoviceか
    public bool IsJobNovice
    {
        // Job ID 1 is treated as novice: InfoUpdate then adds the default skills before the tree,
        // and the reincarnation bonus and slot skills after it.
        get { return this.m_JobNo == this.NOVICE_JOB_ID; }
    }

    // マスター系カテゴリか
    public bool IsMastarCategory
    {
        // JobSkillChange sets -1 to open the master page, and JobButtonUpdate shows the master
        // skill label for any value at or below zero.
        get { return this.m_JobNo <= 0; }
    }

    #endregion

  
  
    /******************************
  初期化系（インスタンスの作成、値の代入）
******************************/

    #region 初期化系
    /// <summary>
    /// スキルメニューの生成
    /// </summary>
    /// <param name="result">閉じるボタンタップ時の処理</param>
    public static SkillMenuWindow Create(Action<GameConstants.WindowResult> result)
    {
        var window = CommonApi.CreateUi(GlobalResources.GLOBAL_RESOURCES.PREFAB_GROUP, GlobalResources.GLOBAL_RESOURCES.SKILL_MENU_PANEL_PREFAB).GetComponent<SkillMenuWindow>();
        // The callback is invoked only from ClickCloseButton, with CLOSE.
        window.m_Result = result;

        return window;
    }

    /// <summary>
    /// スキルアイテムバーのセットアップ
    /// </summary>
    protected override void Awake()
    {


        base.Awake();
        // 表示用データ作成
        this.m_BarList = new List<SkillItemBar>();
        // Loaded once; CreateBar creates nothing while this is null.
        this.m_BarPrefab = (GameObject) Resources.Load(SkillItemBar.PREFAB_NAME);

        // Filled in Start from job storage entries. InfoUpdate reads it on the master page, and
        // JobSkillChange reads it to decide whether the master page can be reached.
        this.m_MasterSkillsId = new List<int>();

        // ジョブ経験値の初期化
        this.jobExp = 0;
        // Main Labelに情報をセット
        this.m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.SKILL_TITLE);
        this.m_JexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.BASEJOB_TITLE);
        this.m_JobTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.JOBTITLE_TITLE);

        // Left empty until GetStatus knows the job and calls JobButtonUpdate.
        this.m_JobButtonLabel.text = string.Empty;
        this.m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE_BUTTON);

        //ヘルプ本の取得
        Nullable<ContentInviteElement> contentInviteDataNull = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.SkillMenu);
        // A help book is looked up only when the invite entry for the skill menu exists and is
        // enabled; otherwise helpBookElement stays null and OnClickHelpBook returns at once.
        this.helpBookElement = (contentInviteDataNull.HasValue && contentInviteDataNull.Value.isEnable) ? GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteDataNull.Value.help_book_id) : null;
        if (this.helpBookElement == null)
        {
            this.m_helpBookButton.SetActive(false);
        }

        // ボタンが押された時の用途を登録
        this.m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
        {
            // Bar taps from the scroll panel go through ClickBar, which also updates the detail
            // window.
            this.ClickBar(bar);
        };
        // スキルデータを取得
        this.m_SkillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;

        // 背景カメラセッティング
        this.CameraSetting();

        //スキル詳細画面
        this.m_SkillDetailWindow = SkillDetailWindow.Create(this);

        // Paired with TermRegistSkillBoostEvent in OnDestroy.
        RegistSkillBoostEvent();

        // m_BarList is still empty here, so focus covers only the job and close buttons until
        // InfoUpdate calls SetParts.
        this.SetFocus();
    }

    //-----------------------------------------------------------
    /// <summary>
    /// 初期化時呼び出し
    /// </summary>
    IEnumerator Start()
    {
        // The connect dialog stays up while status, job storage and learned skills load, and is
        // removed at the end.
        CommonUtil.CreateConnectDialog();

        // The callback sets both the shown job and the base job to the character's job, and tells
        // the skill window manager which job is shown.
        yield return this.GetStatus(new Action<int>((job_no) =>
            {
                this.m_JobNo = job_no;
                SkillWindowManager.m_inst.NumJobNo = this.m_JobNo;
                this.m_BaseJobNo = job_no;
            }));

        JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(this.m_BaseJobNo);
        // Only jobs of rank 2 or higher load the job storage list. Master skill numbers are taken
        // only from entries whose job_no equals the base job, and only when they are above zero.
        if (job.jobRank >= 2)
        {
            yield return CommonApi.GetJobStrageList(delegate (JobStrageRespons.JobStrageInfo[] res)
            {
                foreach (var info in res)
                {
                    if (this.m_BaseJobNo != info.job_no)
                        continue;

                    if (info.master_skillitem_no > 0)
                        this.m_MasterSkillsId.Add(info.master_skillitem_no);
                }
            });
        }
        
        // スキルの再取得
        yield return SkillWindowManager.m_inst.LearnSkillUpdate();
        // Runs after LearnSkillUpdate so the bars reflect the refreshed learned skills.
        this.InfoUpdate();

        this.m_ScrollBarPanel.ScrollReset();

        CommonUtil.DeleteConnectDialog();
    }

    /// <summary>
    /// 表示情報を再取得する
    /// </summary>
    public IEnumerator Init()
    {
        CommonUtil.CreateConnectDialog();

        // The empty callback keeps the shown job. GetStatus still updates m_BaseJobNo, the exp
        // label and jobExp.
        yield return this.GetStatus(delegate (int job_no) { });

        yield return SkillWindowManager.m_inst.LearnSkillUpdate();

        //ブーストの取得
        yield return PlayerController.inst.LoadSkillBoostList();
        // Bars are rebuilt after both the learned skills and the boost list have reloaded.
        this.InfoUpdate();

        CommonUtil.DeleteConnectDialog();
    }
    #endregion

    /******************************
    基本操作系
  ******************************/

    #region 基本操作系

    /// <summary>
    /// フレーム毎の呼び出し（ビュー表示）
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();

        // Without a focus component there is no focused object to follow.
        if (null == this.m_FocusCom)
        {
            return;
        }

        // The focused bar becomes the selection only while CurAxis is true.
        if (false == this.m_FocusCom.CurAxis)
        {
            return;
        }

        // Selects the bar whose object is focused, in the same way as ClickBar: the previous bar
        // is uncoloured, this one is coloured, and the detail window gets its element and master
        // flag.
        foreach (var bar in this.m_BarList)
        {
            //今カーソルのすぐ下にあるバーの色を変える
            if (this.m_FocusCom.selectedObject == bar.gameObject)
            {
                if (this.m_SelectSkillBar != null)
                    this.m_SelectSkillBar.ChangeColor(false);
                bar.ChangeColor(true);
                this.m_SelectSkillBar = bar;
                this.m_SelectSkill = bar.Element;
                this.m_SkillDetailWindow.InfoUpdate(this.m_SelectSkill, bar.IsMaster);
                break;
            }
        }

    }

    /// <summary>
    /// 最新情報に更新する
    /// </summary>
    public void InfoUpdate()
    {
        // Rebuilds the list for the page chosen by m_JobNo. barCount counts the bars filled so
        // far, and each CheckCreateBar either refills m_BarList[barCount] or appends a bar. For
        // example, with 5 pooled bars and 3 skills to show, bars 0 to 2 are refilled and bars 3
        // and 4 are hidden at the end.
        CommonUtil.CreateConnectDialog();

        SkillTreeNodeList list = GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList;
        //表示したバーの数
        int barCount = 0;
        //初心者挙動
        if (this.IsJobNovice)
        {
            List<SkillItemElement> defaultSkillList = this.m_SkillItemData.FindDefaultSkill();
            // Ascending by skill_item_no; for example, 12, 5, 30 becomes 5, 12, 30.
            defaultSkillList.Sort((a, b) => a.skill_item_no - b.skill_item_no);
            foreach (var defaultSkill in defaultSkillList)
            {
                this.CheckCreateBar(ref barCount, defaultSkill);
            }
        }

        //マスタースキル
        if (this.IsMastarCategory)
        {
            // Each stored master ID is looked up and unknown IDs are skipped. Bars are built with
            // isMaster true, so they display as learned.
            foreach (int temp in this.m_MasterSkillsId)
            {
                SkillItemElement skillElement = this.m_SkillItemData.find(temp);
                if (skillElement != null)
                    this.CheckCreateBar(ref barCount, skillElement, true);
            }
        }
        else
        {
            //機能LVデバッグの場合
            if (ShortCutManager.m_inst.DebugSkillFlag)
            {
                //転生ボーナススキル用
                //スキルリストデータを追加
                List<ReincarnationBonusSkillElement> reincarnationBonusSkillElementList = new List<ReincarnationBonusSkillElement>();
                // Debug path: every node of the shown job is expanded through
                // GetSkillTreeNodeSkill, without the precondition, quest and reincarnation filters
                // of the normal path. Reincarnation bonus entries for the listed skills are
                // collected along the way.
                foreach (SkillTreeNodeElement skillTreeNodeElement in list)
                {
                    if (skillTreeNodeElement == null || this.m_JobNo != skillTreeNodeElement.jobNo)
                    {
                        continue;
                    }

                    if (skillTreeNodeElement.skillItem != null)
                    {
                        List<SkillItemElement> skillList = SkillWindowManager.m_inst.GetSkillTreeNodeSkill(skillTreeNodeElement.skillItem.skill_item_no);

                        foreach (var skillItemElement in skillList)
                        {
                            this.CheckCreateBar(ref barCount, skillItemElement);
                            ReincarnationBonusSkillElement bonusSkillElement = GlobalResources.GLOBAL_RESOURCES.reincarnationBonusSkillData.find(skillItemElement.skill_item_no);
                            if (bonusSkillElement != null)
                            {
                                reincarnationBonusSkillElementList.Add(bonusSkillElement);
                            }
                        }
                    }
                }

                //転生ボーナススキルを追加する処理
                foreach (var reincarnationBonusSkillElement in reincarnationBonusSkillElementList)
                {
                    // Bonus skills are added only after all tree skills, so they come last in the
                    // list.
                    SkillItemElement skillItemElement = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(reincarnationBonusSkillElement.bonus_skillitem_no);

                    if (skillItemElement != null)
                    {
                        this.CheckCreateBar(ref barCount, skillItemElement);
                    }
                }
            }
            else
            {
                // Normal path: only non-null nodes of the shown job that carry a skill item are
                // considered.
                foreach (SkillTreeNodeElement node_element in list)
                {
                    if (node_element == null)
                    {
                        continue;
                    }
                    //表示中のジョブではない場合はスキップ
                    if (this.m_JobNo != node_element.jobNo)
                    {
                        continue;
                    }

                    if (node_element.skillItem == null)
                    {
                        continue;
                    }

                    // A node is listed only when its precondition is met (checked only when
                    // condition_display is 1), its quest is cleared (checked only when
                    // clear_quest_no is non-zero), and the reincarnation count reaches
                    // limit_reincarnation_count_min.
                    SkillItemElement skillItem = node_element.skillItem;

                    //条件付き表示で前提スキルを満たしていない場合はスキップ
                    if (skillItem.condition_display == 1 && !SkillWindowManager.m_inst.IsPreconditionSkill(skillItem.precondition_skill_item_no))
                    {
                        continue;
                    }
                    //必要なクエストをクリアしていない場合はスキップ
                    if (skillItem.clear_quest_no != 0 && !SkillWindowManager.m_inst.IsClearQuest(skillItem.clear_quest_no))
                    {
                        continue;
                    }
                    //転生回数が足りない場合はスキップ
                    if (PlayerController.inst.playerStatus.reincarnationCount < skillItem.limit_reincarnation_count_min)
                    {
                        continue;
                    }

                    // Learned skills show at their highest learned level through
                    // GetLernMaxLevelSkill. Unlearned ones show the node's own skill with
                    // isTreeLearn false.
                    if (SkillWindowManager.m_inst.GetIsLearn(skillItem.skill_item_no))
                    {
                        this.CheckCreateBar(ref barCount, SkillWindowManager.m_inst.GetLernMaxLevelSkill(skillItem));
                    }
                    else
                    {
                        this.CheckCreateBar(ref barCount, skillItem, false, false);
                    }

                }

            }
        }

        //初心者は転生ボーナスとスロットで習得したスキルも表示する
        if (this.IsJobNovice)
        {
            // Null or empty arrays add nothing, and IDs missing from skillItemData are skipped.
            // Slot skills follow the reincarnation bonus skills.
            int[] reinBonusSkills = SkillWindowManager.m_inst.LearnSkillsFromReinBonus;
            if (reinBonusSkills != null && reinBonusSkills.Length > 0)
            {
                for (int i = 0; i < reinBonusSkills.Length; i++)
                {
                    SkillItemElement bonusSkill = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(reinBonusSkills[i]);
                    if (bonusSkill != null)
                    {
                        this.CheckCreateBar(ref barCount, bonusSkill);
                    }
                }
            }

            int[] slotSkills = SkillWindowManager.m_inst.LearnSkillsFromSlot;
            if (slotSkills != null && slotSkills.Length > 0)
            {
                for (int i = 0; i < slotSkills.Length; i++)
                {
                    SkillItemElement slotSkill = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(slotSkills[i]);
                    if (slotSkill != null)
                    {
                        this.CheckCreateBar(ref barCount, slotSkill);
                    }
                }
            }
        }

        //使用しなかったバーは非表示にする
        while (barCount < this.m_BarList.Count)
        {
            // Surplus bars from a longer earlier list are hidden, not destroyed, so later rebuilds
            // can reuse them.
            this.m_BarList[barCount++].gameObject.SetActive(false);
        }

        // Re-lays out the bar root after bars were refilled, added or hidden.
        this.m_ScrollBarPanel.BarRoot.Reposition();

        CommonUtil.DeleteConnectDialog();

        // Focus order is reset to the job button, every pooled bar and the close button.
        this.m_FocusCom.SetParts(this.GetFocusObjList(), true);

        this.ReqFocus();
    }

	void Update()
	{
        //スキルが習得できたら、表示項目を更新する
        if (SkillWindowManager.m_inst.IsRefreshSkillUpdate)
        {
            // Polls the manager each frame; while IsRefreshSkillUpdate is true, Init is started to
            // refetch status and skills.
            StartCoroutine(Init());
        }
	}

    void OnDestroy()
    {
        // Removes the handler added by RegistSkillBoostEvent in Awake.
        TermRegistSkillBoostEvent();
    }

    #endregion

    /******************************
   初期化系
 ******************************/

    #region 転職リストとスキルバー
    

    /// <summary>
    /// カメラの設定
    /// </summary>
    void CameraSetting()
    {
        //BG用のカメラを探す
        Camera effectCamera = UICamera.currentCamera;
        // Without a current UI camera, falls back to the ArtCamera child of "UI Root". If either
        // is missing, the viewport is left as it is.
        if (effectCamera == null)
        {
            GameObject UiRoot = GameObject.Find("UI Root");
            if (UiRoot == null)
            {
                return;
            }

            Transform parentTrans = UiRoot.transform.Find("ArtCamera");

            if (parentTrans == null)
            {
                return;
            }

            effectCamera = parentTrans.GetComponent<Camera>();
        }

        m_effectCameraVP.sourceCamera = effectCamera;
        // Full size is the orthographic size divided by the viewport rect height; for example,
        // size 5 with height 0.5 gives 10.
        m_effectCameraVP.fullSize = effectCamera.orthographicSize / effectCamera.rect.height;
    }

    /// <summary>
    /// スキルバーが存在するかチェック
    /// </summary>
    /// <param name="_index">作成したSkillJobBarの要素数</param>
    /// <param name="ele">スキルの要素</param>
    /// <param name="isMaster">マスタースキルを学習済表示とする</param>
    void CheckCreateBar(ref int _index, SkillItemElement ele, bool isMaster = false, bool isTreeLearn = true)
    {
        // An index equal to the pool size means there is no bar to reuse; with 3 bars, index 3
        // appends a fourth through CreateBar.
        if (_index >= this.m_BarList.Count)
        {
            this.CreateBar(ele,isMaster,isTreeLearn);
            ++_index;
            return;
        }

        // Refills the pooled bar at this index in place.
        this.BarUpdate(ele, this.m_BarList[_index], isMaster,isTreeLearn);
        ++_index;
    }
   
    /// <summary>
    /// バーを更新する
    /// </summary>
    /// <param name="ele">スキル情報</param>
    /// <param name="itemBar">スキルバー</param>
    /// <param name="isMaster">マスタースキルを学習済表示とする</param>
    /// <param name="isTreeLearn">ツリー学習済か</param>
    void BarUpdate(SkillItemElement ele, SkillItemBar itemBar, bool isMaster, bool isTreeLearn)
    {
        //使用していないならば
        if (itemBar.gameObject.activeSelf == false)
        {
            //表示非表示をしてアイテム作成の代わりとする
            itemBar.gameObject.SetActive(true);
        }

        // A reused bar has its local Z set back to 0.
        itemBar.transform.SetLocalPosZ(0);

        itemBar.Element = ele;
        itemBar.IsMaster = isMaster;
        itemBar.IsTreeLearn = isTreeLearn;

        // The equip mark reflects whether this skill is on the character's shortcuts.
        itemBar.SetEquipMark(ShortCutManager.m_inst.myCharaShortcut.IsShortCut(ele.skill_item_no));

        // Next-level info uses the tree-learn flag, the job exp stored by GetStatus, whether the
        // precondition skill is met, and the player level.
        itemBar.SetNextSkillInfo(SkillWindowManager.m_inst.FindNextLevelSkill(ele.skill_item_no), isTreeLearn, this.jobExp, SkillWindowManager.m_inst.IsPreconditionSkill(ele.precondition_skill_item_no), PlayerController.inst.playerStatus.level);

        //未選択、または詳細表示中のスキルの場合は選択状態にする
        if (this.m_SelectSkill == null || (m_SkillDetailWindow.SelectSkill != null && m_SkillDetailWindow.SelectSkill == ele))
        {
            // Selects this bar when nothing is selected yet, or when it holds the element the
            // detail window shows, so the selection follows that skill across rebuilds.
            ClickBar(itemBar.gameObject);
        }
    }

    /// <summary>
    /// 新しくバーを作る
    /// </summary>
    /// <param name="ele">スキル情報</param>
    /// <param name="isMaster">マスタースキルを学習済表示とする</param>
    void CreateBar(SkillItemElement ele, bool isMaster, bool isTreeLearn)
    {
        // The new bar is parented under BarRoot, registered with the scroll panel, filled by
        // BarUpdate and then added to the pool.
        if (this.m_BarPrefab != null)
        {
            GameObject _Item = CommonApi.CreateUi(this.m_ScrollBarPanel.BarRoot.gameObject, this.m_BarPrefab, true);
            if (_Item == null)
            {
                return;
            }

            this.m_ScrollBarPanel.AddBar(_Item);

            SkillItemBar itemBar = _Item.GetComponent<SkillItemBar>();
            this.BarUpdate(ele, itemBar, isMaster, isTreeLearn);

            this.m_BarList.Add(itemBar);

            //未選択、または詳細表示中のスキルの場合は選択状態にする
            if (this.m_SelectSkill == null || (this.m_SkillDetailWindow.SelectSkill != null && this.m_SkillDetailWindow.SelectSkill == ele))
            {
                ClickBar(_Item);
            }

            return;
        }
    }

    /// <summary>
    /// バーをすべて削除する
    /// </summary>
    void DeleteBar()
    {
        // Destroys every bar through the scroll panel and empties the pool, so the next InfoUpdate
        // starts creating bars from index 0.
        if (this.m_BarList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_BarList.Count; i++)
        {
            this.m_ScrollBarPanel.DestroyBar(this.m_BarList[i].gameObject);
        }

        this.m_BarList.Clear();
    }

    /// <summary>
    /// バーが選択された時の処理
    /// </summary>
    /// <param name="barObject">選択されたバー</param>
    void ClickBar(GameObject barObject)
    {
        // Expects the object to carry a SkillItemBar. Recolours the old and new bars, records the
        // selection and pushes it to the detail window.
        SkillItemBar itemBar = barObject.GetComponent<SkillItemBar>();

        if (this.m_SelectSkillBar != null)
        {
            this.m_SelectSkillBar.ChangeColor(false);
        }

        itemBar.ChangeColor(true);
        this.m_SelectSkillBar = itemBar;
        this.m_SelectSkill = itemBar.Element;
        this.m_SkillDetailWindow.InfoUpdate(this.m_SelectSkill, itemBar.IsMaster);
    }

    #endregion

  

    #region ジョブ情報

    /// <summary>
    /// ジョブ変更処理
    /// </summary>
    private void JobSkillChange(int pageNum = 1)
    {

        // Debug mode steps pageNum entries through the whole job table and wraps to index 0 past
        // the end; an unknown current job counts from index 0. For example, with 4 jobs at index 3
        // and pageNum 1, index 4 wraps to 0.
        if (ShortCutManager.m_inst.DebugSkillFlag)
        {
            int jobCount = GlobalResources.GLOBAL_RESOURCES.jobData.GetElementCount();

            int jobIndex = GlobalResources.GLOBAL_RESOURCES.jobData.GetJobIndex(this.m_JobNo);

            //現在のジョブが見つからない場合は先頭から数える
            if (jobIndex < 0)
            {
                jobIndex = 0;
            }

            jobIndex += pageNum;

            //最後まで進んだ場合は先頭に戻す
            if (jobIndex >= jobCount)
            {
                jobIndex = 0;
            }

            this.m_JobNo = GlobalResources.GLOBAL_RESOURCES.jobData.FindByIndex(jobIndex).id;
        }
        else if (this.m_JobNo > 0) //通常時（機能LVデバッグじゃない時）
        {
            // Normal mode walks back down the job chain through formerJobId. From the novice it
            // goes to the master page (-1) when master skills exist, otherwise back to the base
            // job. An unknown job, like the master page itself, returns to the base job.
            JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(this.m_JobNo);

            if (job == null)
                this.m_JobNo = this.m_BaseJobNo;
            else if (job.id != NOVICE_JOB_ID)
                this.m_JobNo = job.formerJobId; //一つ前のスキルツリーへ
            else if (this.m_MasterSkillsId.Count > 0)
                this.m_JobNo = -1; //一つ前のスキルツリーがないが、機能LVのスキルがあるなら値を入れる
            else
                this.m_JobNo = m_BaseJobNo; //まだ機能LVのスキルがない時は、現在のスキルツリーを入れる
        }
        else
        {
            //マスタースキル表示中は現在のスキルツリーに戻す
            this.m_JobNo = this.m_BaseJobNo;
        }
        // 表示するジョブをセット
        SkillWindowManager.m_inst.NumJobNo = this.m_JobNo;

        // With no selection, the first bar filled by InfoUpdate becomes selected.
        this.m_SelectSkill = null;
        // スクロール状態を戻す
        this.m_ScrollBarPanel.ScrollReset();

        // The label is updated before the list is rebuilt for the new job.
        this.JobButtonUpdate();

        this.InfoUpdate();
    }

    /// <summary>
    /// Buttonのラベルを現在のジョブに変更する
    /// </summary>
    private void JobButtonUpdate()
    {
        //マスタースキルを表示している場合
        if (this.m_JobNo <= 0)
        {
            this.m_JobButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.FEATRUE_MASTERSKILL_NAME);
        }
        else
        {
            this.m_JobButtonLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(this.m_JobNo);
        }
    }
    
    /// <summary>
    /// Requests the character status and stores it on the player. Shows the current job exp and
    /// keeps it in jobExp for BarUpdate. Passes the job number to the callback, and only then
    /// overwrites m_BaseJobNo with it.
    /// </summary>
    IEnumerator GetStatus(Action<int> job_no)
    {
        var packet = new ChrStatRequestPacket();
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate (ChrStatResponsePacket res)
        {
            PlayerController.inst.playerStatus.SetStatus(res);
            this.m_JexpPointLabel.text = res.inJobNowExp.ToString();

            this.jobExp = res.inJobNowExp;

            // ジョブの取得
            job_no.Invoke((int)res.inJobNo);

            // 初期職取得
            this.m_BaseJobNo = (int)res.inJobNo;
        }, packet);

        // Uses m_JobNo as the callback may have just set it.
        this.JobButtonUpdate();

        // ノービスの場合はジョブ切り替えボタンを無効にする
        if (this.m_BaseJobNo == 1 && !ShortCutManager.m_inst.DebugSkillFlag)
        {
            // With base job 1 outside debug mode, the job button's collider is disabled, the label
            // and back are tinted with the disable colour and the arrow is hidden, so no other
            // tree can be opened.
            Color32 disableColor = new Color32(141, 141, 141, 255);
            this.m_JobButtonObj.GetComponent<Collider>().enabled = false;
            this.m_JobButtonLabel.color = disableColor;
            this.m_JobButtonBack.color = disableColor;
            this.m_ArrowSprite.enabled = false;
        }
    }

    #endregion

    #region ウィンドウ操作

    /// <summary>
    /// コンテンツの子要素がクリックされた際に呼ばれるメソッド
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Dispatches by the clicked object's name: Skill_JobNext steps one job, FuturePush closes,
        // and Skill_HelpBook opens the help book. Other names are ignored.
        if (component.name == null)
        {
            return;
        }

        if (component.name.Equals("Skill_JobNext"))
        {
            this.JobSkillChange(1);
                return;
        }

        if (component.name.Equals("FuturePush"))
        {
            this.ClickCloseButton();
            return;
        }

        if (component.name.Equals("Skill_HelpBook"))
        {
            this.OnClickHelpBook();
            return;
        }
     }

    /// <summary>
    /// バックキーを実現する
    /// </summary>
    public override void OnBackKey()
    {
        // The back key closes the window only when no overlay panel exists.
        if (OverlayUiPanelControl.isExist == false)
        {
            this.ClickCloseButton();
            return;
        }
    }

    /// <summary>
    /// ヘルプ本ボタンを押した時の動作
    /// </summary>
    private void OnClickHelpBook()
    {
        // Both the detail window and this window are hidden while the help content shows. Its
        // callback reactivates both whatever bool it receives.
        if (this.helpBookElement == null)
        {
            return;
        }
        
        //スキル詳細非表示
        this.m_SkillDetailWindow.gameObject.SetActive(false);
        //スキルメニュー非表示
        this.gameObject.SetActive(false);

        HelpContentExec.Create( delegate (bool res)
        {
            //スキル詳細表示
            this.m_SkillDetailWindow.gameObject.SetActive(true);
            // 表示に戻す
            this.gameObject.SetActive(true);
            return;
        },
        this.helpBookElement);
    }

    /// <summary>
    /// 閉じるボタンを押した
    /// </summary>
    private void ClickCloseButton()
    {
        // Close order: the result callback runs first, then the boost info is saved, detail window
        // events are released, the notify is started, the detail window is destroyed, and this
        // window is destroyed immediately.
        this.m_Result(GameConstants.WindowResult.CLOSE);

        m_SkillDetailWindow.SaveSkillBoostInfo();

        //スキル詳細の後処理
        m_SkillDetailWindow.TermRegistEvent();

        CommonApi.ActionInspectionNotifyStart();

        //スキル詳細画面の消去
        Destroy(m_SkillDetailWindow.gameObject);

        DestroyImmediate(this.gameObject);
    }
    #endregion

    #region フォーカス
    void SetFocus()
    {
        // スキル一覧バーにボタンコンポーネント追加
        this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UPDOWN, this.gameObject);

        // Submit on an object named BottomPush hands focus to the detail window; other objects are
        // not handled here.
        this.m_FocusCom.onSubmitKeyAction = (GameObject focusedObject) =>
        {
            if (focusedObject == null)
                return;

            if (focusedObject.name == "BottomPush")
            {
                // 対象のスキル画面へフォーカスセット
                if (this.m_SkillDetailWindow != null)
                {
                    this.m_SkillDetailWindow.ReqFocus();
                }

                return;
            }
        };

        // キャンセルボタンに画像差し替え
        this.m_FocusCom.SetCancelButtonChange(this.m_CloseButtonLabel.transform.parent.gameObject);

        // コンポーネント制御
        this.m_FocusCom.disableDefaultLRMove = true;
    }

    // フォーカス対象オブジェクトのリスト取得
    private List<GameObject> GetFocusObjList()
    {
        // Order matters for up/down movement: the job button first, then the bars in pool order
        // (hidden ones included), then the close button last.
        List<GameObject> focusObjs = new List<GameObject>();

        // ジョブ切り替えボタン追加
        focusObjs.Add(this.m_JobButtonObj);

        foreach (var bar in this.m_BarList)
        {
            focusObjs.Add(bar.gameObject);
        }

        // 最後に閉じるボタンを追加
        focusObjs.Add(this.m_CloseButtonLabel.transform.parent.gameObject);

        return focusObjs;
    }

    //フォーカスを要求する
    public void ReqFocus()
    {
        // Also called at the end of each InfoUpdate so the rebuilt list takes focus.
        UIFocusManager.RequestFocus(this.m_FocusCom);
    }
    #endregion

    #region スキルブーストオブジェクトイベント
    /// <summary>
    /// イベント登録
    /// </summary>
    private void RegistSkillBoostEvent()
    {
        // While subscribed, every cool-time state change clears the boost effects on the bars.
        PlayerController.inst.ChangeSkillBoostCoolTimeState += ChangeSkillBoostCoolState;
    }

    /// <summary>
    /// イベント解除
    /// </summary>
    private void TermRegistSkillBoostEvent()
    {
        PlayerController.inst.ChangeSkillBoostCoolTimeState -= ChangeSkillBoostCoolState;
    }

    /// <summary>
    /// 発令クールタイムの状態が切り替わった際の動作
    /// </summary>
    private void ChangeSkillBoostCoolState()
    {
        // Loops over the whole pool, so hidden bars are cleared too.
        for (int index = 0; index < m_BarList.Count; index++)
        {
            this.m_BarList[index].DeleteBoostEffect();
        }
    }
    #endregion
}
