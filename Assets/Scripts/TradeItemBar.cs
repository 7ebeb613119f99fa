/*
 * Displays one item slot of a trade list (name, count, effect text, element icon, item icon and
 * rank icons) and forwards clicks to a registered receiver. SetBag fills the bar from a bag entry,
 * or shows the empty state when the entry is null. For weapons and armor, SetBag also starts a
 * coroutine whose callback overwrites the name and effect through SetWeaponInfo or SetArmorInfo.
 * Awake creates the item icon and sets up the rank parts, so it has to run before SetBag,
 * SetOffMode or ButtonOffMode.
 */
using UnityEngine;

public class TradeItemBar : MonoBehaviour
{
    #region member
    /// <summary>アイテム名</summary>
    [SerializeField]
    private UILabel m_ItemNameLabel;
    /// <summary>アイテム数</summary>
    [SerializeField]
    private UILabel m_ItemNumLabel;
    /// <summary>効果表示</summary>
    [SerializeField]
    private UILabel m_ItemEffectLabel;
    /// <summary>要素Icon</summary>
    [SerializeField]
    private UISprite m_ElementIcon;
    /// <summary>CommonIconの管理親</summary>
    [SerializeField]
    private UIGrid m_RankRoot;
    /// <summary>スラッシュのテキスト</summary>
    [SerializeField]
    private UILabel m_SlashLabel;

    /// <summary>アイテムアイコンの親ルート</summary>
    [SerializeField]
    private GameObject m_ItemIconRoot;

    /// <summary>
    /// Target of the SendMessage call in OnClick. It is set together with the method name by
    /// SetEventReceiver.
    /// </summary>
    private GameObject m_EventReceiver;

    // 表示メソッド名
    private string m_CallMethodName;

    /// <summary>
    /// A null value marks an empty slot. SetBag stores it as given.
    /// </summary>
    private InventoryListResponsePacket.Bag? m_Bag = null;

    private ItemElement m_Element = null;
    private int m_SelectItemCount = 0;

    /// <summary>
    /// Sent as the message argument on click, so the receiver can tell bars apart. It stays -1
    /// until assigned.
    /// </summary>
    private int m_Index = -1;

    /// <summary>
    /// Set by SetBag from the item's isTrade flag, and cleared by SetOffMode.
    /// </summary>
    private bool m_IsPremium = false;

    protected ItemBarCommonParts CommonParts = new ItemBarCommonParts();
    #endregion
    private ItemIcon itemIcon;

    #region Property
    /// <summary>BagData</summary>
    public InventoryListResponsePacket.Bag? Bag
    {
        get { return m_Bag; }
    }

    /// <summary>選択個数</summary>
    public int SelectItemCount
    {
        get { return m_SelectItemCount; }
    }


    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public bool IsPremium
    {
        get { return m_IsPremium; }
        set { m_IsPremium = value; }
    }
    #endregion
    #region publicMethod
    /// <summary>
    /// イベント送信先のGameObjectとメソッド名登録
    /// </summary>
    public void SetEventReceiver(GameObject in_receiver, string in_methodName)
    {
        m_EventReceiver = in_receiver;
        m_CallMethodName = in_methodName;
    }

    /// <summary>
    /// 表示系アイテム名と効果ラベルだけの更新
    /// </summary>
    public void SetLabel(string in_name, string in_effect)
    {
        m_ItemNameLabel.text = in_name;
        m_ItemEffectLabel.text = in_effect;
    }
    private void Awake()
    {
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        m_ElementIcon.enabled = false;
        // Created here, so every method that touches itemIcon depends on Awake having run.
        itemIcon = ItemIcon.Create(m_ItemIconRoot.transform);
    }

    public void ButtonOffMode(UnityEngine.Color32 off_color)
    {
        m_ItemNameLabel.color = off_color;
        itemIcon.SetColor(off_color);

        // Disabling the collider stops this bar from receiving clicks, so OnClick no longer fires.
        if (gameObject.GetComponent<Collider>() != null)
            gameObject.GetComponent<Collider>().enabled = false;
    }

    public void SetOffMode()
    {
        SetLabel(StringTable.GetStringTable(StringTable.TableData.MY_AUCTION_EXIBIT_NO_CLOTH), string.Empty);
        itemIcon.SetNonItemIcon();
        CommonParts.Reset();
        if (m_ItemNumLabel != null)
            m_ItemNumLabel.enabled = false;
        m_ElementIcon.enabled = false;
        m_IsPremium = false;
    }

    public void SetBag(InventoryListResponsePacket.Bag? in_Bag, int in_itemNum)
    {
        m_Bag = in_Bag;
        m_SelectItemCount = in_itemNum;
        m_ElementIcon.enabled = false;

        // For a null bag, the count is still stored before the bar switches to the empty state.
        if (in_Bag == null)
        {
            SetOffMode();
            return;
        }

        m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_Bag.Value.itemNo);
        SetLabel(m_Element.jpName, string.Empty);

        if (m_ItemNumLabel != null)
        {
            m_ItemNumLabel.enabled = true;
            m_ItemNumLabel.text = m_SelectItemCount.ToString();
        }

        itemIcon.SetItemInfo(m_Element);

        // An item counts as premium only when isTrade is exactly 1.
        m_IsPremium = m_Element.isTrade == 1;

        CommonParts.SetInfoEx(in_Bag.Value);

        // Weapons (kind 2) and armor (kind 3, except subkind 4) get unique info asynchronously.
        // Until the coroutine's callback runs, the bar shows the base item name with empty effect
        // text.
        if (m_Element.itemKind == 2)// 武器
        {
            StartCoroutine(CommonUtil.GetWeaponUniqueInfoInAuction(m_Bag.Value,
                0, (CommonUtilBase.WeaponUniqueInfos weapon) =>
            {
                SetWeaponInfo(weapon);
            }));
        }
        else if (m_Element.itemKind == 3 && m_Element.itemsubKind != 4)// アーマー
        {
            StartCoroutine(CommonUtil.GetClothUniqueInfoInAuction(m_Bag.Value, 0, (CommonUtilBase.ClothUniqueInfos cloth) =>
            {
                SetArmorInfo(cloth);
            }));
        }
    }

    public void SetWeaponInfo(CommonUtilBase.WeaponUniqueInfos weapon)
    {
        SetLabel(weapon.name, weapon.param);

        // The element icon is shown only when a sprite name is provided, and hidden otherwise so
        // an earlier sprite does not remain.
        if (weapon.ElementIconPath != string.Empty)
        {
            m_ElementIcon.enabled = true;
            m_ElementIcon.spriteName = weapon.ElementIconPath;
        }
        else
        {
            m_ElementIcon.enabled = false;
        }
        CommonParts.SetInfoEx(weapon);
    }

    public void SetArmorInfo(CommonUtilBase.ClothUniqueInfos cloth)
    {
        SetLabel(cloth.name, cloth.param);
        if (cloth.ElementIconPath != string.Empty)
        {
            m_ElementIcon.enabled = true;
            m_ElementIcon.spriteName = cloth.ElementIconPath;
        }
        else
        {
            m_ElementIcon.enabled = false;
        }
        CommonParts.SetInfoEx(cloth);
    }


    void OnClick()
    {
        // Uses Unity's SendMessage, so the receiver needs a method with this name that accepts the
        // int index.
        if (m_EventReceiver != null && m_CallMethodName != string.Empty)
        {
            m_EventReceiver.SendMessage(m_CallMethodName, m_Index);
        }
    }
    #endregion
};
