/*
 * Displays one shop list row: an item's name, count, price or payment, effect text, element icon
 * and rank/slot icons. It also hands back the item's identity for a purchase. SetItemInfo fills
 * the row from an inventory bag entry or from the global item table. Callers can then add detail
 * with SetWeaponUniqueInfo or SetClothingUniqueInfo, or rebuild the effect text with SetWeakWeapon
 * or SetArmor. Awake must run before any of these because it caches the labels and creates the
 * item icon. The row's colours switch between a normal style and a dimmed style, driven by the
 * equip state and by EnableSelect/DisableSelect.
 */
using UnityEngine;
public partial class ShopItemBar : MonoBehaviour {
    /// <summary>
    /// Returned by value from GetShopItem, so the caller's copy does not follow later changes to
    /// the bar.
    /// </summary>
    public struct SHOP_ITEM
    {
        public int m_ItemNo;                    //! 番号.
        public long m_UniqueNo;
        public int m_Count;                     //! 数.
    };

    private readonly Color32 NON_SELECT_COLOR = new Color32( 255,255,255,255 );
    /// <summary>
    /// The alpha of 80 leaves the selected background partly transparent, while the non-selected
    /// colour is fully opaque.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32( 84,255,0,80 );
    /// <summary>
    /// Used as the weapon-type key in SetWeakWeapon. SetWeaponUniqueInfo tests for the same value
    /// (m_Type != 1) to skip the weapon-type name.
    /// </summary>
    private const int WEAK_TYPE = 1;
    /// <summary>
    /// The equip mark's colour in the dimmed style. NORMAL_RED below is its colour in the normal
    /// style.
    /// </summary>
    private readonly Color32 DARK_RED = new Color32( 128,0,0,255 );
    private readonly Color32 NORMAL_RED = new Color32( 255,80,80,255 );

    private const string NON_SELECT_SPRITE = "windowFrameBlack";
    private const string SELECT_SPRITE = "windowFrameWhite";
    private const string FILL_SLOT_ICON = "Jewel_yellow";
    private const string EMPTY_SLOT_ICON = "Jewel_space";
	public GameObject m_NameInput = null;          //! アイテムの名前.
    public GameObject m_CountInput = null;     //! アイテムの数.
    public GameObject m_PriceInput = null;         //! アイテムの値段.
    [SerializeField]
    GameObject m_EffectInputLabel;   //!< アイテム効果.
    public int m_ItemNo = 0;                     //! 番号.
    public long m_UniqueNo = 0;
    public int m_Count = 0;                      //! 数.
    /// <summary>
    /// Set by SetItemInfo to buyPrice when m_Count is 0 and to sellPrice otherwise. m_Payment is
    /// always paymentValue.
    /// </summary>
    public int m_Price = 0;                      //! 値段.
    public int m_Payment = 0;                    //! 支給額.

    public int m_ReleaseCharaNo = 0;    // 武器・アイテムのロックを解除するキャラ番号.

    /// <summary>
    /// Resolved in Awake by the child name "UI_EmMark". Its UILabel is recoloured by
    /// ChangeNormalBar and ChangeDarkBar.
    /// </summary>
    private GameObject m_EMark;
    
    /// <summary>
    /// 表示フラグ.
    /// </summary>
    bool m_isEquip = false;

    /// <summary>
    /// 属性アイコンの表示フラグ.
    /// </summary>
    bool m_isElemant = false;

    /// <summary>   Gets the price.
    ///
    /// <value>   The price.  </value>
    /// </summary>
    public int Price { get { return m_Price; } }

    /// <summary>   Gets the payment.
    ///
    /// <value>   The payment.  </value>
    /// </summary>
    public int Payment { get { return m_Payment; } }

    UILabel m_NameLabel = null;         //! 名前ラベル.
    UILabel m_CountLabel = null;    //! 個数ラベル.
    UILabel m_PriceLabel = null;        //! 値段ラベル.
    UILabel m_EffectLabel = null;   //!< 効果ラベル.

    [SerializeField]
    private UISlicedSprite m_Back;	//!< バック.
    [SerializeField]
    private UILabel m_SlashLabel;       //!< 一覧画面上の装備品ランク表示用スラッシュラベル.
	[SerializeField]
	private UIGrid m_RankRoot = null;	//!< 装備品ランク表示用グリッド.
    [SerializeField]
    private UISprite m_ElementIcon; //!< 属性アイコン.
    [SerializeField]
    private UILabel m_DisableSelectLabel = null; //!< 無効.
    
    /// <summary>
    /// 装備中表示.
    /// </summary>
    public bool isDark { set {

            // Only recolours the row; m_isEquip is unchanged, so the next OnEnable or IsEquipMark
            // call restores the style that matches the equip state.
            if( value )
                ChangeDarkBar();
            else
				ChangeNormalBar();
        } }
    /// <summary>
    /// Restyles the row but does not show or hide the equip mark; IsEquipMark does that.
    /// </summary>
    public bool IsEquip { get { return m_isEquip; } set { m_isEquip = value; if ( value ) ChangeDarkBar(); else ChangeNormalBar(); } }

    [SerializeField]
    GameObject m_ItemIconRoot;

    public string EffectText
    {
        get
        {
            // Before Awake has cached the effect label, returns an empty string.
            if (m_EffectLabel == null)
                return string.Empty;

            return m_EffectLabel.text;
        }
    }
    public int m_Type = 0;                                      // 種類.

    /// <summary>
    /// Null when the row was filled from the item table alone. SetWeaponUniqueInfo and
    /// SetClothingUniqueInfo read its monster_type through .Value.
    /// </summary>
    public InventoryListResponsePacket.Bag? m_ItemStack = null;
    protected ItemBarCommonParts CommonParts=new ItemBarCommonParts();
    private ItemIcon m_ItemIcon;

    public bool m_GuildPointGet = false;    // ギルドポイントアイテム受け取り済みフラグ.
    public bool GuildPointGet { set { m_GuildPointGet = value; } }

    void Awake()
    {
        m_EMark = this.transform.Find("UI_EmMark").gameObject;
        m_NameLabel = m_NameInput.GetComponent<UILabel>();
        m_CountLabel = m_CountInput.GetComponent<UILabel>();
        m_PriceLabel = m_PriceInput.GetComponent<UILabel>();
        m_EffectLabel = m_EffectInputLabel.GetComponent<UILabel>();
        // Rank icons are prepared once here. SetItemInfo only calls CommonParts.Reset before
        // filling them again.
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        m_ElementIcon.enabled = false;
        m_isEquip = false;
        m_isElemant = false;
        m_EMark.SetActive(false);
        m_ItemIcon = ItemIcon.Create(m_ItemIconRoot.transform);

    }
    /**
    * アイテムの情報を設定
    * @param in_ItemNo : アイテム番号
    * @param in_Count : アイテム数
    */
    public void SetItemInfo(int in_ItemNo, int in_Count)
    {
        // Passes no bag, unique number 0, no guild style, release chara 0 and type 0. With unique
        // number 0, weapon and armor effect text comes straight from the item table.
        SetItemInfo(null, in_ItemNo, 0, in_Count, false, 0, 0, 0);
    }

    public void SetItemInfo(InventoryListResponsePacket.Bag? in_stack, int in_ItemNo, long in_UniqueNo, int in_Count,
        bool in_usingGuildStyle, float in_style_effect, int releaseCharaNo, int type)
    {
        // Hides the icon left over from a previously shown item. The icon is turned back on only
        // if the new item has a fixed equip element.
        m_ElementIcon.enabled = false;

        m_ItemNo = in_ItemNo;
        m_UniqueNo = in_UniqueNo;
        m_Count = in_Count;
        m_ReleaseCharaNo = releaseCharaNo;
        m_Type = type;
        m_ItemStack = in_stack;
        CommonParts.Reset();

        ItemElement item_element;
        // With no bag, the definition is looked up by m_ItemNo; otherwise the bag's own element is
        // used.
        if (in_stack.HasValue == false)
            item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemNo);
        else
            item_element = in_stack.Value.itemElement;

        var element = item_element.GetElementFixEquipElement();
        if (element != null)
        {
            m_ElementIcon.spriteName = element.GetElementIconPath();
            m_isElemant = true;
            m_ElementIcon.enabled = true;
        }

        // Rank and slot icons are set only for items with unique equip info. A bag entry supplies
        // the extended info through SetInfoEx.
        if (item_element.isEquipUniqueInfo)
        {
            if (in_stack.HasValue == false)
                CommonParts.SetInfo(item_element, item_element.slot_cap, 0);
            else
                CommonParts.SetInfoEx(in_stack.Value);
        }

        // Kind 2 is handled as a weapon and kind 3 as armor. Any other kind leaves the effect
        // label as it was.
        byte item_type = (byte)item_element.itemKind;

        if (item_type == 2)
        {
            // 武器.
            string effect = string.Empty;
            // For a unique item (nonzero m_UniqueNo) the effect stays empty here;
            // SetWeaponUniqueInfo later appends the per-item stats to it.
            if (m_UniqueNo == 0)
                effect += CommonUtil.GetWeaponParamText(null, item_element, null);
            m_EffectLabel.text = effect;
        }
        else if (item_type == 3)
        {
            // 防具.
            string cloth_effect = string.Empty;
            if (m_UniqueNo == 0)
                cloth_effect += CommonUtil.GetClothParamText(null, item_element);
            m_EffectLabel.text = cloth_effect;
        }

        m_ItemIcon.SetItemInfo(item_element);
        // A count of 0 hides the count and prices at buyPrice. A nonzero count is shown and prices
        // at sellPrice; for example, count 3 shows "3" with the per-unit sellPrice. Guild style
        // recomputes the sell price for a quantity of 1.
        if (m_Count == 0)
        {
            m_CountInput.SetActive(false);
            m_Price = item_element.buyPrice;
            m_Payment = item_element.paymentValue;
        }
        else
        {
            m_CountLabel.text = m_Count.ToString();    // 個数設定.
            m_Price = item_element.sellPrice;
            m_Payment = item_element.paymentValue;
            if (in_usingGuildStyle)
                m_Price = ShopUtil.CalcUsingStyleSellPrice(in_style_effect, item_element.sellPrice, 1); // one unit, like sellPrice above
        }

        m_NameLabel.text = item_element.jpName;

        // Guild-point rows show m_Payment instead of m_Price, each followed by its own suffix
        // text.
        if (m_GuildPointGet)
        {
            m_PriceLabel.text = CommonUtil.GetTextOfMoneyAmount(m_Payment, false) + Module.gwl<string>( 3468343541u );
        }
        else
        {
            var tmp = Module.gwn<string>( 1619691633u );
            // On a WvW server the suffix after the price is replaced.
            if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
                tmp = Module.gwm<string>( 3492952484u );

            m_PriceLabel.text = CommonUtil.GetTextOfMoneyAmount(m_Price, false) + tmp;
        }
    }


    // ショップ商品データを取得(購入時に使用).
    public SHOP_ITEM GetShopItem()
    {
        SHOP_ITEM item = new SHOP_ITEM();
        item.m_ItemNo = m_ItemNo;
        item.m_UniqueNo = m_UniqueNo;
        item.m_Count = m_Count;
        return item;
    }

    /// <summary>
    /// 空のバー
    /// </summary>
    /// <param name="text"></param>
    public void SetNone( string text )
    {
		ChangeNormalBar ();
        // Hides the whole rank grid. In this class only SwitchStatusDetail activates it again.
        m_RankRoot.gameObject.SetActive(false);     // 一覧画面用ランク要素のUIをGridごと非表示.
        m_EMark.SetActive(false);
        // Reaches the same UILabel components that Awake cached, through GetComponent.
        m_NameInput.GetComponent<UILabel>().text = string.Empty;
        m_PriceInput.GetComponent<UILabel>().text = string.Empty;
        m_CountInput.GetComponent<UILabel>().text = string.Empty;
        m_ItemIcon.NonItemState();
        // Reuses the disable-reason label to show the empty-row text in white; DisableSelect shows
        // it in cyan.
        m_DisableSelectLabel.enabled = true;
        m_DisableSelectLabel.text = text;
        m_DisableSelectLabel.color = Color.white;
    }
    public void IsEquipMark()
    {
        if (m_isEquip)
        {
            m_EMark.SetActive(true);
            ChangeDarkBar();
        }
        else
        {
            m_EMark.SetActive(false);
            ChangeNormalBar();
        }
    }
    void OnEnable()
    {
        // Each time the row is re-enabled, the equip style and mark are reapplied, replacing
        // colours set by isDark, EnableSelect or DisableSelect.
        IsEquipMark();
    }

    public void SetWeaponUniqueInfo(ItemElement item_element, ItemInfoWeaponResponsePacket packet)
    {
        // 効果テキスト.
        m_EffectLabel.text = m_EffectLabel.text + CommonUtil.GetWeaponParamText(packet, item_element);

        // 武器タイプ表記.
        if (m_Type != 1)    // 弱体アイテム以外.
        {
            // m_Type is used as the key into the weapon-type table, and the type name is appended
            // to the item name.
            var weapon_element = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(m_Type);
            m_NameLabel.text = m_NameLabel.text + weapon_element.name;
        }

        // アイテム名の横に＋3表記.
		if ( packet.inUpgradeCount != 0 )
		{
			// For example, inUpgradeCount 3 turns the name "Sword" into "Sword +3".
			m_NameLabel.text = m_NameLabel.text + " +" + packet.inUpgradeCount;
		}

        // 解除キャラ名または強化値がある場合.
        if ( CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo( m_ReleaseCharaNo ) != string.Empty
            || (m_ItemStack != null && CommonUtil.GetItemTypeEnhanced(m_ItemStack.Value)) )
		{
			// Wraps the whole name, including any upgrade suffix, in prefix and suffix text. This
			// happens when a release-chara name exists or the bag entry counts as enhanced.
			m_NameLabel.text = Module.gwm<string>( 539089971u ) + m_NameLabel.text + Module.gwn<string>( 2133328376u );
		}

        // Uses 0 slots when the table item has no slot capacity, and the packet's slot_cap
        // otherwise. m_ItemStack must hold a value here.
        CommonParts.SetSlotIcon(packet, m_ItemStack.Value.monster_type,
            item_element != null && item_element.slot_cap == 0 ? 0 : packet.slot_cap);

        // 属性・種族表記.
        ElementType eleType = CommonUtil.GetElemntType(packet.element_no);
        // 武器属性ビジュアル.
        var elementIconPath = item_element.GetFixElementIconPath();
        // The item table's fixed element icon takes priority; the packet's element number is only
        // a fallback.
        if (string.IsNullOrEmpty(elementIconPath))
        {
            elementIconPath = CommonUtil.GetElementIconName(packet.element_no);
        }
        // An empty path hides the icon but leaves m_isElemant as it was.
        if (elementIconPath != string.Empty)
        {
            m_ElementIcon.spriteName = elementIconPath;
            m_ElementIcon.enabled = true;
            m_isElemant = true;
        }
        else
        {
            m_ElementIcon.enabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the effect text from the table using the weak weapon type, regardless of m_Type.
    /// </summary>
    public void SetWeakWeapon()
    {
        m_EffectLabel.text = string.Empty;

        var item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemNo);
        var weapon_element = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(WEAK_TYPE);
        m_EffectLabel.text = m_EffectLabel.text + CommonUtil.GetWeaponParamText(null, item_element, weapon_element);
    }

    public void SetArmor()
    {
        m_EffectLabel.text = string.Empty;

        // Accessories get an empty effect text; other items get their cloth parameters.
        var item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemNo);
        m_EffectLabel.text = m_EffectLabel.text +
            (item_element.isAccessory ? string.Empty : CommonUtil.GetClothParamText(null, item_element));
    }

    public void SetClothingUniqueInfo(ItemElement item_element, ItemInfoClothingResponsePacket packet)
    {
        string effectText = string.Empty;

        effectText = effectText + CommonUtil.GetClothParamText(packet, item_element);

        // Items of sub-kind 4 get no effect text and no upgrade suffix; all other sub-kinds get
        // both.
        if ( item_element.itemsubKind != 4)
        {
            // 効果テキスト.
            m_EffectLabel.text = effectText;

            // あれば追加強化額表記.
            if (packet.inUpgradeCount != 0)
            {
                m_NameLabel.text = m_NameLabel.text + " +" + packet.inUpgradeCount;
            }
        }
        else
        {
            m_EffectLabel.text = string.Empty;
        }

        // 解除キャラ名または強化値がある場合.
        if ( CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo( m_ReleaseCharaNo ) != string.Empty
            || (m_ItemStack != null && CommonUtil.GetItemTypeEnhanced(m_ItemStack.Value)) )
		{
			// Same name wrapping rule as for weapons, but with different prefix and suffix text.
			m_NameLabel.text = Module.gwo<string>( 3991892871u ) + m_NameLabel.text + Module.gwm<string>( 864351780u );
		}

        // Here item_element is not null-checked before reading slot_cap.
        CommonParts.SetSlotIcon(packet, m_ItemStack.Value.monster_type,
            item_element.slot_cap == 0 ? 0 : packet.slot_cap);

        // 属性・種族表記.
        ElementType eleType = CommonUtil.GetElemntType(packet.element_no);
        // 属性ビジュアル.
        var elementIconPath = item_element.GetFixElementIconPath();
        if (string.IsNullOrEmpty(elementIconPath))
        {
            elementIconPath = CommonUtil.GetElementIconName(packet.element_no);
        }
        if (elementIconPath != string.Empty)
        {
            m_ElementIcon.spriteName = elementIconPath;
            m_ElementIcon.enabled = true;
            m_isElemant = true;
        }
        else
        {
            m_ElementIcon.enabled = false;
        }
    }



    /// <summary>
    /// Resets the text, flags and bag, but not the colours, equip mark, rank grid or count
    /// visibility.
    /// </summary>
    public void Clear()
    {
        m_ItemIcon.NormalState();
        m_NameLabel.text = string.Empty;
        m_PriceLabel.text = string.Empty;
        m_EffectLabel.text = string.Empty;
        m_CountLabel.text = string.Empty;
        m_isEquip = false;
        m_isElemant = false;
        m_ElementIcon.enabled = false;
        m_ItemStack = null;
        m_DisableSelectLabel.enabled = false;
    }

    public void CountLabelOff()
    {
        // Nothing in this class reactivates the count object once it is hidden, whether here or in
        // SetItemInfo.
        m_CountLabel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Counterpart of ChangeDarkBar; both recolour the same set of parts, including the icon and
    /// the rank parts.
    /// </summary>
    void ChangeNormalBar()
    {
        m_Back.color = Color.white;
        m_NameLabel.color = Color.white;
        m_PriceLabel.color = Color.white;
        m_CountLabel.color = Color.white;
        m_EffectLabel.color = Color.white;
        m_ElementIcon.color = Color.white;
        m_ItemIcon.SetNormalColor();
        CommonParts.ChangeColor(Color.white);
        m_EMark.GetComponent<UILabel>().color = NORMAL_RED;
    }
    void ChangeDarkBar()
    {
        // Dimmed style used for equipped rows and for rows that cannot be selected.
        m_Back.color = Color.black;
        m_NameLabel.color = Color.gray;
        m_PriceLabel.color = Color.gray;
        m_CountLabel.color = Color.gray;
        m_EffectLabel.color = Color.gray;
        m_ElementIcon.color = Color.gray;
        CommonParts.ChangeColor(Color.gray);
        m_EMark.GetComponent<UILabel>().color = DARK_RED;
        m_ItemIcon.SetDarkColor();
    }

    public void EnableSelect()
	{
		ChangeNormalBar();
        // Hides the reason text that DisableSelect or SetNone showed.
        m_DisableSelectLabel.enabled = false;
    }

    public void DisableSelect(string reason)
    {
		ChangeDarkBar();
        // Dims the row and shows the given reason in cyan.
        m_DisableSelectLabel.enabled = true;
        m_DisableSelectLabel.text = reason;
        m_DisableSelectLabel.color = Color.cyan;
    }

    public void SwitchStatusDetail( bool isViewStatus ) 
    {
        // With no effect text there is nothing to switch to, so the price stays visible.
        if ( string.IsNullOrEmpty( m_EffectLabel.text ) ) 
        {
            return;
        }

        m_EffectLabel.enabled = isViewStatus;
        m_PriceLabel.enabled = !isViewStatus;
        // The element icon comes back only if one was assigned and the status view is off.
        m_ElementIcon.enabled = m_isElemant && !isViewStatus;

        m_RankRoot.gameObject.SetActive( !isViewStatus );
    }

    public void Select( bool _enable )
    {
        // Picks the background sprite by selection state and then tints it with the matching
        // colour.
        m_Back.spriteName = _enable ? Module.gwm<string>( 2952014523u ) : Module.gwl<string>( 1752573286u );
		if (_enable)
		{
			m_Back.color = SELECT_COLOR;
		}
		else
		{
			m_Back.color = NON_SELECT_COLOR;
		}
    }
}
