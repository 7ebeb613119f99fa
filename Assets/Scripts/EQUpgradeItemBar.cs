/*
 * Shows one inventory bag entry as a row in a scrolling list, with its icon, name, parameter text,
 * count, experience gauge, equip mark, lock icon and element icon. Rows are filled either by
 * assigning Item, which looks up the item and per-unique data held by EQUpgradeWindowManager.inst,
 * or by SetWeapon and SetCloth, which take the server packet directly. ChangeNormalBar and
 * ChangeDarkBar recolor the row and are the main writers of isEnableSelect. Whichever of them runs
 * last wins, so the fill methods order these calls to leave the intended tint. NotExist and
 * NormalBar clear the row into placeholder states.
 */
using System;
using UnityEngine;

public class EQUpgradeItemBar : MonoBehaviour 
{
    /// <summary>
    /// Made true by ChangeNormalBar and NormalBar, false by ChangeDarkBar and NotExist; callers
    /// read it to decide whether the row may be picked.
    /// </summary>
    public bool isEnableSelect { get; protected set; } 
    public const  string BarResourcePath = "ui/EquipUpgrade/EQUpgradeItemBar";

    [SerializeField] UILabel m_NameLabel;
    [SerializeField] UILabel m_ParamLabel;
    [SerializeField] UILabel m_CountLabel;
    [SerializeField] UILabel m_ExpLabel ;
    [SerializeField] UILabel m_DisableSelectLabel;
    [SerializeField] UISlicedSprite m_Back;
    [SerializeField] UILabel m_EMark;
    [SerializeField] BoxCollider m_collider;
    [SerializeField] UISlider m_ExpBar;
    [SerializeField] UIFilledSprite m_ExpIcon;
    [SerializeField] UILabel m_SlashLabel;
    [SerializeField] UIGrid m_RankRoot;
    [SerializeField] UISprite m_ElementIcon;
    [SerializeField] UISprite m_LockIcon;
    [SerializeField] Transform itemIconRoot;

    private UIDraggablePanel m_Panel;

    private InventoryListResponsePacket.Bag m_Item;
    /// <summary>
    /// Assigning runs SetItemIcon then SetUniqueInfo, so isCase must already be set for the icon
    /// choice to apply.
    /// </summary>
    public InventoryListResponsePacket.Bag Item
    {
        get { return m_Item; }
        set
        {
            m_Item = value;
            SetItemIcon();
            SetUniqueInfo();
        }
    }

    public UIGrid RankIconRoot
    {
        get
        {
            return m_RankRoot;
        }
        set
        {
            m_RankRoot = value;
        }
    }

    public bool ExpLabelEnable  { set { m_ExpLabel.enabled = value; } }

    private bool m_isEquip;
    /// <summary>
    /// Setting true lights the row and shows the E mark; setting false darkens it and hides the
    /// mark. The fill methods write m_isEquip directly so this setter's recoloring is not
    /// triggered.
    /// </summary>
    public bool IsEquip
    {
        get { return m_isEquip; }
        set
        {
            m_isEquip = value;
            if (value)
            {
                ChangeNormalBar();
                m_EMark.enabled = true;
            }
            else
            {
                ChangeDarkBar();
                m_EMark.enabled = false;
            }
        }
    }

    private bool m_isUpg;
    /// <summary>
    /// Setting true calls ChangeNormalBar, which also undoes any darkening applied for another
    /// reason, such as the equip state.
    /// </summary>
    public bool IsUpg
    {
        get { return m_isUpg; }
        set
        {
            m_isUpg = value;
            if (value)
                ChangeNormalBar();
            else
                ChangeDarkBar();
        }
    }

    /// <summary>
    /// Snapshot of whether the element icon was visible after the last fill; SwitchStatusDetail
    /// uses it to bring the icon back only for rows that had one.
    /// </summary>
    private bool m_isElemant;

    private int m_Count;
    /// <summary>
    /// Only SetUniqueInfo updates this, from the bag's itemCount.
    /// </summary>
    public int Count { get { return m_Count; } }

    /// <summary>メニュー制限の設定</summary>
    private Vector2 m_PanelLimit;

    ItemIcon itemIcon;
    protected ItemBarCommonParts CommonParts;

    private const int ITEM_KIND_WEAPON = 2;
    private const int ITEM_KIND_CLOTH = 3;
    private const int ITEM_SUBKIND_CASE = 42;

    /// <summary>
    /// Hands the rank grid and slash label to CommonParts and creates the item icon under
    /// itemIconRoot; this must run before any fill method, since they all use itemIcon and
    /// CommonParts.
    /// </summary>
    void Awake()
    {
        m_NameLabel.text = string.Empty;
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        m_ElementIcon.enabled = false;
        itemIcon = ItemIcon.Create(itemIconRoot);
    }

    /// <summary>
    /// Expects the row to sit two levels below the object holding the UIDraggablePanel. The limits
    /// are the panel's local y plus the clip center y, minus or plus half of clipRange.z. For local
    /// y 100, clip y -50 and clip z 400, y becomes -150 and x becomes 250.
    /// </summary>
    void Start()
    {
        m_Panel = transform.parent.parent.gameObject.GetComponent<UIDraggablePanel>();
        var localPos = m_Panel.gameObject.transform.localPosition;
        m_PanelLimit.y = localPos.y + m_Panel.panel.clipRange.y - m_Panel.panel.clipRange.z / 2f;
        m_PanelLimit.x = localPos.y + m_Panel.panel.clipRange.y + m_Panel.panel.clipRange.z / 2f;
    }

    void SetItemIcon()
    {
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        // Case rows get a fixed sprite instead of the looked-up item's icon.
        if (_isCase)
            itemIcon.SetIcon("Jewel_yellow");
        else
            itemIcon.SetItemInfo(item);
    }

    private void SetUniqueInfo() 
    {
        // Clears text and gauge, then lights the row, so the later dark calls are the only source
        // of darkening here.
        m_NameLabel.text = m_ParamLabel.text = string.Empty;
        m_CountLabel.text = string.Empty;
        m_ExpBar.sliderValue = 0;
        ChangeNormalBar();
        var eqUpgWindowMgr = EQUpgradeWindowManager.inst;
        var data = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
        var count = m_Item.itemCount;
        m_Count = count;

        // An item listed in the manager's upgrade item info gets the E mark and is darkened. The
        // backing field is set directly so the IsEquip setter's recoloring does not run.
        if (eqUpgWindowMgr.m_EquipUpgradeItemInfo.Contains(m_Item))
        {
            m_EMark.enabled = true;
            m_isEquip = true;
            ChangeDarkBar();
        }
        else
        {
            m_EMark.enabled = false;
            m_isEquip = false;
        }

        // An item with zero upgExp can't be used for upgrading. It is darkened, and nothing later
        // in this method lights it again.
        if (data.upgExp == 0)
        {
            m_isUpg = false;
            ChangeDarkBar();
        }
        else
        {
            m_isUpg = true;
        }

        CommonParts.SetInfoEx(m_Item);

        // Weapons (kind 2) and clothing other than subkind 42 read their unique info from the
        // manager's dictionaries by itemUniqueNo. Every other item shows a prefixed name and no
        // element icon.
        if (data.itemKind == ITEM_KIND_WEAPON)
        {
            var info = eqUpgWindowMgr.m_WeaponUniqueDict[m_Item.itemUniqueNo];
            SetWeaponUniqueInfo(ref m_Item, info, false);
        }
        else if (data.itemKind == ITEM_KIND_CLOTH && data.itemsubKind != ITEM_SUBKIND_CASE)
        {
            var info = eqUpgWindowMgr.m_ClothUniqueDict[m_Item.itemUniqueNo];
            SetClothUniqueInfo(ref m_Item, info, false);
        }
        else
        {
            m_NameLabel.text = "名称未取得：" + data.jpName;
            m_ElementIcon.enabled = false;
        }

        // Only kinds 1, 4 and 5 show a count; for the rest the label stays empty.
        if (data.itemKind == 1 || data.itemKind == 4 || data.itemKind == 5)
        {
            m_CountLabel.text = m_Count.ToString();
        }

        m_isElemant = m_ElementIcon.enabled;
        m_ExpLabel.text = string.Format("upExp:{0}", data.upgExp);
    }

    /// <summary>
    /// Sets the equip mark without recoloring, then fills the row and hides the count and exp
    /// labels.
    /// </summary>
    public void SetWeapon(
        InventoryListResponsePacket.Bag item,
        ItemInfoWeaponResponsePacket weaponInfo,
        bool isEquip,
        bool isExpDisp)
    {
        m_EMark.enabled = isEquip;
        m_isEquip = isEquip;
        m_LockIcon.enabled = item.locked;

        CommonParts.SetInfoEx(item);

        int uniqueGauge = SetWeaponUniqueInfo(ref item, weaponInfo, isExpDisp);

        m_CountLabel.enabled = false;
        m_isElemant = m_ElementIcon.enabled;
        m_ExpLabel.enabled = false;

        // The row is lit and upgradable only while the gauge is below 100 and the item is Astra or
        // still below its upgrade cap. Gauge 60 with 3 of 5 upgrades stays lit; gauge 100 always
        // darkens.
        if (uniqueGauge < 100 &&
            (item.itemElement.isAstra || weaponInfo.inUpgradeCount < item.itemElement.upgMaxLv))
        {
            ChangeNormalBar();
            m_isUpg = true;
        }
        else
        {
            ChangeDarkBar();
            m_isUpg = false;
        }
    }

    /// <summary>
    /// Copies the bag into m_Item before SetItemIcon, because that method looks up m_Item.itemNo.
    /// </summary>
    private int SetWeaponUniqueInfo(
        ref InventoryListResponsePacket.Bag item,
        ItemInfoWeaponResponsePacket weaponInfo,
        bool isExpDisp)
    {

        m_Item = item;

        SetItemIcon();

        // The callback fills the name, parameter, element icon and slot icons from the computed
        // unique info; an empty ElementIconPath hides the element icon.
        CommonUtil.GetWeaponUniqueInfo(
           m_Item,
           weaponInfo,
           (uniqueInfo) =>
           {
               m_NameLabel.text = uniqueInfo.name;
               m_ParamLabel.text = uniqueInfo.param;
               if (uniqueInfo.ElementIconPath != string.Empty)
               {
                   m_ElementIcon.enabled = true;
                   m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
               }
               else
               {
                   m_ElementIcon.enabled = false;
               }
               CommonParts.SetSlotIcon(uniqueInfo);
           },
           true
        );

        // A missing arousal count is treated as 0.
        byte arousalCount = 0;
        if (item.arousal_count.HasValue)
            arousalCount = item.arousal_count.Value;

        // GetExpRatio returns a percent; 45 gives a slider value of 0.45 and, with isExpDisp,
        // appends "  45%" to whatever the name label holds at that point.
        int unique = EQUpgradeWindowManager.GetExpRatio(
            weaponInfo.inUpgradeCount,
            weaponInfo.Exp,
            item.itemElement,
            arousalCount
        );

        m_ExpBar.sliderValue = unique / 100f;

        if (isExpDisp)
            m_NameLabel.text += "  " + unique + "%";

        return unique;
    }

    /// <summary>
    /// Same flow as SetWeapon, using the clothing packet's upgrade count and experience.
    /// </summary>
    public void SetCloth(
        InventoryListResponsePacket.Bag item,
        ItemInfoClothingResponsePacket clothInfo,
        bool isEquip,
        bool isExpDisp)
    {
        m_EMark.enabled = isEquip;
        m_isEquip = isEquip;
        m_LockIcon.enabled = item.locked;
        CommonParts.SetInfoEx(item);

        int uniqueGauge = SetClothUniqueInfo(ref item, clothInfo, isExpDisp);

        m_CountLabel.enabled = false;
        m_isElemant = m_ElementIcon.enabled;
        m_ExpLabel.enabled = false;

        // Same rule as for weapons: below 100 percent and Astra or under upgMaxLv keeps the row
        // lit.
        if (uniqueGauge < 100 &&
            (item.itemElement.isAstra || clothInfo.inUpgradeCount < item.itemElement.upgMaxLv))
        {
            ChangeNormalBar();
            m_isUpg = true;
        }
        else {
            ChangeDarkBar();
            m_isUpg = false;
        }
    }

    /// <summary>
    /// Mirrors SetWeaponUniqueInfo, except that the unique info comes from
    /// CommonUtil.GetClothUniqueInfo.
    /// </summary>
    private int SetClothUniqueInfo(
        ref InventoryListResponsePacket.Bag item,
        ItemInfoClothingResponsePacket clothInfo,
        bool isExpDisp)
    {
        m_Item = item;

        SetItemIcon();

        CommonUtil.GetClothUniqueInfo(
           m_Item,
           clothInfo,
           (uniqueInfo) =>
           {
               m_NameLabel.text = uniqueInfo.name;
               m_ParamLabel.text = uniqueInfo.param;
               if (uniqueInfo.ElementIconPath != string.Empty)
               {
                   m_ElementIcon.enabled = true;
                   m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
               }
               else
               {
                   m_ElementIcon.enabled = false;
               }

               CommonParts.SetSlotIcon(uniqueInfo);
           },
           true
        );

        byte arousalCount = 0;
        if (item.arousal_count.HasValue)
            arousalCount = item.arousal_count.Value;

        int unique = EQUpgradeWindowManager.GetExpRatio(
            clothInfo.inUpgradeCount,
            clothInfo.Exp,
            item.itemElement,
            arousalCount
        );

        m_ExpBar.sliderValue = unique / 100f;

        if (isExpDisp)
            m_NameLabel.text += "  " + unique + "%";

        return unique;
    }

    /// <summary>
    /// Resets every part to full brightness, including the background, so it also overrides any
    /// tint set by SelectState. It leaves m_DisableSelectLabel as it is.
    /// </summary>
    public void ChangeNormalBar() 
    {
        m_Back.color = Color.white;
        m_NameLabel.color = Color.white;
        m_EMark.color = NORMAL_RED;
        itemIcon.SetColor(Color.white);
        m_ParamLabel.color = Color.white;
        m_CountLabel.color = Color.white;
        RankIconsColorChange(Color.white);
        m_ExpLabel.color = Color.white;
        m_ExpIcon.color = NORMAL_GREEN;
        m_ElementIcon.color = Color.white;
        m_LockIcon.color = Color.white;
        isEnableSelect = true;
    }

    /// <summary>
    /// Unlike ChangeNormalBar, this leaves the E mark's color alone, so a visible mark keeps its
    /// last tint on a dark row.
    /// </summary>
    private void ChangeDarkBar() 
    {
        m_Back.color = Color.black;
        m_NameLabel.color = Color.gray;
        itemIcon.SetColor(Color.gray);
        m_ParamLabel.color = Color.gray;
        RankIconsColorChange(Color.gray);
        m_ExpLabel.color = Color.gray;
        m_ExpIcon.color = DARK_GREEN;
        m_ElementIcon.color = Color.gray;
        m_LockIcon.color = Color.gray;
        m_CountLabel.color = Color.gray;
        isEnableSelect = false;
    }

    public void EnableSelect() 
    {
        ChangeNormalBar();
        m_DisableSelectLabel.enabled = false;
    }

    /// <summary>
    /// Darkens the row and shows the given reason in cyan.
    /// </summary>
    public void DisableSelect(string reason) 
    {
        ChangeDarkBar();
        m_DisableSelectLabel.enabled = true;
        m_DisableSelectLabel.text = reason;
        m_DisableSelectLabel.color = Color.cyan;
    }

    /// <summary>
    /// Returns early when the parameter text is empty, as after NotExist, NormalBar or a
    /// non-weapon, non-cloth fill. Otherwise it shows either the parameter text, or the exp label,
    /// the rank icons and, if the row had one, the element icon.
    /// </summary>
    public void SwitchStatusDetail(bool isViewStatus)
    {
        if (string.IsNullOrEmpty(m_ParamLabel.text))
            return;

        m_ParamLabel.enabled = (isViewStatus);
        m_ExpLabel.enabled = (!isViewStatus);
        m_ElementIcon.enabled = (m_isElemant && !isViewStatus);

        m_RankRoot.gameObject.SetActive(!isViewStatus);
    }

    private void RankIconsColorChange(Color32 color)
    {
        CommonParts.ChangeColor(color);
    }

    public void SetText(string text)
    {
        m_NameLabel.text = text;
    }

    /// <summary>
    /// Lights the row, then forces isEnableSelect false and disables the collider. The result is a
    /// bright placeholder carrying a white message that cannot be picked.
    /// </summary>
    public void NotExist(string str) {
        ChangeNormalBar();
        m_EMark.enabled = false;
        m_CountLabel.text = string.Empty;
        m_ParamLabel.text = string.Empty;
        m_ExpLabel.text = string.Empty;
        m_ExpBar.sliderValue = 0;
        m_Item.itemNo = 0;
        itemIcon.NonItemState();
        CommonParts.Reset();
        m_ElementIcon.enabled = false;
        m_LockIcon.enabled = false;
        m_collider.enabled = false;
        isEnableSelect = false;
        m_DisableSelectLabel.enabled = true;
        m_DisableSelectLabel.text = str;
        m_DisableSelectLabel.color = Color.white;
        m_NameLabel.text = string.Empty;
    }

    /// <summary>
    /// Empty but selectable row: collider on, no message, item number cleared to 0.
    /// </summary>
    public void NormalBar()
    {
        ChangeNormalBar();
        m_EMark.enabled = false;
        m_Item.itemNo = 0;
        m_CountLabel.text = string.Empty;
        m_ParamLabel.text = string.Empty;
        m_ExpLabel.text = string.Empty;
        m_ExpBar.sliderValue = 0;
        itemIcon.NormalState();
        CommonParts.Reset();
        m_ElementIcon.enabled = false;
        m_LockIcon.enabled = false;
        m_collider.enabled = true;
        m_DisableSelectLabel.enabled = false;
        m_DisableSelectLabel.color = Color.white;
        m_NameLabel.text = string.Empty;
        isEnableSelect = true;
    }
    /// <summary>
    /// Background sprite and color here are overwritten by the next ChangeNormalBar or
    /// ChangeDarkBar call, so call this after recoloring.
    /// </summary>
    public void SelectState()
    {
        m_Back.spriteName = SELECT_SPRITE;
        m_Back.color = SELECT_COLOR;
    }
    
    public void NonSelectState()
    {
        m_Back.spriteName = NON_SELECT_SPRITE;
        m_Back.color = NON_SELECT_COLOR;
    }

    readonly string NON_SELECT_SPRITE = "itemCase_back";
    readonly string SELECT_SPRITE = "c_itemList_03";
    readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Green with alpha 80, so the selection highlight is translucent.
    /// </summary>
    readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
    readonly static Color32 NORMAL_GREEN = new Color32(53, 255, 94, 255);      
    readonly static Color32 DARK_GREEN = new Color32(26, 128, 47, 255);   
    readonly static Color32 DARK_RED = new Color32(128, 0, 0, 255);  
    readonly static Color32 NORMAL_RED = new Color32(255, 80, 80, 255);
    private const string FILL_SLOT_ICON = "Jewel_yellow";
    private const string EMPTY_SLOT_ICON = "Jewel_space";
    private bool _isCase;
    /// <summary>
    /// Write-only; SetItemIcon reads it, so set it before assigning Item or calling SetWeapon or
    /// SetCloth.
    /// </summary>
    public bool isCase {
        set {
            _isCase = value;
        }
    }
	
}
