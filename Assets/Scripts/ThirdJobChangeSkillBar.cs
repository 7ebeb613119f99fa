/*
 * Displays one skill tree node as a scroll-bar row: assigning SkillNode loads the skill icon,
 * gives the frame the same atlas and fills the name label, while Select and NonSelect swap the
 * background sprite and color between base-class values.
 */
using UnityEngine;

public class ThirdJobChangeSkillBar : ScrollBarBase
{
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private UISprite m_Frame;
    [SerializeField]
    private UISprite m_BackSprite;
    
    private SkillTreeNodeElement m_SkillNode;

    public SkillTreeNodeElement SkillNode
    {
        get
        {
            return m_SkillNode;
        }
        set
        {
            m_SkillNode = value;
            // The setter reads value.skillItem, so a null node throws here.
            AtlasResources.inst.SetSkillSpriteAtlas(m_Icon, value.skillItem.icon_texture_name);
            // This must run after SetSkillSpriteAtlas so the frame gets the atlas it just chose.
            m_Frame.atlas = m_Icon.atlas;
            m_Frame.spriteName = "";
            NameLabel.text = value.skillItem.japanese_name;
        }
    }

    public UISprite Icon
    {
        get
        {
            return m_Icon;
        }
        set
        {
            m_Icon = value;
        }
    }

    private void Start()
    {
        GetPanelRange();
    }

    public void Select()
    {
        m_BackSprite.color = SELECT_COLOR;
        m_BackSprite.spriteName = SELECT_SPRITE;
    }

    public void NonSelect()
    {
        m_BackSprite.color = NON_SELECT_COLOR;
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
    }
}
