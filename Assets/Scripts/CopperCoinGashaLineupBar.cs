/*
 * Represents one entry in the lineup list, with serialized UI parts for the name, status lines,
 * rarity, new belt, star sprites and an item icon. Awake collects the star sprites under the rank
 * grid and creates the ItemIcon, so it must run before ShowStarIcon, SetItemIcon or SetPetIcon is
 * called. An initializer then fills the bar and stores its element and kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class CopperCoinGashaLineupBar : MonoBehaviour
{
    public static readonly string BAR_RES_PATH = "Gasha/CopperCoinGasha/Prefabs/CopperCoinGashaLineupBar";
    public static readonly string NORMAL_WAKU_ICON = "land_icon_common_1";
    public static readonly string AVATER_WAKU_ICON = "land_icon_avater_1";
    [SerializeField]
    private UISprite m_back_sprite;
    [SerializeField]
    private UILabel m_name_label;
    [SerializeField]
    private UILabel m_status_label1;
    [SerializeField]
    private UILabel m_status_label2;
    [SerializeField]
    private UILabel m_rarity_label;
    [SerializeField]
    private UIGrid m_rank_root;
    [SerializeField]
    private UISprite m_new_belt_sprite;
    [SerializeField]
    private GameObject m_ItemIconRoot;
    /// <summary>
    /// Filled in Awake from the rank grid's children in child order, and null until Awake runs.
    /// </summary>
    private List<UISprite> m_star_icon_list;
    private ItemElement m_element;
    private CopperCoinGashaWindow.LineupBarKind m_kind;
    private ItemIcon itemIcon;

    public UILabel name_label => this.m_name_label;

    public UILabel status_label1 => this.m_status_label1;

    public UILabel status_label2 => this.m_status_label2;

    public UILabel rarity_label => this.m_rarity_label;

    public List<UISprite> star_icon_list => this.m_star_icon_list;

    public ItemElement element
    {
        get => m_element;
        set => m_element = value;
    }

    public CopperCoinGashaWindow.LineupBarKind kind
    {
        get => m_kind;
        set => m_kind = value;
    }

    public bool is_new
    {
        set => this.m_new_belt_sprite.gameObject.SetActive(value);
    }

    private void Awake()
    {
        Transform rankRoot = this.m_rank_root.transform;
        this.m_star_icon_list = new List<UISprite>();
        for (int i = 0; i < rankRoot.childCount; i++)
        {
            GameObject starObject = rankRoot.GetChild(i).gameObject;
            this.m_star_icon_list.Add(starObject.GetComponent<UISprite>());
            // Stars start hidden, and ShowStarIcon turns on only the ones it needs.
            starObject.SetActive(false);
        }

        this.itemIcon = ItemIcon.Create(this.m_ItemIconRoot.transform);
    }

    public void ChangeColor(bool is_select)
    {
        if (is_select)
        {
            this.m_back_sprite.spriteName = "land_taiban_prisence";
            this.m_back_sprite.color = new Color32(0x54, 0xff, 0, 0x50);
        }
        else
        {
            this.m_back_sprite.spriteName = "land_taiban";
            this.m_back_sprite.color = new Color32(0xff, 0xff, 0xff, 0xff);
        }
    }

    public void ShowStarIcon(int rank)
    {
        // The icon index picks the star sprite, and the star count is what remains of the rank
        // after LankDispMax per index step, so c = rank − LankDispMax × kind. That count must not
        // exceed the number of star sprites, or the list indexer throws.
        var kind = ItemData.CalcRankIconIndex(rank);
        var c = rank - ItemData.LankDispMax * kind;
        // Every star is hidden first, so a lower rank than the previous call leaves no stale stars
        // lit.
        for (int i = 0; i < m_star_icon_list.Count; ++i)
        {
            m_star_icon_list[i].gameObject.SetActive(false);
        }
        // Rank 0 shows no stars at all.
        if (rank == 0)
        {
            return;
        }
        for (int i = 0; i < c; ++i)
        {
            m_star_icon_list[i].gameObject.SetActive(true);
            m_star_icon_list[i].spriteName = ItemData.LankIconName[kind];
        }
    }

    public void SetItemIcon(ItemElement itemInfo)
    {
        itemIcon.SetItemInfo(itemInfo);
    }

    public void SetPetIcon(PetsElement petInfo)
    {
        itemIcon.SetPetIcon(petInfo);
    }
}
