/*
 * Shows one party member's name, level and job short name in the ranking detail window, and raises
 * onClick with that member when clicked.
 */
using UnityEngine;
using UnityEngine.Events;

public class DefenseRankingMemberBar : MonoBehaviour
{
    [SerializeField]
    private UILabel _nameLabel;
    [SerializeField]
    private UILabel _levelLabel;
    [SerializeField]
    private UILabel _jobNameLabel;

    private UILabel nameLabel
    {
        get
        {
            return this._nameLabel;
        }
    }

    private UILabel levelLabel
    {
        get
        {
            return this._levelLabel;
        }
    }

    private UILabel jobNameLabel
    {
        get
        {
            return this._jobNameLabel;
        }
    }

    private DefenseRanking.CharaInfo _element;
    public DefenseRanking.CharaInfo element
    {
        get
        {
            return this._element;
        }
        set
        {
            this._element = value;
            // A character_no of zero or less counts as an empty slot and blanks all three labels.
            if (_element.character_no > 0)
            {
                nameLabel.text = _element.name;
                levelLabel.text = "Lv." + _element.level;
                // A job ID that the lookup does not find leaves the job label empty.
                JobElement job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(this._element.job_no);
                jobNameLabel.text = (job != null) ? job.shortname : string.Empty;
            }
            else
            {
                nameLabel.text = string.Empty;
                levelLabel.text = string.Empty;
                jobNameLabel.text = string.Empty;
            }
        }
    }

    private DefenseRankingDetailWindow.MemberBarClickEvent _onClick = new DefenseRankingDetailWindow.MemberBarClickEvent();

    public DefenseRankingDetailWindow.MemberBarClickEvent onClick
    {
        get
        {
            return this._onClick;
        }
    }

    private void OnClick()
    {
        this.onClick.Invoke(this.element);
    }
}
