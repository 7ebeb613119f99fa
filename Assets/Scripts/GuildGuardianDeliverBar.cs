/*
 * Drives one material-delivery row in a guild mission: SetParameter looks up the item, shows its
 * name and icon, and resets the count input, while ItemNo and ItemAmount report the chosen item
 * and quantity.
 */
using UnityEngine;

// ギルドミッション内　納品素材バーの制御
public class GuildGuardianDeliverBar : ScrollBarBase
{
    [SerializeField] CountInput m_CountInput;
    /// <summary> アイテムアイコン </summary>
    [SerializeField] UISprite m_IconSprite;

    /// <summary> 納品素材種類ID </summary>
    private int m_ItemNo;


    /// <summary> アイテム種類ID </summary>
    public int ItemNo { get { return m_ItemNo; } }
    /// <summary> 納品量 </summary>
    public int ItemAmount { get { return m_CountInput.NowCnt; } }

    /// <summary> 納品素材数増減　上矢印のゲームオブジェクトを返す </summary>
    public GameObject GetUpArrow { get { return m_CountInput.UpArrowObj; } }

    /// <summary> 納品素材数増減　下矢印のゲームオブジェクトを返す </summary>
    public GameObject GetDownArrow { get { return m_CountInput.DownArrowObj; } }

    public static string ResPath { get { return "Prefabs/Main/Guild/ScrollBar_GuildGuardianDeliver"; } }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        GetPanelRange();
    }

    public void SetParameter(int itemNo, int maxAmount)
    {
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);

        // An unknown item leaves the row untouched, so ItemNo keeps its earlier value (0 on a
        // fresh bar).
        if (element == null) return;

        m_ItemNo = itemNo;

        m_NameLabel.text = element.jpName;

        AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, element.iconPath);

        // Bounds the count to 0..maxAmount and restarts at 0; with maxAmount 5, the arrows allow 0
        // to 5.
        m_CountInput.MinCnt = 0;
        m_CountInput.MaxCnt = maxAmount;

        m_CountInput.NowCnt = 0;
    }
}
