/*
 * Shows one skill as a clickable icon with a frame. Assigning element loads the skill's icon
 * sprite and frame, and isSelect tints the frame. A click sends the assigned element through
 * onClick to whatever has subscribed, such as the skill select panel.
 */
using UnityEngine;

/// <summary>
/// スキルアイコンのバー
/// </summary>
public class JobChangeSkillIconBar : MonoBehaviour
{
    [SerializeField]
    private UISprite _iconSprite;

    [SerializeField]
    private UISprite _frameSprite;
    private UISprite iconSprite { get { return this._iconSprite; } }
    private UISprite frameSprite { get { return this._frameSprite; } }

    private SkillTreeNodeElement _element;

    /// <summary>
    /// 選択クリックイベント
    /// </summary>
    private JobSkillSelectPanel.SkillClickEvent _onClick = new JobSkillSelectPanel.SkillClickEvent();
    public JobSkillSelectPanel.SkillClickEvent onClick { get { return this._onClick; } }

    public SkillTreeNodeElement element
    {
        get { return this._element; }
        set
        {
            this._element = value;
            // The frame takes whatever atlas this helper just gave the icon, so icon and frame
            // always share an atlas. value must not be null, because skillItem is read from it.
            AtlasResources.inst.SetSkillSpriteAtlas(this.iconSprite, value.skillItem.icon_texture_name);
            this.frameSprite.atlas = this.iconSprite.atlas;
            this.frameSprite.spriteName = "AL_03_SkillFrame";
        }
    }

    private bool _isSelect;
    public bool isSelect
    {
        get { return this._isSelect; }
        set
        {
            this._isSelect = value;
            // Yellow marks the selected icon, and white restores the normal frame.
            this.frameSprite.color = value ? Color.yellow : Color.white;
        }
    }

    /// <summary>
    /// クリック時のコールバック
    /// </summary>
    private void OnClick()
    {
        // Sends the stored element, so listeners receive null if element was never assigned.
        this.onClick.Invoke(this.element);
    }
}
