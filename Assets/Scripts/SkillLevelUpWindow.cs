/*
 * Shows a panel for levelling up one selected skill and runs the learning flow when its learn
 * button is clicked. Create builds the panel from a UI prefab and fills it through InfoUpdate,
 * which reads the selected SkillItemElement, the skill data and the player's job experience.
 * Button clicks arrive through OnChildClick, which starts OnClickTask, and the isClickEnable flag
 * keeps a second click from starting another LearnTask or Close while one is running. LearnTask
 * checks requirements, asks for confirmation, calls the server to learn the skill, updates
 * shortcuts and finally reports through the m_Result callback. OnOffEvent subscribers are told
 * when this panel gives up input (false) or hands it back (true).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特技学習ウインドウ
/// </summary>
public class SkillLevelUpWindow : UiPanelControl
{
    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField]
    private UILabel m_TitleLabel;

    /// <summary>
    /// 学習ボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel m_LearnButtonLabel;

    /// <summary>
    /// 戻るボタンラベル
    /// </summary>
    [SerializeField]
    private UILabel m_BackButtonLabel;

    /// <summary>
    /// 特技詳細テキストラベル
    /// </summary>
    [SerializeField]
    private UILabel m_SkillDetailLabel;

    /// <summary>
    /// 特技名テキストラベル
    /// </summary>
    [SerializeField]
    private UILabel m_SkillNameLabel;
    /// <summary>
    /// 特技レベルテキストラベル
    /// </summary>
    [SerializeField]
    private UILabel m_SkillLevelLabel;
    /// <summary>
    /// 消費sp特技レベルテキストラベル
    /// </summary>
    [SerializeField]
    private UILabel m_SkillSpLabel;
	/// <summary>
	/// 特技レベルテキスト
	/// </summary>
	[SerializeField]
	private UILabel m_SkillLvTextLabel;
    /// <summary>
    /// 特技アイコンテクスチャ
    /// </summary>
    [SerializeField]
    private UISprite m_SkillTexture;
    /// <summary>
    /// 説明ウィンドウオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject m_DetailWindow;

    /// <summary>
    /// 所持Exp
    /// </summary>
    [SerializeField]
    private UILabel m_PossessionJexpLabel;
    /// <summary>
    /// 所持Exp文字列
    /// </summary>
    [SerializeField]
    private UILabel m_PossessionJexpTextLabel;
    /// <summary>
    /// 必要Exp
    /// </summary>
    [SerializeField]
    private UILabel m_NeedJexpLabel;
    /// <summary>
    /// 必要Exp文字列
    /// </summary>
    [SerializeField]
    private UILabel m_NeedJexpTextLabel;

    /// <summary>
    /// 選択スキル
    /// </summary>
    private SkillItemElement m_SelectSkill;

    /// <summary>
    /// 職業ID
    /// </summary>
    private int job_id;

    /// <summary>
    /// 演出リザルト
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result;

    /// <summary>
    /// クリック処理中か
    /// </summary>
    private bool isClickEnable;

    /// <summary>
    /// 開閉処理デリゲート
    /// </summary>
    public delegate void OnOffEventHandler(bool enable);

    /// <summary>
    /// 開閉処理イベント
    /// </summary>
    public event OnOffEventHandler OnOffEvent
    {
        // Subscribers are stored in the private m_OnOffEvent; LearnTask raises it with false
        // before the confirmation dialog and with true whenever the flow hands control back to
        // this panel.
        add
        {
            m_OnOffEvent += value;
        }
        remove
        {
            m_OnOffEvent -= value;
        }
    }

    /// <summary>
    /// 開閉処理イベント
    /// </summary>
    private event OnOffEventHandler m_OnOffEvent;

    /// <summary>
    /// 選択しているスキルウィンドウ
    /// </summary>
    public SkillBranchWindow BranchWindow
    {
        // Set by the caller; when non-null, the cancel key of this panel's focus component hands
        // focus back to it (see SetFocus).
        get;
        set;
    }

    /// <summary>
    /// 選択スキル
    /// </summary>
    public SkillItemElement SelectSkill
    {
        get
        {
            return m_SelectSkill;
        }
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static SkillLevelUpWindow Create(System.Action<GameConstants.WindowResult> result, SkillItemElement nextEle)
    {
        // Init runs right after the component is fetched, so m_Result and the skill labels are
        // already set when the caller receives the window.
        SkillLevelUpWindow window = CommonApiBase.CreateUi("System/SkillLevelUpWindow", "SkillLevelUpWindow").GetComponent<SkillLevelUpWindow>();
        window.Init(result, nextEle);
        return window;
    }

    /// <summary>
    /// 生成
    /// </summary>
    public static SkillLevelUpWindow Create(System.Action<GameConstants.WindowResult> result)
    {
        // This overload sets only the callback and does not call Init, so InfoUpdate must be
        // called before the labels show a skill or LearnTask can use m_SelectSkill.
        SkillLevelUpWindow window = CommonApiBase.CreateUi("System/SkillLevelUpWindow", "fall_through_SkillLevelUpWindow").GetComponent<SkillLevelUpWindow>();
        window.m_Result = result;
        // Hides the back button's parent object and moves the learn button's parent to local x 0,
        // so the panel offers a single button.
        window.m_BackButtonLabel.transform.parent.gameObject.SetActive(false);
        TransformExtend.SetLocalPosX(window.m_LearnButtonLabel.transform.parent, 0.0f);
        return window;
    }

    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Static captions are loaded from StringTable, with a colon appended to the two experience
        // captions.
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_LEARNING_TITLE_LABEL);
        m_LearnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_LEARNING_LEARNING_BUTTON_LABEL);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_COMMON_BUTTON_BACK);
        m_NeedJexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_LEARNING_NEED_JEXP) + ":";
        m_PossessionJexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_POSSESSION_JEXP) + ":";
        // SetFocus registers the learn and back buttons with the focus system; ReqFocus later
        // re-requests that same component.
        SetFocus();
    }

    /// <summary>
    /// 初期表示
    /// </summary>
    /// <param name="result"></param>
    /// <param name="nextEle"></param>
    private void Init(System.Action<GameConstants.WindowResult> result, SkillItemElement nextEle)
    {
        m_Result = result;
        InfoUpdate(nextEle);
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void InfoUpdate(SkillItemElement nextEle)
    {
        // m_SelectSkill must be assigned first, because DetailTextSet reads it.
        m_SelectSkill = nextEle;
        m_SkillDetailLabel.text = DetailTextSet();
        m_SkillNameLabel.text = m_SelectSkill.japanese_name;
        m_SkillLevelLabel.text = m_SelectSkill.skill_level.ToString();
        // The SP label is shown only when charge0_normal_skill_id resolves in skillData; the
        // format string then receives consume_skill_point as its argument.
        SkillElement elem = GlobalResources.GLOBAL_RESOURCES.skillData.find(m_SelectSkill.charge0_normal_skill_id);
        if (elem != null)
        {
            m_SkillSpLabel.enabled = true;
            m_SkillSpLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_UI_SP_LABEL), elem.consume_skill_point);
        }
        else
        {
            m_SkillSpLabel.enabled = false;
        }

        AtlasResources.inst.SetSkillSpriteAtlas(m_SkillTexture, m_SelectSkill.icon_texture_name);

        // Needed and held job experience are only displayed here; the comparison between them
        // happens in LearnTask.
        m_NeedJexpLabel.text = (nextEle.costPoint.ToString());
        int JobExp = PlayerController.inst.playerStatus.jobExperience;

        // job_id is cached for LearnTask, which sends it to ModifyJobStrageInfo and matches it
        // against job storage entries.
        job_id = SkillWindowManager.m_inst.NumJobNo;

        m_PossessionJexpLabel.text = "のこり:" + JobExp.ToString();
        // This overwrites the caption set in Awake, using a full-width colon instead of ':'.
        m_PossessionJexpTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_POSSESSION_JEXP) + "：";

        SkillItemElement.SkillTrigger trigger = (SkillItemElement.SkillTrigger)m_SelectSkill.trigger;
        // The detail window's collider accepts input only for ACTIVE trigger skills; for any other
        // trigger it is disabled.
        m_DetailWindow.GetComponent<Collider>().enabled = (trigger == SkillItemElement.SkillTrigger.ACTIVE);

    }

    /// <summary>
    /// 詳細テキストセット
    /// </summary>
    public string DetailTextSet()
    {
        // The text is the level-up condition followed directly by the description, with no
        // separator added here.
        string detailText = string.Empty;
        SkillDescription skillDescription = new SkillDescription(m_SelectSkill);
        detailText += skillDescription.GetLevelUpCondition();
        detailText += skillDescription.GetDescriptionText();
        return detailText;
    }

    /// <summary>
    /// 習得時処理
    /// </summary>
    private IEnumerator LearnTask()
    {
        // An empty errorStringTable means every check passed. The checks run in order and each
        // failing one overwrites the message, so only the last failure is shown: with limitLv 30
        // at level 25 and costPoint 120 against 100 job experience, the job-experience message
        // wins.
        string errorStringTable = string.Empty;
        SkillItemData skillItemData = GlobalResources.GLOBAL_RESOURCES.skillItemData;
        // Shortcut slots are looked up before any server call, from all skill-tree entries of the
        // skill's level-one item, so slots holding any level of this skill are updated later.
        SkillItemElement firstElement = skillItemData.GetLevelOneSkill(m_SelectSkill.skill_item_no);
        List<SkillItemElement> first_eles = SkillWindowManager.m_inst.GetSkillTreeNodeSkill(firstElement.skill_item_no);
        List<int> skillIndexs = ShortCutManager.m_inst.myCharaShortcut.GetSkillIndexs(first_eles);
        #region Lvが足りているか
        if (m_SelectSkill.limitLv > PlayerController.inst.playerStatus.level)
        {
            errorStringTable = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_ERROR_LIMIT1);
        }
        #endregion
        #region 前提スキルを覚えているか
        // Any non-null result from GetPreconditionSkill is treated as an unmet prerequisite, and
        // its name and level are inserted into the error format.
        SkillItemElement need = SkillWindowManager.m_inst.GetPreconditionSkill(m_SelectSkill.precondition_skill_item_no);
        if (need != null)
        {
            errorStringTable = string.Format(StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_UI_MSTART_ERROR),
                string.Concat(new object[] { need.japanese_name, Module.gwo<string>(4283485795u), need.skill_level, Module.gwo<string>(1283031023u) }));
        }
        #endregion
        #region 勉強ポイントは足りているか
        if (m_SelectSkill.costPoint > PlayerController.inst.playerStatus.jobExperience)
        {
            errorStringTable = StringTable.GetStringTable(StringTable.TableData.MAGIC_SKILL_ERROR_LIMIT2);
        }
        #endregion

        if (errorStringTable != string.Empty)
        {
            // The panel is hidden while the warning is shown and reactivated in the dialog's
            // callback.
            gameObject.SetActive(false);
            OkWindowExec.Create(success =>
            {
                gameObject.SetActive(true);
                // isClickEnable is reset after the error dialog so LearnButton and BackButton
                // clicks are handled again.
                this.isClickEnable = false;
                if (m_OnOffEvent != null)
                {
                    m_OnOffEvent(true);
                }
            },
            StringTable.GetStringTable(StringTable.TableData.COMMON_INFO_TEXT_WARNING),
            errorStringTable);
            yield break;
        }

        // The flag is cleared and subscribers are told to disable their input before the
        // confirmation dialog opens.
        this.isClickEnable = false;
        if (m_OnOffEvent != null)
        {
            m_OnOffEvent(false);
        }

        // yes_no stays null until the dialog's callback runs; the loop below yields one frame at a
        // time until it has a value.
        bool? yes_no = null;
        YesNoExec.Create(isYes =>
        {
            yes_no = isYes;
        },
        StringTable.GetStringTable(StringTable.TableData.COMMON_INFO_TEXT_WARNING),
        StringTable.GetStringTable(StringTable.TableData.MAGIC_GAINSKILL_CONFIRM) + System.String.Format(StringTable.GetStringTable(StringTable.TableData.MAGIC_GAINSKILL_CONFIRM_2), m_SelectSkill.japanese_name, m_SelectSkill.skill_level));

        while (true)
        {
            if (!yes_no.HasValue)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }
        // On No, subscribers get input back and the panel stays open with the same skill.
        if (!yes_no.Value)
        {
            this.isClickEnable = false;
            if (m_OnOffEvent != null)
            {
                m_OnOffEvent(true);
            }

            yield break;
        }


        // The connect dialog stays up across the server calls and is removed on each exit path
        // before a result dialog is shown.
        CommonUtilBase.CreateConnectDialog();
        ServerApiResult s_result = ServerApiResult.NONE;

        yield return CommonApi.LerningSkillLernStart(res =>
        {
            s_result = res;
        }, m_SelectSkill.skill_item_no);

        // Any result other than SUCCESS, including NONE if the callback never ran, ends the flow
        // with a message and then Close, which reports WINDOW_STATUS_CANCEL.
        if (s_result != ServerApiResult.SUCCESS)
        {
            CommonUtilBase.DeleteConnectDialog();
            OkWindowExec.Create(normal =>
            {
                Close();
            },
            StringTable.GetStringTable(StringTable.TableData.COMMON_INFO_TEXT_WARNING),
            StringTable.GetStringTable(StringTable.TableData.MAGIC_GAINSKILL_END_1));
            yield break;
        }

        UISoundManager.PlaySound(UISoundManager.SoundType.SkillLearn);

        // The result of ModifyJobStrageInfo is ignored; the flow continues whatever it returns.
        yield return CommonApi.ModifyJobStrageInfo(res =>
        {
        }, job_id, m_SelectSkill.skill_item_no);

        // isMaster becomes true when a job storage entry for job_id names, as master_skillitem_no,
        // one of the entries returned for level skill_level - 1; for a level 3 skill that is level
        // 2.
        List<SkillItemElement> _eles = SkillWindowManager.m_inst.FindTargetLevelSkill(m_SelectSkill.skill_item_no, m_SelectSkill.skill_level - 1);
        bool isMaster = false;
        yield return CommonApi.GetJobStrageList(res =>
        {
            foreach (JobStrageRespons.JobStrageInfo info in res)
            {
                if (_eles.Find(item => item.skill_item_no == info.master_skillitem_no) != null)
                {
                    if (job_id == info.job_no)
                    {
                        isMaster = true;
                    }
                }
            }
        });


        #region ショートカット登録、セーブ！
        // As in InfoUpdate, elem may be null. A skill with no entry in skillData gets no
        // shortcut update here.
        SkillElement elem = GlobalResources.GLOBAL_RESOURCES.skillData.find(m_SelectSkill.charge0_normal_skill_id);
        if (elem != null)
        {
            SkillInfo skillInfo = new SkillInfo(m_SelectSkill.japanese_name, m_SelectSkill.limitLv, elem.consume_skill_point, m_SelectSkill.icon_texture_name);
            skillInfo.skillNo = elem.skill_no;
            skillInfo.skillItemNo = m_SelectSkill.skill_item_no;
            SkillShortcutData skillShortcutData = new SkillShortcutData(new SkillInstance(m_SelectSkill), skillInfo);
            foreach (var skillIndex in skillIndexs)
            {
                ShortCutManager.m_inst.ShortcutSave<SkillShortcutData>(skillShortcutData, ShortcutKind.Skill, skillIndex, m_SelectSkill.skill_item_no.ToString());
            }
        }
        // Shortcut buttons are refreshed even when elem is null and nothing was saved.
        ShortCutManager.m_inst.ShortCutButtonUpdate();
        #endregion

        // The master case reports WINDOW_CLOSE and destroys the panel directly; the other case
        // goes through Close, which reports WINDOW_STATUS_CANCEL.
        if (isMaster)
        {
            CommonUtilBase.DeleteConnectDialog();
            OkWindowExec.Create(master =>
            {
                m_Result(GameConstants.WindowResult.WINDOW_CLOSE);
                GameObject.Destroy(gameObject);
            },
            StringTable.GetStringTable(StringTable.TableData.COMMON_INFO_TEXT_WARNING),
            StringTable.GetStringTable(StringTable.TableData.MAGIC_GAINSKILL_END_2));
        }
        else
        {
            CommonUtilBase.DeleteConnectDialog();
            OkWindowExec.Create(normal =>
            {
                Close();
            },
            StringTable.GetStringTable(StringTable.TableData.COMMON_INFO_TEXT_WARNING),
            StringTable.GetStringTable(StringTable.TableData.MAGIC_GAINSKILL_END_1));
        }

        yield break;
    }

    /// <summary>
    /// 閉じる処理
    /// </summary>
    public void Close()
    {
        // m_Result is invoked without a null check, so every creation path must supply a callback
        // before Close runs.
        m_Result(GameConstants.WindowResult.WINDOW_STATUS_CANCEL);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 子ボタンクリック時の処理
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Each click starts its own coroutine; the isClickEnable check in OnClickTask keeps
        // overlapping clicks from running twice.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// パッドによる押下
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        // Buttons are matched by GameObject name, so renaming LearnButton or BackButton in the
        // prefab stops them from being handled here.
        string componentName = component.name;
        switch (componentName)
        {
            case "LearnButton":
                if (!isClickEnable)
                {
                    isClickEnable = true;
                    // Yielding the nested enumerator runs LearnTask inside this coroutine, so this
                    // case finishes only after LearnTask ends.
                    yield return LearnTask();
                }
                break;

            case "BackButton":
                if (!isClickEnable)
                {
                    isClickEnable = true;
                    Close();
                }
                break;
        }

    }

    /// <summary>
    /// パッドによる戻る
    /// </summary>
    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists; unlike BackButton, this path
        // neither checks nor sets isClickEnable.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }
        Close();
    }

    private UIFocusableComponent m_FocusCom;

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Normal, gameObject);
        // Cancel on this panel's focus component returns focus to BranchWindow when one is set and
        // otherwise does nothing.
        m_FocusCom.onCancelKeyAction = () =>
        {
            if (BranchWindow != null)
            {
                BranchWindow.ReqFocus();
            }
        };
    }

    /// <summary>
    /// フォーカスする子を取得
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        // Focus order is the learn button, then the back button; both are the labels' parent
        // objects, the same objects the single-button Create hides or moves.
        focusObjs.Add(m_LearnButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);

        return focusObjs;
    }

    /// <summary>
    /// フォーカスを要求する
    /// </summary>
    public void ReqFocus()
    {
        // Re-requests focus for the component built in SetFocus, for callers that return to this
        // panel.
        UIFocusManager.RequestFocus(m_FocusCom);
    }
}
