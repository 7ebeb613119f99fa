/*
 * Displays one guild active skill as a clickable icon and forwards its clicks to another object.
 * InitInfo stores the click target, the message name and the skill element, then loads the skill's
 * icon atlas. SelectExec tints the frame and shows the skill name. OnClick sends this component
 * under the stored message name. ResetInfo restores the default sprites and drops the target, so
 * later clicks send nothing. InitInfo must run before SelectExec(true), because that call reads
 * the skill element.
 */
using UnityEngine;

public class GuildStatusActiveSkillIcon : MonoBehaviour
{
    private readonly string DEFAULT_FRAME_SPRITE = "guild_skill0";
    private readonly string DEFAULT_ICON_SPRITE = "common_btn_try_on";

    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 255);

    [SerializeField]
    private UISprite m_SkillFrameSprite;
    [SerializeField]
    private UISprite m_SkillIconSprite;
    [SerializeField]
    private UILabel m_SkillNameLabel;

    private GameObject m_eventSendObj = null;
    private string m_eventName = string.Empty;
    private GuildSkillElement m_skill_element = null;

    public void InitInfo(GameObject _eventSendObj, string _eventName, GuildSkillElement _skill_element)
    {
        m_eventSendObj = _eventSendObj;
        m_eventName = _eventName;
        m_skill_element = _skill_element;

        AtlasResources.inst.SetSkillSpriteAtlas(m_SkillIconSprite, m_skill_element.icon_path);
        // The frame keeps its current sprite name but now resolves it from the icon's atlas, so
        // the two sprites draw from one atlas.
        m_SkillFrameSprite.atlas = m_SkillIconSprite.atlas;
    }

    public void ResetInfo()
    {
        m_SkillIconSprite.atlas = AtlasResources.inst.novice_atlas1;
        m_SkillIconSprite.spriteName = DEFAULT_ICON_SPRITE;

        m_SkillFrameSprite.atlas = AtlasResources.inst.novice_atlas1;
        m_SkillFrameSprite.spriteName = DEFAULT_FRAME_SPRITE;

        m_SkillNameLabel.text = string.Empty;

        m_eventSendObj = null;
        m_eventName = string.Empty;
        m_skill_element = null;
    }

    public void SelectExec(bool _select)
    {
        if (_select)
        {
            // Throws if ResetInfo ran or InitInfo never did, since the skill element is null then.
            m_SkillNameLabel.text = m_skill_element.skill_name;
            m_SkillFrameSprite.color = SELECT_COLOR;
        }
        else
        {
            // Deselecting only restores the white tint; the name label keeps the last selected
            // skill's text.
            m_SkillFrameSprite.color = NON_SELECT_COLOR;
        }
    }

    private void OnClick()
    {
        if (m_eventSendObj != null)
        {
            // DontRequireReceiver avoids an error when no receiver has a method by that name.
            m_eventSendObj.SendMessage(m_eventName, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
