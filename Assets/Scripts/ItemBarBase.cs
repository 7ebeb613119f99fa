/*
 * Drives one list row that shows an inventory item, with its icon, name, parameter text, count,
 * element icon and rank or slot icons. Callers fill the row either at once with SetItem or through
 * the SetItemInfoByItemNo coroutine, which can wait for per-item weapon or clothing details; the
 * SetWeaponUniqueInfo and SetClothUniqueInfo overloads apply those details later. Each fill starts
 * with Reset, which empties the labels, markers and stored Bag. NoItemMode and NotExistItem turn
 * the row into an empty placeholder that cannot be clicked, and the m_isNoneItem flag they set is
 * read by Update and SwitchStatusDetail. Awake must run first, because it creates the icon and
 * sets up the rank parts that the rest of the code uses.
 */
#region

using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public class ItemBarBase : ScrollBarBase
{
    #region CONST

    public const string NO_ITEM_ICON_NAME = "skill";
    public const string NML_ITEM_WAKU = "waku";
    public const string BLUE_ITEM_WAKU = "waku_blue";

    #endregion

    #region SERIALIZE

    [SerializeField] protected UILabel m_ItemCount;
    [SerializeField] protected UIGrid m_RankRoot;
    [SerializeField] protected UILabel m_ParamLabel;
    [SerializeField] protected UILabel m_SlashLabel;
    [SerializeField] protected UISprite m_BackSprite;
    /// <summary>
    /// m_Emark, m_KeySprite and m_RegisterMark are checked for null at every use, so a prefab may
    /// leave them out. m_ElementIcon is checked in most places but not in all of them.
    /// </summary>
    [SerializeField] protected UILabel m_Emark = null;
    [SerializeField] protected UISprite m_ElementIcon = null;
    [SerializeField] protected UISprite m_KeySprite = null;
    [SerializeField] protected UILabel m_RegisterMark = null;
    /// <summary>
    /// Must be assigned, because Awake creates the ItemIcon under this object's transform without a
    /// null check.
    /// </summary>
    [SerializeField] protected GameObject m_ItemIconRoot = null;

    #endregion

    #region PRIVATE QUALIFIERS

    protected InventoryListResponsePacket.Bag m_ItemInfo;
    /// <summary>
    /// Set by NoItemMode and cleared by NormalMode and Awake; Reset leaves it alone. While it is
    /// true, Update keeps the collider off and SwitchStatusDetail does nothing.
    /// </summary>
    protected bool m_isNoneItem = false;
    /// <summary>
    /// Records whether the last fill or unique-info callback showed an element icon;
    /// SwitchStatusDetail only toggles the element icon when this is true.
    /// </summary>
    protected bool m_isElemant = false;
    /// <summary>
    /// Null after Awake and Reset; filled by the unique-info callbacks and by the
    /// SetWeaponUniqueInfo and SetClothUniqueInfo overloads that take a packet.
    /// </summary>
    protected ItemInfoWeaponResponsePacket m_WeaponUniqueInfo = null;
    protected ItemInfoClothingResponsePacket m_ClothUniqueInfo = null;
    protected string m_ExAttr1 = null;
    protected string m_ExAttr2 = null;

    /// <summary>
    /// Must be assigned on the prefab. Awake, Reset, both colour methods and every fill call it
    /// without a null check.
    /// </summary>
    public ItemBarCommonParts CommonParts;

    /// <summary>
    /// Created in Awake, so IconSprite, IconWaku and every icon call below need Awake to have run
    /// first.
    /// </summary>
    protected ItemIcon itemIcon;

    #endregion

    #region PROPERTIES

    public static string ResPath
    {
        get { return "Prefab/UI/GlobalItem/ItemIconBase"; }
    }

    public UISprite KeySprite
    {
        get { return m_KeySprite; }
        set { m_KeySprite = value; }
    }

    public ItemInfoWeaponResponsePacket WeaponUniqueInfo
    {
        get { return m_WeaponUniqueInfo; }
        set { m_WeaponUniqueInfo = value; }
    }

    public UILabel Emark
    {
        get { return m_Emark; }
    }

    public ItemInfoClothingResponsePacket ClothUniqueInfo
    {
        get { return m_ClothUniqueInfo; }
        set { m_ClothUniqueInfo = value; }
    }

    /// <summary>
    /// 未所持、何もアイテムを持っていないか
    /// </summary>
    public bool IsNoneBar // (主にスキルシートのメインスキル用)
    {
        get { return m_isNoneItem; }
        set { m_isNoneItem = value; }
    }

    /// <summary>
    /// アイテムアイコンのスプライト
    /// </summary>
    public UISprite IconSprite
    {
        get { return itemIcon.itemSprite; }
        set { itemIcon.itemSprite = value; }
    }

    /// <summary>
    /// アイテムアイコンのハイライト
    /// </summary>
    public UISprite IconWaku
    {
        get { return itemIcon.frameSprite; }
        set { itemIcon.frameSprite = value; }
    }

    /// <summary>
    /// アイテム所持数ラベル
    /// </summary>
    public UILabel ItemCountLabel
    {
        get { return m_ItemCount; }
        set { m_ItemCount = value; }
    }

    /// <summary>
    /// アイテムパラメーターラベル
    /// </summary>
    public UILabel ParamLabel
    {
        get { return m_ParamLabel; }
        set { m_ParamLabel = value; }
    }

    /// <summary>
    /// アイテムランク、スロットアイコンのルート
    /// </summary>
    public UIGrid RankIconRoot
    {
        get { return m_RankRoot; }
        set { m_RankRoot = value; }
    }

    /// <summary>
    /// アイテム情報
    /// </summary>
    public InventoryListResponsePacket.Bag ItemInfo
    {
        get { return m_ItemInfo; }
        set { m_ItemInfo = value; }
    }

    public UISprite ElementIcon
    {
        get { return m_ElementIcon; }
        set { m_ElementIcon = value; }
    } //属性アイコン

    /// <summary>
    /// 登録済みマーク
    /// </summary>
    public UILabel Rmark
    {
        get { return m_RegisterMark; }
    }

    public string ExAttr1 { get; set; }

    public string ExAttr2 { get; set; }

    #endregion

    #region FUNCTION

    // 初期化
    protected virtual void Awake()
    {
        // Starts the bar with no markers visible; only a later fill or caller turns the key,
        // element, E and register markers back on.
        m_isNoneItem = false;

        // Key
        if (m_KeySprite != null)
        {
            m_KeySprite.enabled = false;
        }

        // Emark
        if (m_Emark != null)
        {
            m_Emark.enabled = false;
        }

        if (m_ElementIcon != null)
        {
            m_ElementIcon.enabled = false;
        }

        m_isElemant = false;

        if (m_RegisterMark != null)
        {
            m_RegisterMark.enabled = false;
        }

        m_WeaponUniqueInfo = null;
        m_ClothUniqueInfo = null;

        itemIcon = ItemIcon.Create(m_ItemIconRoot.transform);

        // Hands the rank grid and slash label to CommonParts before any fill or Reset uses it.
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
    }

    // 生成
    public static ItemBarBase Create()
    {
        // Instantiates the ItemBarBase prefab under the UI root and returns its component;
        // GetComponent yields null if the prefab lacks one.
        return
            CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GlobalItem/ItemBarBase", true)
                .GetComponent<ItemBarBase>();
    }

    // 最初だけ
    protected virtual void Start()
    {
        GetPanelRange();
    }

    // 每フレーム
    protected virtual void Update()
    {
        // Runs every frame. For a none bar it switches the collider off again even if other code
        // enabled it, and it leaves a normal bar's collider alone. Only NormalMode clears the flag
        // and re-enables the collider.
        if (m_isNoneItem == false)
        {
            return;
        }

        // コライダー
        m_collider.enabled = false;
    }

    // 正常
    public virtual void NormalMode()
    {
        // Undoes only NoItemMode's hiding of the parameter label and rank root and its collider
        // change. The name text, icon state and markers need a fill call to come back.
        if (m_ParamLabel != null)
        {
            m_ParamLabel.enabled = true;
        }

        if (m_RankRoot != null)
        {
            m_RankRoot.gameObject.SetActive(true);
        }

        m_isNoneItem = false;
        m_collider.enabled = true;
    }

    // 何も無し
    public virtual void NoItemMode()
    {
        // Restores the normal white and red colours first, so a bar darkened by ChangeDark is not
        // shown grey as an empty slot.
        ChangeNormal();

        m_isNoneItem = true;
        // Because the flag is set, Update keeps the collider disabled on later frames as well, not
        // only through the disable at the end of this method.
        itemIcon.NonItemState();

        m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.Name_NoItem);

        if (m_Emark != null)
        {
            m_Emark.enabled = false;
        }

        if (m_ParamLabel != null)
        {
            m_ParamLabel.enabled = false;
        }

        if (m_RankRoot != null)
        {
            m_RankRoot.gameObject.SetActive(false);
        }

        if (m_RegisterMark != null)
        {
            m_RegisterMark.enabled = false;
        }

        if (m_ElementIcon != null)
        {
            m_ElementIcon.enabled = false;
        }

        if (m_KeySprite != null)
        {
            m_KeySprite.enabled = false;
        }

        // m_ItemInfo is not replaced here, so ItemInfo still returns the Bag from the last fill.
        if (m_ItemCount != null)
        {
            m_ItemCount.text = string.Empty;
        }

        m_collider.enabled = false;
    }

    public void NoItemModeAndSetText(string msg)
    {
        // NoItemMode writes the standard no-item name, so msg has to be written after it or it
        // would be overwritten.
        NoItemMode();
        m_NameLabel.text = msg;
    }

    public void SwitchStatusDetail(bool isViewStatus)
    {
        // Toggles between parameter view and rank view. With isViewStatus true, the parameter
        // label is shown, the rank root is hidden, and the element icon is hidden if m_isElemant
        // is set; false gives the reverse. Rows whose parameter text was left empty return early
        // and keep their rank icons. m_ParamLabel and m_RankRoot must be assigned.
        if (m_isNoneItem)
        {
            return;
        }

        if (string.IsNullOrEmpty(m_ParamLabel.text))
        {
            return;
        }

        m_ParamLabel.enabled = isViewStatus;

        if (m_isElemant)
        {
            m_ElementIcon.enabled = !isViewStatus;
        }

        m_RankRoot.gameObject.SetActive(!isViewStatus);
    }

    public void ChangeSelectColor()
    {
        // Only the back sprite changes; the sprite name and colour come from the base class.
        m_BackSprite.spriteName = SELECT_SPRITE;
        m_BackSprite.color = SELECT_COLOR;
    }

    public void ChangeNormalColor()
    {
        m_BackSprite.spriteName = NON_SELECT_SPRITE;
        m_BackSprite.color = NON_SELECT_COLOR;
    }

    public IEnumerator SetItemInfoByItemNo(InventoryListResponsePacket.Bag item, bool isGetUniqueInfo)
    {
        // As an iterator the body runs only when enumerated, for example through StartCoroutine.
        // The master data lookup by itemNo happens before Reset clears the row.
        ItemElement itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

        // 初期化
        Reset();

        // Stored after Reset, because Reset swaps in an empty Bag, and the name-prefix helpers
        // below read m_ItemInfo.
        m_ItemInfo = item;
        var itemName = itemInfo.jpName;

        // アイテムアイコン
        itemIcon.SetItemInfo(itemInfo);

        // CommonParts gets the raw Bag before the kind-specific text is chosen.
        CommonParts.SetInfoEx(item);

        // Kinds 5, 2 and 7 show the plain name with empty parameter text. Kind 4 sets only the
        // name, and its parameter text is already empty from Reset. Kinds 6 and 3 build decorated
        // names and parameters.
        switch (itemInfo.itemKind)
        {
            //アクセサリ
            case 5:
                m_NameLabel.text = itemName;

                if (m_ParamLabel)
                {
                    m_ParamLabel.text = string.Empty;
                }

                break;

            //装備
            case 6:
            {
                // Subkind 42 shows the plain name, with a "スーツ：" prefix when is_suits is nonzero.
                // Any other subkind gets the released-character prefix, then the UNIQUE text if
                // the item is enhanced, then the name.
                if (itemInfo.itemsubKind == 42)
                {
                    if (item.is_suits == 0)
                    {
                        m_NameLabel.text = itemName;
                    }
                    else
                    {
                        m_NameLabel.text = "スーツ：" + itemName;
                    }
                }
                else
                {
                    UILabel itemNameLabel = m_NameLabel;
                    itemNameLabel.text =
                        CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(m_ItemInfo.released_character_no) +
                        (CommonUtil.GetItemTypeEnhanced(m_ItemInfo) ? StringTable.Get(StringTable.ID.UNIQUE) : "") +
                        itemName;
                }

                if (isGetUniqueInfo)
                {
                    // The coroutine yields what GetClothUniqueInfo returns. The callback then
                    // replaces the name and parameter chosen above, and it updates the element
                    // icon and flag only when m_ParamLabel exists.
                    yield return CommonUtil.GetClothUniqueInfo(item, uniqueInfo =>
                    {
                        m_ClothUniqueInfo = uniqueInfo.clothPacket;

                        m_NameLabel.text = uniqueInfo.name;

                        if (m_ParamLabel != null)
                        {
                            m_ParamLabel.text = uniqueInfo.param;

                            if (string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                            {
                                if (m_ElementIcon != null)
                                {
                                    m_ElementIcon.enabled = false;
                                }

                                // Clearing the element flag keeps SwitchStatusDetail from showing
                                // the hidden icon for this item.
                                m_isElemant = false;
                            }
                            else
                            {
                                m_ElementIcon.enabled = true;
                                m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                                m_isElemant = true;
                            }
                        }
                    });
                }
                else
                {
                    // Without unique info the parameter text comes from master data alone, with a
                    // null packet; m_ParamLabel must be assigned on this path.
                    m_ParamLabel.text = CommonUtil.GetClothParamText(null, itemInfo);
                }
            }
                break;

            //武器
            case 3:
            {
                // With isGetUniqueInfo the weapon name comes only from the callback, so the name
                // label stays empty from Reset until it runs. Without it, the name is built the
                // same way as for kind 6 and the weapon parameter text comes from master data.
                if (isGetUniqueInfo)
                {
                    yield return CommonUtil.GetWeaponUniqueInfo(item, uniqueInfo =>
                    {
                        m_WeaponUniqueInfo = uniqueInfo.wepPacket;
                        m_NameLabel.text = uniqueInfo.name;

                        if (m_ParamLabel != null)
                        {
                            m_ParamLabel.text = uniqueInfo.param;
                        }

                        if (m_ElementIcon != null)
                        {
                            if (!string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                            {
                                m_ElementIcon.enabled = true;
                                m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                                m_isElemant = true;
                            }
                            else
                            {
                                m_ElementIcon.enabled = false;
                                m_isElemant = false;
                            }
                        }
                    });
                }
                else
                {
                    UILabel itemNameLabel = m_NameLabel;
                    itemNameLabel.text =
                        CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(m_ItemInfo.released_character_no) +
                        (CommonUtil.GetItemTypeEnhanced(m_ItemInfo) ? StringTable.Get(StringTable.ID.UNIQUE) : "") +
                        itemName;

                    m_ParamLabel.text = CommonUtil.GetWeaponParamText(null, itemInfo, null);
                }
            }
                break;

            //展開可能アイテム( NPC強化スキル取得用 )
            case 2:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }

                break;
            }

            //強化素材？ ( NPC強化アイテム )
            case 7:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }

                break;
            }

            //ミッション系です
            case 4:
            {
                m_NameLabel.text = itemName;
            }

                break;


            default:
            {
                m_NameLabel.text = itemName;
                // Replaces the name with the kind and subkind numbers; for example kind 9, subkind
                // 1 shows "●9,1".
                m_NameLabel.text = "●" + itemInfo.itemKind + "," + itemInfo.itemsubKind;
                break;
            }
        }

        // アイテム数
        if (m_ItemCount != null)
        {
            // Written after the switch, so when unique info is requested the count appears only
            // after the yielded call has finished; itemCount 12 shows "12".
            m_ItemCount.text = item.itemCount.ToString();
        }
    }

    public void SetItem(InventoryListResponsePacket.Bag item)
    {
        // Synchronous fill that never fetches unique info. m_ItemInfo is assigned again after
        // Reset, because Reset swaps in an empty Bag.
        m_ItemInfo = item;

        Reset();

        m_ItemInfo = item;

        var itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        var itemName = itemInfo.jpName;

        // アイテムアイコン
        itemIcon.SetItemInfo(itemInfo);

        CommonParts.SetInfoEx(item);

        // Unlike the coroutine, kind 6 always gets the plain name and empty parameter here;
        // callers can follow up with SetClothUniqueInfo or SetWeaponUniqueInfo.
        switch (itemInfo.itemKind)
        {
            // アクセサリ
            case 5:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }
            }
                break;

            case 6:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }
            }
                break;

            // 装備
            case 3:
            {
                // fixing_owner_flg forces the UNIQUE prefix. Otherwise UNIQUE is added when the
                // released-character name is non-empty or the item is enhanced. The character name
                // itself is not put into the label here, unlike in the coroutine.
                if (itemInfo.fixing_owner_flg)
                {
                    m_NameLabel.text = StringTable.Get(StringTable.ID.UNIQUE) + itemName;
                }
                else
                {
                    m_NameLabel.text =
                        (CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(m_ItemInfo.released_character_no) != string.Empty ||
                         CommonUtil.GetItemTypeEnhanced(m_ItemInfo)
                            ? StringTable.Get(StringTable.ID.UNIQUE)
                            : string.Empty) + itemName;
                }

                if (m_ParamLabel != null)
                {
                    UILabel l = m_ParamLabel;
                    // Appends to the text Reset just emptied, so the label ends up holding only
                    // the returned parameter text.
                    l.text += CommonUtil.GetClothParamText(null, itemInfo);
                }
            }
                break;

            // 展開可能アイテム( NPC強化スキル取得用 )
            case 2:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }
            }
                break;

            // 強化素材？ ( NPC強化アイテム )
            case 7:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }

                break;
            }

            // ミッション系です
            case 4:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }
            }
                break;

            default:
            {
                m_NameLabel.text = itemName;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = string.Empty;
                }
            }
                break;
        }

        if (m_ItemCount != null)
        {
            m_ItemCount.text = item.itemCount.ToString();
        }
    }

    public void SetItemIcon(ItemElement itemInfo)
    {
        // Changes only the icon; the labels, count and markers keep their current values.
        itemIcon.SetItemInfo(itemInfo);
    }

    public void SetItemIconPath(string path)
    {
        itemIcon.SetIcon(path);
    }

    // 取得が完了した際にはこの関数を能動的に呼び出してあげてください。
    public void SetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag, ItemInfoWeaponResponsePacket wepPacket)
    {
        // The packet is stored before the call, so WeaponUniqueInfo already returns it even before
        // the callback fills the name, parameter, element icon and slot icons.
        m_WeaponUniqueInfo = wepPacket;

        CommonUtil.GetWeaponUniqueInfo(bag, wepPacket,
            uniqueInfo =>
            {
                m_NameLabel.text = uniqueInfo.name;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = uniqueInfo.param;
                }

                if (m_ElementIcon != null)
                {
                    if (!string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                    {
                        m_ElementIcon.enabled = true;
                        m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                        m_isElemant = true;
                    }
                    else
                    {
                        m_ElementIcon.enabled = false;
                        m_isElemant = false;
                    }
                }

                CommonParts.SetSlotIcon(uniqueInfo);
            }, true);
    }

    public void SetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag)
    {
        // Uses the NotSever variant with no packet in hand. m_WeaponUniqueInfo keeps its previous
        // value until the callback supplies uniqueInfo.wepPacket.
        CommonUtil.GetWeaponUniqueInfoNotSever(bag,
            uniqueInfo =>
            {
                m_WeaponUniqueInfo = uniqueInfo.wepPacket;
                m_NameLabel.text = uniqueInfo.name;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = uniqueInfo.param;
                }

                if (m_ElementIcon != null)
                {
                    if (!string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                    {
                        m_ElementIcon.enabled = true;
                        m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                        m_isElemant = true;
                    }
                    else
                    {
                        m_ElementIcon.enabled = false;
                        m_isElemant = false;
                    }
                }

                CommonParts.SetSlotIcon(uniqueInfo);
            }, true);
    }

    public void SetWeaponUniqueInfo(InventoryListResponsePacket.Bag bag, CommonUtilBase.WeaponUniqueInfos wepUniInfo)
    {
        // Forwards only wepPacket; the name, parameter and element path are derived again through
        // the callback instead of being taken from wepUniInfo.
        SetWeaponUniqueInfo(bag, wepUniInfo.wepPacket);
    }

    public void SetClothUniqueInfo(InventoryListResponsePacket.Bag bag, ItemInfoClothingResponsePacket clothPacket)
    {
        // Mirrors the weapon overload: the packet is stored first, and the callback sets the name,
        // parameter, element icon, m_isElemant and slot icons.
        m_ClothUniqueInfo = clothPacket;

        CommonUtil.GetClothUniqueInfo(bag, clothPacket,
            uniqueInfo =>
            {
                m_NameLabel.text = uniqueInfo.name;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = uniqueInfo.param;
                }

                if (m_ElementIcon != null)
                {
                    if (string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                    {
                        m_ElementIcon.enabled = false;
                        m_isElemant = false;
                    }
                    else
                    {
                        m_ElementIcon.enabled = true;
                        m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                        m_isElemant = true;
                    }
                }

                CommonParts.SetSlotIcon(uniqueInfo);
            }, true);
    }

    public void SetClothUniqueInfo(InventoryListResponsePacket.Bag bag)
    {
        // Like the weapon NotSever overload, m_ClothUniqueInfo changes only when the callback
        // runs.
        CommonUtil.GetClothUniqueInfoNotSever(bag,
            uniqueInfo =>
            {
                m_ClothUniqueInfo = uniqueInfo.clothPacket;
                m_NameLabel.text = uniqueInfo.name;

                if (m_ParamLabel != null)
                {
                    m_ParamLabel.text = uniqueInfo.param;
                }

                if (m_ElementIcon != null)
                {
                    if (!string.IsNullOrEmpty(uniqueInfo.ElementIconPath))
                    {
                        m_ElementIcon.enabled = true;
                        m_ElementIcon.spriteName = uniqueInfo.ElementIconPath;
                        m_isElemant = true;
                    }
                    else
                    {
                        m_ElementIcon.enabled = false;
                        m_isElemant = false;
                    }
                }

                CommonParts.SetSlotIcon(uniqueInfo);
            }, true);
    }

    public void SetClothUniqueInfo(InventoryListResponsePacket.Bag bag, CommonUtilBase.ClothUniqueInfos clothInfo)
    {
        // Forwards only clothPacket; the other values in clothInfo are derived again by the
        // callback.
        SetClothUniqueInfo(bag, clothInfo.clothPacket);
    }


    /// <summary>
    /// Clears the unique info, text and marks and puts in an empty Bag. m_isElemant is cleared as
    /// well, so only the switch or the callbacks set it again for an item with an element.
    /// </summary>
    public void Reset()
    {
        // Colours, m_isNoneItem, the collider, the key sprite, the rank root's active state and
        // the name label's pivot are not touched here; NormalMode, ChangeNormal and the fills
        // handle those.
        m_WeaponUniqueInfo = null;
        m_ClothUniqueInfo = null;

        m_NameLabel.text = string.Empty;
        if (m_ParamLabel != null)
        {
            m_ParamLabel.text = string.Empty;
        }

        if (m_ItemCount != null)
        {
            m_ItemCount.text = string.Empty;
        }

        if (m_Emark != null)
        {
            m_Emark.enabled = false;
        }

        if (m_RegisterMark != null)
        {
            m_RegisterMark.enabled = false;
        }

        if (m_ElementIcon != null)
        {
            m_ElementIcon.enabled = false;
        }

        m_isElemant = false;

        m_ItemInfo = new InventoryListResponsePacket.Bag();

        CommonParts.Reset();

        // Puts the icon back into its normal state, undoing NoItemMode's empty-icon state before a
        // new fill.
        itemIcon.NormalState();
    }

    public void NotExistItem(string reason)
    {
        // Calls NoItemMode first, then hides the icon and replaces the no-item text with reason.
        // The label is centred at local (0, 0, -1), and nothing in this class moves it back, so
        // later fills keep the centred name.
        NoItemMode();
        itemIcon.SetIconEnable(false);

        m_NameLabel.text = reason;
        m_NameLabel.pivot = UIWidget.Pivot.Center;
        m_NameLabel.transform.localPosition = new Vector3(0f, 0f, -1f);
    }

    public virtual void ChangeDark()
    {
        // The E and register marks turn dark red (128, 0, 0) instead of grey, so they stay
        // red-tinted on a darkened row.
        m_NameLabel.color = Color.gray;
        if (m_ParamLabel != null)
        {
            m_ParamLabel.color = Color.gray;
        }

        if (m_ElementIcon != null)
        {
            m_ElementIcon.color = Color.gray;
        }

        if (m_KeySprite != null)
        {
            m_KeySprite.color = Color.gray;
        }

        if (m_RegisterMark != null)
        {
            m_RegisterMark.color = new Color32(128, 0, 0, 255);
        }

        if (m_ItemCount != null)
        {
            m_ItemCount.color = Color.gray;
        }

        if (m_Emark != null)
        {
            m_Emark.color = new Color32(128, 0, 0, 255);
        }

        CommonParts.ChangeColor(Color.gray);
        itemIcon.SetDarkColor();
    }

    public virtual void ChangeNormal()
    {
        // Sets fixed colours, white for most parts and red for the two marks, rather than
        // restoring whatever colours were there before ChangeDark.
        m_NameLabel.color = Color.white;

        if (m_ParamLabel != null)
        {
            m_ParamLabel.color = Color.white;
        }

        if (m_ElementIcon != null)
        {
            m_ElementIcon.color = Color.white;
        }

        if (m_KeySprite != null)
        {
            m_KeySprite.color = Color.white;
        }

        if (m_RegisterMark != null)
        {
            m_RegisterMark.color = Color.red;
        }

        if (m_ItemCount != null)
        {
            m_ItemCount.color = Color.white;
        }

        if (m_Emark != null)
        {
            m_Emark.color = Color.red;
        }

        CommonParts.ChangeColor(Color.white);
        itemIcon.SetNormalColor();
    }

    public void SetItemIconEnable(bool isEnable)
    {
        // Shows or hides only the icon; NotExistItem uses the same call to hide it.
        itemIcon.SetIconEnable(isEnable);
    }

    /// <summary>
    /// ItemIconをアバター非対応アイコンにする
    /// </summary>
    public void SetNonAvatarIcon()
    {
        itemIcon.SetNonAvatarIcon();
    }

    #endregion
}
