/*
 * One row in the job list. Setting element shows the job's name and picks a frame sprite from the
 * job id, and isSelect toggles a highlight sprite. A click raises onClick with the row's element
 * so the owning panel can react.
 */
using UnityEngine;

/// <summary>
/// 職業選択用バー
/// </summary>
public class JobSelectBar : ScrollBarBase
{
    [SerializeField]
    private UISprite _frameSprite;
    private UISprite frameSprite { get { return this._frameSprite; } }

    [SerializeField]
    private UISprite _selectSprite;
    private UISprite selectSprite { get { return this._selectSprite; } }

    private JobElement _element;

    /// <summary>
    /// 選択クリック
    /// </summary>
    private JobSelectPanel.JobSelectEvent _onClick = new JobSelectPanel.JobSelectEvent();
    public JobSelectPanel.JobSelectEvent onClick { get { return this._onClick; } }

    /// <summary>
    /// 職業エレメント
    /// </summary>
    public JobElement element
    {
        get { return this._element; }
        set
        {
            this._element = value;
            this.m_NameLabel.text = this._element.name;
            if(this._element != null)
            {
                // The sprite name ends in the job id, so id 3 gives "AL_01_LeftFrame_3"; the
                // frame's atlas must contain a sprite with that name.
                this.frameSprite.spriteName = "AL_01_LeftFrame_" + this._element.id;
            }
        }
    }

    private bool _isSelect;
    public bool isSelect
    {
        get { return this._isSelect; }
        set
        {
            this._isSelect = value;
            // isSelect only enables or disables the highlight sprite and leaves the frame
            // unchanged.
            if(value == false)
            {
                this.selectSprite.enabled = false;
                return;
            }

            this.selectSprite.enabled = true;
        }
    }

    private void OnClick()
    {
        this.onClick.Invoke(element);
    }

    private void OnDestroy()
    {
        this.frameSprite.atlas = null;
    }
}
