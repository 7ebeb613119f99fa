/*
 * Runs a preset selection screen. It builds a window under the UI root, lists one job per PvP
 * preset, and shows the chosen job's default skills played on an avatar preview. Choosing a job
 * starts a coroutine that loads the preview model and the first skill's effects. Clicking a skill
 * loads its effects if needed and then plays it, and Update keeps cycling through the list after
 * each attack ends. The shared isExecuting flag blocks job selection, skill clicks, OK, Cancel and
 * cycling while loading runs, and OK or Cancel passes the result to the Init callback and destroys
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PresetMode : MonoBehaviour
{
    /// <summary>
    /// Assigned only in CreateWindow, which Start calls first, so every panel property below reads
    /// through it and throws if used before Start.
    /// </summary>
    private PreviewPresetWindow window { get; set; }
    protected virtual SkillAvatarPreview avatarPreview { get { return window.avatarPreview; } }
    protected virtual PresetButtonPanel buttonPanel { get { return window.buttonPanel; } }
    protected virtual JobSkillSelectPanel skillPanel { get { return window.skillPanel; } }
    protected virtual JobDescriptionPanel descriptionPanel { get { return window.descriptionPanel; } }
    protected virtual PresetSelectPanel selectPanel { get { return window.selectPanel; } }
    public JobElement selectedJobElement { get; private set; }
    /// <summary>
    /// Throws a NullReferenceException until a job has been selected, because it dereferences
    /// selectedJobElement directly.
    /// </summary>
    public int selectedJobNo { get { return selectedJobElement.id; } }
    public PresetPvPElement selectedPreset { get; private set; }
    private List<SkillTreeNodeElement> currentSkillList { get; set; }
    /// <summary>
    /// Set only by InvokeSkill, so LoopSkillUpdate has no position to continue from and does not
    /// cycle until one skill has actually been played.
    /// </summary>
    private SkillTreeNodeElement lastInvokeSkill { get; set; }
    private HelpBookElement helpBookElement { get; set; }
    /// <summary>
    /// A skill in this list is played at once on click; any other skill first goes through
    /// SkillEffectLoadAndInvoke.
    /// </summary>
    private List<SkillTreeNodeElement> effectLoadedSkillList { get; set; }
    /// <summary>
    /// Non-null while a click-triggered load runs, which also pauses auto-cycling in
    /// LoopSkillUpdate.
    /// </summary>
    private Coroutine effectLoadTask { get; set; }
    private System.Action<bool, PresetPvPElement> resultAction { get; set; }
    private EffectManager effectManager { get { return SceneManager.effectManager; } }

    private bool visible
    {
        get
        {
            return window.visible;
        }

        set
        {
            window.visible = value;
        }
    }

    private bool isExecuting { get; set; }

    /// <summary>
    /// The object is parented with worldPositionStays false so it keeps its local transform under
    /// the UI root; call Init before OK or Cancel can fire, since both invoke resultAction.
    /// </summary>
    public static PresetMode Create()
    {
        var modeObj = new GameObject(Module.gwm<string>(4008756051u));
        modeObj.transform.SetParent(GameSystemBase.UIRoot.transform, false);
        return modeObj.AddComponent<PresetMode>();
    }

    public void Init(System.Action<bool, PresetPvPElement> resultAction)
    {
        this.resultAction = resultAction;
    }

    private void Awake()
    {
        currentSkillList = new List<SkillTreeNodeElement>();
        effectLoadedSkillList = new List<SkillTreeNodeElement>();
        CommonApiBase.AddDeleteUIObject(gameObject);
    }

    // Use this for initialization
    private void Start()
    {
        CreateWindow();

        List<PresetPvPElement> presetList = GlobalResources.GLOBAL_RESOURCES.presetPvPData.presetList;
        // Built index-aligned with presetList, so dispJobList[0] pairs with presetList[0] in the
        // first selection below.
        JobElement[] dispJobList = GetDispJobList(presetList);

        if(dispJobList != null)
        {
            selectPanel.SetPresetList(dispJobList, presetList.ToArray());
        }

        // Listeners are added before the first OnSelectJob so the panels' events are already
        // routed here.
        RegistEvent();

        // A normalized rect of (0,0,1,1) makes the preview camera cover the full viewport.
        avatarPreview.ResetPreviewCamera(new Rect(0f, 0f, 1f, 1f));

        if(dispJobList.Length > 0)
            OnSelectJob(dispJobList[0], presetList[0]);

        window.SetFocus();
    }

    private void Update()
    {
        LoopSkillUpdate();
    }

    private void OnDestroy()
    {
        UnregistEvent();
        // The window was parented to the UI root, not to this object, so it must be destroyed
        // explicitly.
        Destroy(window.gameObject);
    }

    protected virtual void CreateWindow()
    {
        var windowPrefab = Resources.Load(Module.gwn<string>(2790573353u));
        var newObj = (GameObject)Instantiate(windowPrefab);
        newObj.transform.SetParent(GameSystemBase.UIRoot.transform, false);

        window = newObj.GetComponent<PreviewPresetWindow>();
    }

    protected virtual void RegistEvent()
    {
        selectPanel.onSelectJob.AddListener(OnSelectJob);
        skillPanel.onClickSkillIcon.AddListener(OnClickSkillButton);
        buttonPanel.onOkayButtonClick.AddListener(OnClickOkayButton);
        buttonPanel.onCancelButtonClick.AddListener(OnClickCancelButton);

        window.onBackKey.AddListener(OnClickCancelButton);
    }

    protected virtual void UnregistEvent()
    {
        if (!window)
            return;

        if (selectPanel)
            selectPanel.onSelectJob.RemoveListener(OnSelectJob);

        if (skillPanel)
            skillPanel.onClickSkillIcon.RemoveListener(OnClickSkillButton);

        if (buttonPanel)
        {
            buttonPanel.onOkayButtonClick.RemoveListener(OnClickOkayButton);
        }

        if (avatarPreview)
        {
            // The preview is ended before its object is destroyed.
            avatarPreview.PreviewEnd();
            Destroy(avatarPreview.gameObject);
        }

        if (window)
            window.onBackKey.RemoveListener(OnClickCancelButton);
    }

    private JobElement[] GetDispJobList(List<PresetPvPElement> presetList)
    {
        var result = new List<JobElement>();

        //プリセットの取得
        foreach(var element in presetList) {
            // One entry per preset, so two presets with the same job_id give the same job twice.
            result.Add(GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(element.job_id));
        }

        return result.ToArray();
    }

    private void OnSelectJob(JobElement element, PresetPvPElement preset)
    {
        // Ignored while loading or before the preview model has finished loading, so a second
        // selection cannot overlap the first.
        if (isExecuting)
            return;

        if(!avatarPreview.ModelLoadEnd)
        {
            return;
        }

        if(effectLoadTask != null)
        {
            StopCoroutine(effectLoadTask);
            effectLoadTask = null;
        }
        isExecuting = true;
        // isExecuting is set before the panels update so no click can slip in before
        // PreviewLoadTask starts.
        currentSkillList = GetDispSkillList(element.id);
        selectPanel.SetSelect(element);
        selectedJobElement = element;
        selectedPreset = preset;
        descriptionPanel.SetJobInfo(element);

        skillPanel.SetSkills(currentSkillList);

        // Not stored in effectLoadTask, so a later skill click does not stop this coroutine.
        StartCoroutine(PreviewLoadTask(element, currentSkillList));
    }

    private void OnClickOkayButton()
    {
        if(isExecuting)
            return;

        resultAction(true, selectedPreset);
        Destroy(gameObject);
    }

    private void OnClickCancelButton()
    {
        if(isExecuting)
            return;

        isExecuting = true;
        resultAction(false, null);
        Destroy(gameObject);
    }

    private void OnClickSkillButton(SkillTreeNodeElement element)
    {
        if (isExecuting)
            return;

        skillPanel.SetSelect(element);

        if(effectLoadTask != null)
        {
            StopCoroutine(effectLoadTask);
            effectLoadTask = null;
        }

        // Already-loaded skills play immediately, while others load first and then play from the
        // coroutine.
        if(effectLoadedSkillList.Contains(element))
        {
            InvokeSkill(element);
        }
        else
        {
            effectLoadTask = StartCoroutine(SkillEffectLoadAndInvoke(element));
        }
    }

    private void InvokeSkill(SkillTreeNodeElement element)
    {
        if (avatarPreview.ModelLoadEnd)
        {
            if (element != null)
            {
                avatarPreview.StartSkill(element.skillItem, 0);
                lastInvokeSkill = element;
            }
        }
    }

    private void LoopSkillUpdate()
    {
        if(isExecuting)
        {
            return;
        }

        if (avatarPreview.isAttacking)
        {
            return;
        }

        if (currentSkillList == null)
        {
            return;
        }

        if (currentSkillList.Count == 0)
        {
            return;
        }

        if (effectLoadTask != null)
        {
            return;
        }

        if (lastInvokeSkill != null)
        {
            // The next skill is the following index, wrapping at the end; with 3 skills, index 2
            // gives 0 and index 0 gives 1.
            var index = currentSkillList.IndexOf(lastInvokeSkill);
            if (index >= 0)
            {
                int nextIndex;
                if (index + 1 == currentSkillList.Count)
                    nextIndex = 0;
                else
                    nextIndex = index + 1;

                OnClickSkillButton(currentSkillList[nextIndex]);
            }
        }
    }

    private List<SkillTreeNodeElement> GetDispSkillList(int jobNo)
    {
        var result = new List<SkillTreeNodeElement>();
        // The job id is narrowed to a byte, so an id of 257 would look up 1.
        var idArray = GlobalResources.GLOBAL_RESOURCES.jobDefaultSkillData.Find((byte)jobNo);
        if (idArray != null)
        {
            foreach (var item in idArray)
            {
                // List.Find returns null when no node has that skill_item_no, and that null is
                // still added at the id's position.
                var ele = ((List<SkillTreeNodeElement>)(GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList)).Find(delegate (SkillTreeNodeElement obj)
                {
                    return (obj.skillItem.skill_item_no == item);
                });

                result.Add(ele);
            }
        }

        return result;
    }

    IEnumerator PreviewLoadTask(JobElement element, List<SkillTreeNodeElement> skillList)
    {
        isExecuting = true;

        // The preview stays hidden until loading finishes and the final line shows it again.
        window.previewVisible = false;

        avatarPreview.PreviewStart(PlayerController.inst.GetAvatar);

        if(skillList.Count > 0)
        {
            // Effects are loaded before waiting on the model, and the connect dialog is shown only
            // for the model wait.
            yield return SkillEffectLoadTask(skillList[0]);

            CommonUtilBase.CreateConnectDialog();
            yield return new WaitUntil(() => avatarPreview.ModelLoadEnd);
            CommonUtilBase.DeleteConnectDialog();
        }

        // Auto-cycling and input stay blocked until the first skill's effects are in the loaded
        // list; only then, or when the job has no skills, is isExecuting cleared here.
        if(skillList.Count == 0)
        {
            isExecuting = false;
        }
        else if(effectLoadedSkillList.Contains(skillList[0]))
        {
            // Plays whatever the skill panel currently has selected after SetSkills, not
            // necessarily skillList[0].
            InvokeSkill(skillPanel.selectedSkillElement);
            isExecuting = false;
        }

        window.previewVisible = true;
    }

    IEnumerator SkillEffectLoadAndInvoke(SkillTreeNodeElement element)
    {
        isExecuting = true;
        yield return SkillEffectLoadTask(element);
        InvokeSkill(element);
        isExecuting = false;
        // Clearing the handle lets LoopSkillUpdate resume cycling after this skill's attack ends.
        effectLoadTask = null;
    }

    IEnumerator SkillEffectLoadTask(SkillTreeNodeElement element)
    {
        var itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
        var rightWeaponData = itemData.find(avatarPreview.PreviewModel.GetAvatar.rightweapon_id_org);
        // A weapon id with no item record is treated as weapon type 0, and the left hand is
        // handled the same way.
        var rightWeaponType = (rightWeaponData != null) ? rightWeaponData.ItemSubKindId : 0;
        var leftWeaponData = itemData.find(avatarPreview.PreviewModel.GetAvatar.leftweapon_id_org);
        var leftWeaponType = (leftWeaponData != null) ? leftWeaponData.ItemSubKindId : 0;
        var effectList = GetEffectElementsFromSkillTree(element, rightWeaponType, leftWeaponType);

        var graphicsType = SceneManager.inst.GetEffectQualityType(-1);
        var i = 0;
        for (i = 0; i < effectList.Count; i++)
        {
            // Each effect prefab load is awaited in turn, so the skill counts as loaded only after
            // the last one completes.
            yield return effectManager.LoadEffectPrehabStart(effectList[i], graphicsType);
        }

        // Added even if already present, and Contains checks are unaffected by duplicates.
        effectLoadedSkillList.Add(element);
    }

    static List<EffectElement> GetEffectElementsFromSkillTree(SkillTreeNodeElement skill, int right_weapon_type, int left_weapon_type)
    {
        var skillIds = skill.skillItem.GetSkillIds();

        // Derived skills depend on the right and left weapon types, so the same skill can need
        // different effects for different equipment.
        var skills = SkillElement.GetSkillElementsAddDeriveSkills(skillIds, right_weapon_type, left_weapon_type);
        return SkillElement.GetEffectsBySkills(skills);
    }
}
