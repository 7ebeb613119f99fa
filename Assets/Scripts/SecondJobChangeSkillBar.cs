/*
 * A scroll-list row for one skill node: assigning SkillNode fills the icon, frame and name label,
 * and Select or NonSelect switch the background's tint and sprite using values from the base
 * class.
 */
using UnityEngine;

public class SecondJobChangeSkillBar : ScrollBarBase
{
    private SkillTreeNodeElement m_SkillNode;
    public SkillTreeNodeElement SkillNode
    {
        get { return m_SkillNode; }
        set
        {
            m_SkillNode = value;
            // The icon's atlas is set first because the frame copies it on the next line, so the
            // frame's sprite is looked up in that same atlas.
            AtlasResources.inst.SetSkillSpriteAtlas(m_Icon, value.skillItem.icon_texture_name);
            m_Frame.atlas = m_Icon.atlas;
            m_Frame.spriteName = NMHDNBNOHOM.MLELMMCGMAP;
            NameLabel.text = value.skillItem.japanese_name;
        }
    }

    [SerializeField]
    private UISprite m_Icon;

    public UISprite Icon
    {
        get { return m_Icon; }
        set { m_Icon = value; }
    }

    [SerializeField]
    private UISprite m_Frame;

    [SerializeField]
    private UISprite m_BackSprite;

    private void Start()
    {
        this.GetPanelRange();
    }

    private void Update()
    {

    }

    public void Select()
    {
        m_BackSprite.color = (Color)SELECT_COLOR;
        m_BackSprite.spriteName = SELECT_SPRITE;
    }

    public void NonSelect()
    {
        m_BackSprite.color = (Color)NON_SELECT_COLOR;
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
    }
}
