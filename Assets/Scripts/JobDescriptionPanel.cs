/*
 * Shows a job's name and description, and scrolls the description panel back to its start each
 * time a job is set.
 */
using UnityEngine;

/// <summary>
/// 職業説明パネル
/// </summary>
public class JobDescriptionPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel _jobNameLabel;
    private UILabel jobNameLabel { get { return this._jobNameLabel; } }

    [SerializeField]
    private UILabel _jobDescriptionLabel;
    private UILabel jobDescriptionLabel { get { return this._jobDescriptionLabel; } }
    
    [SerializeField]
    private UIDraggablePanel _dragPanel;
    private UIDraggablePanel dragPanel { get { return this._dragPanel;  } }

    /// <summary>
    /// 職業情報設定
    /// </summary>
    /// <param name="element"></param>
    public void SetJobInfo(JobElement element)
    {
        // 職業名
        this.jobNameLabel.text = element.name;

        string description = element.descript;
        // Removes Environment.NewLine sequences so that line breaks come from the label's own
        // wrapping; where NewLine is "\r\n", a lone "\n" is left in place.
        description = description.Replace(System.Environment.NewLine, string.Empty);

        // 職業説明
        this.jobDescriptionLabel.text = description;
        this.dragPanel.ResetPosition();
    }
}
