/*
 * Shows one inventory bag entry as a selectable row in a scrolling list built on ScrollBarBase.
 * Setting Item looks up that item's data and fills in the icon, name and count. Select and
 * NonSelect swap the background sprite and color to mark the highlighted row.
 */
using UnityEngine;


public class EvolutionDungeonItemBar : ScrollBarBase
{
    private const string WAKU_WHITE = "waku";
    private const string WAKU_BLUE = "waku_blue";
    private InventoryListResponsePacket.Bag m_Item;

    [SerializeField]
    private UISlicedSprite m_BackSprite = null;
    [SerializeField]
    private UISprite m_IconSprite = null;
    [SerializeField]
    private UISprite m_IconWaku = null;
    [SerializeField]
    private UILabel m_CountLabel = null;

    public UISprite Icon { get { return this.m_IconSprite; } set { this.m_IconSprite = value; } }
    public UISprite IconWaku { get { return this.m_IconWaku; } set { this.m_IconWaku = value; } }

    public InventoryListResponsePacket.Bag Item
    {
        get
        {
            return this.m_Item;
        }
        set
        {
            this.m_Item = value;

            // The lookup result is stored back on the bag and used without a check, so the item
            // number must exist in the item data.
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(value.itemNo);
            m_Item.itemElement = itemElement;
            AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
            this.m_IconSprite.enabled = true;
            this.m_NameLabel.text = itemElement.jpName;
            // The count text comes from a localized format string, with the item count as its
            // argument.
            this.m_CountLabel.text = string.Format(Module.gwl<string>(2000130676u), value.itemCount);
            this.m_IconWaku.enabled = true;
        }
    }

    void Start()
    {
        // Reads the panel range from the base class when the component starts.
        this.GetPanelRange();
    }

    void Update()
    {
    }

    public void Select()
    {
        this.m_BackSprite.spriteName = SELECT_SPRITE;
        this.m_BackSprite.color = SELECT_COLOR;
    }

    public void NonSelect()
    {
        this.m_BackSprite.spriteName = NON_SELECT_SPRITE;
        this.m_BackSprite.color = NON_SELECT_COLOR;
    }
}
