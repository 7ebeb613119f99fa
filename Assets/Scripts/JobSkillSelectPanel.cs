/*
 * Shows the skills a job can learn as a grid of icons, with the selected skill's name and
 * description. SetSkills reuses pooled icons the same way the job list does: it creates icons from
 * the prefab loaded in Awake and hides the extra ones. It then selects the first skill, or clears
 * the text when the list is empty. An icon click is only passed on through onClickSkillIcon; the
 * selection changes only when SetSelect is called.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 覚えられるスキルを選ぶパネル
/// </summary>
public class JobSkillSelectPanel : MonoBehaviour
{
    /// <summary>
    /// スキル選択イベント
    /// </summary>
    public class SkillClickEvent : UnityEngine.Events.UnityEvent<SkillTreeNodeElement>
    {

    }

    /// <summary>
    /// Created in Awake, so subscribers must attach after Awake has run.
    /// </summary>
    public SkillClickEvent onClickSkillIcon { get; private set; }
    
    /// <summary>
    /// 選択されているスキル
    /// </summary>
    public SkillTreeNodeElement selectedSkillElement { get; private set; }

    [SerializeField]
    private UILabel _titleLabel;
    private UILabel titleLabel { get { return this._titleLabel; } }

    [SerializeField]
    private UILabel _descriptionLabel;
    private UILabel descriptionLabel { get { return this._descriptionLabel; } }

    [SerializeField]
    private UIDraggablePanel _iconDragPanel;
    private UIDraggablePanel iconDragPanel { get { return this._iconDragPanel; } }

    [SerializeField]
    private UIDraggablePanel _descriptionDragPanel;
    private UIDraggablePanel descriptionDragPanel { get { return this._descriptionDragPanel; } }

    [SerializeField]
    private UIGrid _iconRoot;
    private UIGrid iconRoot { get { return this._iconRoot; } }

    private List<JobChangeSkillIconBar> iconList { get; set; }
    public GameObject[] iconObjects
    {
        get
        {
            return this.iconList.ConvertAll<GameObject>(icon => icon.gameObject).ToArray();
        }
    }
    private JobChangeSkillIconBar iconPrefab { get; set; }

    void Awake()
    {
        this.onClickSkillIcon = new SkillClickEvent();

        this.iconList = new List<JobChangeSkillIconBar>();
        iconPrefab = Resources.Load<JobChangeSkillIconBar>("Prefab/UI/On_Tutorial_Occupation_SkillIconTabMenus");
    }

    private void OnClickIcon(SkillTreeNodeElement element)
    {
        this.onClickSkillIcon.Invoke(element);
    }

    /// <summary>
    /// 選択中スキルから説明文生成
    /// </summary>
    /// <param name="element">スキル情報</param>
    public void SetSelect(SkillTreeNodeElement element)
    {
        // element must not be null, because its skillItem is read for both the description and the
        // title.
        this.selectedSkillElement = element;
        // 説明文生成
        SkillDescription description = new SkillDescription(element.skillItem);

        // タイトル変更
        this.titleLabel.text = element.skillItem.japanese_name;
        // 本文変更
        this.descriptionLabel.text = description.GetDescriptionText();
        for (int i = 0; i < this.iconList.Count; i++)
        {
            var icon = this.iconList[i];
            // Reference comparison highlights only the icons holding this element; inactive icons
            // keep their old element and are compared as well.
            icon.isSelect = icon.element == element;
        }
        this.descriptionDragPanel.ResetPosition();
    }

    /// <summary>
    /// スキルアイコン設定
    /// </summary>
    /// <param name="skillList">スキル情報</param>
    public void SetSkills(List<SkillTreeNodeElement> skillList)
    {

        // Same pooling as the job list: 4 skills with 6 pooled icons hides icons 4 and 5, and 8
        // skills with 6 icons creates 2 more.
        int diff = skillList.Count - this.iconList.Count;
        if (diff > 0)
        {
            for (int i = 0; i < diff; i++)
            {
                JobChangeSkillIconBar icon = Instantiate(this.iconPrefab);
                icon.transform.SetParent(this.iconRoot.transform, false);
                // Subscribed only once, when the icon is created, so reused icons do not fire
                // twice.
                icon.onClick.AddListener(this.OnClickIcon);
                this.iconList.Add(icon);
            }
        }
        else if (diff < 0)
        {
            for (int i = skillList.Count; i < this.iconList.Count; i++)
            {
                JobChangeSkillIconBar icon = this.iconList[i];
                icon.gameObject.SetActive(false);
            }
        }

        int skillListCount = skillList.Count;
        for (int i = 0; i < skillListCount; i++)
        {
            JobChangeSkillIconBar icon = this.iconList[i];
            SkillTreeNodeElement skillElement = skillList[i];
            icon.gameObject.SetActive(true);
            icon.element = skillElement;
            // Clears highlights left over from a previous list; SetSelect below highlights the
            // first icon again.
            icon.isSelect = false;
        }

        this.iconRoot.repositionNow = true;

        // With an empty list nothing is selected, so the labels are blanked instead of still
        // showing the previous skill.
        if (skillList.Count <= 0)
        {
            this.selectedSkillElement = null;
            this.titleLabel.text = string.Empty;
            this.descriptionLabel.text = string.Empty;
        }
        else
        {
            // 1行目を選択中に
            this.SetSelect(this.iconList[0].element);
        }

        // 覚えられるスキルの並んでいるパネルをリセット
        this.iconDragPanel.ResetPosition();

        // Also needed for the empty case, where SetSelect was not called to reset this panel.
        this.descriptionDragPanel.ResetPosition();
    }
}
