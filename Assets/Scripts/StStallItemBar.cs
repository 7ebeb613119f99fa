/*
 * Shows one street-stall list row for an inventory bag entry: the icon, frame, name, count, effect
 * text and rank and slot parts, greyed out when the item is currently equipped. Init hands in
 * shared weapon and clothing caches plus the equip list. SetItemInfo (also reached through the
 * Item setter) then resets the row, fills it from the global item table, and for weapons and armor
 * starts a coroutine that reads the cache or asks the server for the item's details. SetNonName
 * turns the row into an empty placeholder instead. Colors switch between ChangeNormalBar's normal
 * scheme and NotSell's greyed scheme.
 */
using UnityEngine;
using System.Collections;

public class StStallItemBar : MonoBehaviour
{
    private const string FILL_SLOT_ICON  = "Jewel_yellow";
    private const string EMPTY_SLOT_ICON = "Jewel_space";


    #region SERIALIZE

    /// <summary>
    /// Element icon, kept disabled unless unique item info supplies a non-empty ElementIconPath.
    /// </summary>
    [SerializeField]
    private UISprite m_ElementIcon;

    /// <summary>アイテム名</summary>
    [SerializeField]
    private UILabel m_NameInput;

    /// <summary>アイテム数</summary>
    [SerializeField]
    private UILabel m_CountInput;

    /// <summary>効果テキストラベル</summary>
    [SerializeField]
    private UILabel m_EffectInputLabel;

    #endregion SERIALIZE


    #region PRIVATE_VARIABLES

    /// <summary>
    /// Bag entry the row currently shows; the coroutines and the equip check compare its
    /// itemUniqueNo against replies and lists.
    /// </summary>
    private InventoryListResponsePacket.Bag m_Item;
    /// <summary>
    /// These three child objects are looked up by name in Awake, so Awake must have run before any
    /// fill or color method touches them.
    /// </summary>
    private GameObject                      m_IconImage;
    private GameObject                      m_Back;
    private GameObject                      m_EMark;
    /// <summary>
    /// Set true only when the item's unique number is found in the matching equip list during
    /// SetItemInfo.
    /// </summary>
    private bool                            m_isEquip = false;

    /// <summary>露店に登録されているかどうか</summary>
    private bool m_isNotAuction = false;
    /// <summary>
    /// Reset to zero by Awake and SetItemInfo; otherwise only read or written through BuildCount.
    /// </summary>
    private int  m_BuildCount   = 0;

    /// <summary>枠</summary>
    [SerializeField]
    private UISprite m_IconWaku;

    /// <summary>武器情報のキャッシュ</summary>
    private CompactDictionary<long, ItemInfoWeaponResponsePacket>   m_WeaponDict;

    /// <summary>防具情報のキャッシュ</summary>
    private CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothDict;

    /// <summary>装備リスト.主に属性情報</summary>
    private EquipListResponsePacket m_EquipList;

    /// <summary>フレーム色定数：白</summary>
    private readonly string WAKU_WHITE = ResourcePath.GetCommonItemPath("Jewel_waku_white");

    /// <summary>フレーム色定数：青</summary>
    private readonly string WAKU_BLUE  = ResourcePath.GetCommonItemPath("Jewel_waku_blue");

    /// <summary>"/"テキスト</summary>
    [SerializeField]
    private UILabel m_SlashLabel;

    /// <summary>
    /// Grid holding the rank icons; Awake passes it with the slash label to
    /// CommonParts.GetRankIcon.
    /// </summary>
    [SerializeField]
    private UIGrid m_RankRoot;

    #region READONLY

    /// <summary>濃い色</summary>
    private readonly Color32 DARK_RED = new Color32(128, 0, 0, 255);

    /// <summary>通常色</summary>
    private readonly Color32 NORMAL_RED = new Color32(255, 80, 80, 255);

    #endregion READONLY

    /// <summary>
    /// Shared helper for rank icons, slot icons and item info; SetItemInfo and SetNonName call
    /// Reset on it before the row is refilled.
    /// </summary>
    protected ItemBarCommonParts CommonParts;

    #endregion PRIVATE_VARIABLES


    #region GETTER_SETTER

    public UIGrid RankIconRoot
    {
        get { return m_RankRoot; }
        set { this.m_RankRoot = value; }
    }


    public bool IsEquip
    {
        get { return this.m_isEquip; }
        set { this.m_isEquip = value; }
    }

    public bool IsNotAuction
    {
        get { return this.m_isNotAuction; }
        set { this.m_isNotAuction = value; }
    }

    public int BuildCount
    {
        get { return this.m_BuildCount; }
        set { this.m_BuildCount = value; }
    }

    public InventoryListResponsePacket.Bag Item
    {
        get
        {
            return this.m_Item;
        }

        // Assigning does more than store the value: it runs the full SetItemInfo refresh, which
        // may start a coroutine.
        set
        {
            this.SetItemInfo(value);
        }
    }

    #endregion GETTER_SETTER


    #region UNTIY_EVENTS

    /// <summary>
    /// The prefab must contain children named "Back", "E_mark" and "Icon_Image", because
    /// transform.Find returns null when a child is missing and reading gameObject on it would
    /// throw.
    /// </summary>
    private void Awake()
    {
        m_Back      = transform.Find("Back").gameObject;
        m_EMark     = transform.Find("E_mark").gameObject;
        m_IconImage = transform.Find("Icon_Image").gameObject;
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        m_ElementIcon.enabled = false;  //無効化しておく
        m_BuildCount          = 0;
        m_isEquip             = false;
        m_isNotAuction        = false;
        CommonUtilBase.SetActiveRecursively(m_EMark, false);
    }

    #endregion UNTIY_EVENTS


    #region PUBLIC_METHODS

    /// <summary>初期化処理</summary>
    public void Init(CompactDictionary<long, ItemInfoWeaponResponsePacket> weapon, CompactDictionary<long, ItemInfoClothingResponsePacket> cloth, EquipListResponsePacket packet)
    {
        // The caches are kept by reference, so packets the coroutines add become visible to every
        // other row sharing the same dictionaries.
        m_WeaponDict = weapon;
        m_ClothDict  = cloth;
        m_EquipList  = packet;
    }



    /// <summary>アイテム情報をセット</summary>
    public void SetItemInfo(InventoryListResponsePacket.Bag in_Item)
    {
        // Flags, E mark and colors are reset first so a reused row does not keep the previous
        // item's equipped look.
        m_Item = in_Item;
        m_isEquip      = false;
        m_isNotAuction = false;
        CommonUtilBase.SetActiveRecursively(m_EMark, false);
        ChangeNormalBar();

        this.m_EffectInputLabel.text = string.Empty;
        this.m_CountInput.text       = string.Empty;
        // SetNonName hides the count label, so it is shown again here whenever a real item is set.
        CommonUtilBase.SetActiveRecursively(this.m_CountInput.gameObject, true);
        m_BuildCount                 = 0;                      //作成件数
        m_ElementIcon.enabled        = false;
        
        //アイテム情報を取得
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
        
        UISprite iconSprite = m_IconImage.GetComponent<UISprite>();
        AtlasResources.inst.SetItemSpriteAtlas(iconSprite, itemElement.iconPath);
        // The frame takes the icon's atlas so the WAKU sprite names are resolved in the same atlas
        // as the item icon.
        m_IconWaku.atlas = iconSprite.atlas;

        // Kinds 6 and 7 get the blue frame; for example kind 2 or 3 falls to the else branch and
        // gets the white one.
        if (itemElement.itemKind == 7 || itemElement.itemKind == 6)
        {
            m_IconWaku.spriteName = WAKU_BLUE;
        }
        else
        {
            m_IconWaku.spriteName = WAKU_WHITE;
        }

        m_NameInput.text        = itemElement.jpName;          //アイテム名
        m_CountInput.text       = m_Item.itemCount.ToString(); //アイテム数

        //この順番が大変に重要.
        #region エレメントに依存する部分はここから
        
        CommonParts.Reset();
        
        // A coroutine runs synchronously up to its first yield, so a cache hit fills the row
        // before SetItemInfo returns, while a miss fills it on a later frame.
        if (itemElement.itemKind == 2) //武器
        {
            StartCoroutine(SetWeaponInfo());
        }
        else if (itemElement.itemKind == 3) //防具
        {
            StartCoroutine(SetClothingInfo());
        }

        // Only isTrade equal to 1 sets the flag; any other value, including 0, clears it.
        if (itemElement.isTrade == 1)
        {
            m_isNotAuction = true;
        }
        else
        {
            m_isNotAuction = false;
        }

        m_isEquip = false;

        #region 装備中かどうかを取得
        
        // Weapons and armor are matched against inEquipItemList, kinds 6 and 7 against
        // avatarItemList, and other kinds are never marked as equipped; this reads m_EquipList, so
        // Init must run first.
        if (itemElement.itemKind == 2 || itemElement.itemKind == 3)
        {
            long[] wearItems = m_EquipList.inEquipItemList;
            foreach (long uniqueNo in wearItems)
            {
                if (uniqueNo == m_Item.itemUniqueNo)
                {
                    m_isEquip = true;
                    // On the first match the E mark is shown and the row greyed via NotSell, then
                    // the search stops.
                    IsEMark();
                    break;
                }
            }
        }
        else if (itemElement.itemKind == 6 || itemElement.itemKind == 7)
        {
            long[] avatarItems = m_EquipList.avatarItemList;
            foreach (long uniqueNo in avatarItems)
            {
                if (uniqueNo == m_Item.itemUniqueNo)
                {
                    m_isEquip = true;
                    IsEMark();
                    break;
                }
            }
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Returns the same entry as the Item getter.
    /// </summary>
    public InventoryListResponsePacket.Bag GetItem()
    {
        return m_Item;
    }

    /// <summary>
    /// Unique weapons (nonzero itemUniqueNo) take their details from the cache or a server reply;
    /// items with unique number zero only get generic parameter text from the item table.
    /// </summary>
    private IEnumerator SetWeaponInfo()
    {
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        if (m_Item.itemUniqueNo != 0)
        {
            //ユニーク情報を持っているなら元々ある武器情報から名前、説明文をセット
            ItemInfoWeaponResponsePacket cachedPacket;
            if (m_WeaponDict.TryGetValue(m_Item.itemUniqueNo, out cachedPacket) == false)
            {
                ItemInfoWeaponResponsePacket wepPacket = null;
                // The request goes out with only the unique number; the handler below picks the
                // matching reply out of all incoming packets.
                NetManager.inst.SendPacket(new ItemInfoRequestPacket(m_Item.itemUniqueNo), true);
                PacketRecieveHandler handler = (paketType, packet) =>
                                               {
                                                   if (paketType == PacketType.ITEM_INFO_WEPON)
                                                   {
                                                       // Replies for other unique numbers are ignored, so
                                                       // several rows can wait at once without taking each
                                                       // other's packets.
                                                       if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == m_Item.itemUniqueNo)
                                                       {
                                                           wepPacket = (ItemInfoWeaponResponsePacket)packet;
                                                       }
                                                   }
                                               };

                NetManager.inst.packetRecieveEvent += handler;

                // Polls once per frame; the loop ends only after a matching reply has been
                // captured by the handler.
                while (wepPacket == null)
                {
                    yield return null;
                }

                // Unsubscribing after capture keeps later packets from reaching this handler.
                NetManager.inst.packetRecieveEvent -= handler;

                // Caching the reply lets later rows with the same unique number skip the request
                // and take the synchronous branch below.
                m_WeaponDict.Add(m_Item.itemUniqueNo, wepPacket);
                SetWeaponUniqueInfo(wepPacket);
            }
            else
            {
                ItemInfoWeaponResponsePacket wepPacket;
                if (m_WeaponDict.TryGetValue(m_Item.itemUniqueNo, out wepPacket))
                {
                    SetWeaponUniqueInfo(wepPacket);
                }
            }
        }
        else
        {
            //ユニーク情報を持っていなければ種別から説明文をセット
            UILabel labelCt = m_EffectInputLabel;
            // SetItemInfo cleared this label beforehand, so the appended text is the whole effect
            // description.
            labelCt.text = (labelCt.text + CommonUtil.GetWeaponParamText(null, itemElement, null));
        }
    }

    /// <summary>
    /// Same flow as SetWeaponInfo, but it waits for ITEM_INFO_CLOTHING replies, uses the clothing
    /// cache and fills through SetClothingUniqueInfo.
    /// </summary>
    private IEnumerator SetClothingInfo()
    {
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        if (m_Item.itemUniqueNo != 0)
        {
            //ユニーク情報を持っているなら元々ある防具情報から名前、説明文をセット
            ItemInfoClothingResponsePacket cachedPacket;
            if (m_ClothDict.TryGetValue(m_Item.itemUniqueNo, out cachedPacket) == false)
            {
                ItemInfoClothingResponsePacket clothPacket = null;
                NetManager.inst.SendPacket(new ItemInfoRequestPacket(m_Item.itemUniqueNo), true);
                PacketRecieveHandler handler = (paketType, packet) =>
                                               {
                                                   if (paketType == PacketType.ITEM_INFO_CLOTHING)
                                                   {
                                                       if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == m_Item.itemUniqueNo)
                                                       {
                                                           clothPacket = (ItemInfoClothingResponsePacket)packet;
                                                       }
                                                   }
                                               };

                NetManager.inst.packetRecieveEvent += handler;

                while (clothPacket == null)
                {
                    yield return null;
                }

                NetManager.inst.packetRecieveEvent -= handler;

                m_ClothDict.Add(m_Item.itemUniqueNo, clothPacket);
                SetClothingUniqueInfo(clothPacket);
            }
            else
            {
                ItemInfoClothingResponsePacket clothPacket;
                if (m_ClothDict.TryGetValue(m_Item.itemUniqueNo, out clothPacket))
                {
                    SetClothingUniqueInfo(clothPacket);
                }
            }
        }
        else
        {
            //ユニーク情報を持っていなければ種別から説明文をセット
            UILabel labelCt = m_EffectInputLabel;
            labelCt.text = (labelCt.text + CommonUtil.GetClothParamText(null, itemElement));
        }
    }

    /// <summary>
    /// When equipped it shows the E mark and applies the greyed scheme; otherwise it only hides the
    /// mark and leaves colors as they are, since ChangeNormalBar is what restores them.
    /// </summary>
    public void IsEMark()
    {
        if (m_isEquip)
        {
            // Eを表示
            CommonUtilBase.SetActiveRecursively(m_EMark, true);
            // 売却不可の配色に変更
            NotSell();
        }
        else
        {
            // Eを非表示
            CommonUtilBase.SetActiveRecursively(m_EMark, false);
        }
    }
    

    private void SellJudge()
    {
        if (m_isNotAuction)
        {
        }
    }

    private void OnEnable()
    {
    }

    /// <summary>
    /// The callback overwrites the name, element icon, effect text and slot icons with unique data,
    /// after which CommonParts is filled from the item table entry.
    /// </summary>
    public void SetWeaponUniqueInfo(ItemInfoWeaponResponsePacket packet)
    {
        CommonUtil.GetWeaponUniqueInfo(m_Item, packet, (info) =>
                                                       {
                                                           m_NameInput.text = info.name;

                                                           // An empty ElementIconPath hides the icon rather
                                                           // than leaving a previous item's sprite visible.
                                                           if (info.ElementIconPath != string.Empty)
                                                           {
                                                               m_ElementIcon.enabled = true;
                                                               m_ElementIcon.spriteName = info.ElementIconPath;
                                                           }
                                                           else
                                                           {
                                                               m_ElementIcon.enabled = false;
                                                           }

                                                           // Assignment replaces the label text rather than
                                                           // appending to it.
                                                           m_EffectInputLabel.text = info.param;

                                                           CommonParts.SetSlotIcon(info);
                                                       }, true);

        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
        CommonParts.SetInfo(itemElement, false);
    }

    /// <summary>
    /// Clothing counterpart of SetWeaponUniqueInfo, using GetClothUniqueInfo and the same label,
    /// icon and slot updates.
    /// </summary>
    public void SetClothingUniqueInfo(ItemInfoClothingResponsePacket packet)
    {
        CommonUtil.GetClothUniqueInfo(m_Item, packet, (info) =>
                                                      {
                                                          m_NameInput.text = info.name;
                                                          m_EffectInputLabel.text = info.param;

                                                          if (info.ElementIconPath != string.Empty)
                                                          {
                                                              m_ElementIcon.enabled = true;
                                                              m_ElementIcon.spriteName = info.ElementIconPath;
                                                          }
                                                          else
                                                          {
                                                              m_ElementIcon.enabled = false;
                                                          }
                                                          CommonParts.SetSlotIcon(info);

                                                      }, true);

        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);

        CommonParts.SetInfo(itemElement, false);
    }
    #endregion PUBLIC_METHODS







    #region PRIVATE_METHODS

    /// <summary>
    /// 名前非表示
    /// </summary>
    public void SetNonName()
    {
        // アイテム名 空白
        ChangeNormalBar();

        // The placeholder icon is the "Empty" sprite in item_atlas1, and the frame below is
        // switched to that atlas so WAKU_WHITE resolves there.
        UISprite iconSprite = m_IconImage.GetComponent<UISprite>();
        iconSprite.atlas      = AtlasResources.inst.item_atlas1;
        iconSprite.spriteName = "Empty";

        //枠線
        m_IconWaku.atlas      = AtlasResources.inst.item_atlas1;
        m_IconWaku.spriteName = WAKU_WHITE;
        // The placeholder caption comes from the stall manager's text table.
        m_NameInput.text      = StreetStallManager.inst.m_TextDict[132]; //出品空き

        this.m_EffectInputLabel.text = string.Empty;
        // The count label is hidden here; SetItemInfo shows it again when the row is reused.
        CommonUtilBase.SetActiveRecursively(this.m_CountInput.gameObject, false);
        CommonParts.Reset();
        // Zeroing itemNo marks the held entry as having no item while the row shows the
        // placeholder.
        m_Item.itemNo         = 0;
        m_isEquip             = false;
        m_isNotAuction        = false;
        this.m_ElementIcon.enabled = false;

        CommonUtilBase.SetActiveRecursively(m_EMark, false);
    }

    /// <summary>
    /// 売却できないようにバー色を黒くする
    /// </summary>
    private void NotSell()
    {
        // Greyed scheme: black background, grey labels, icon, frame, rank icons and element icon,
        // and DARK_RED for the E mark.
        m_Back.GetComponent<UISprite>().color = Color.black;

        m_NameInput.color = Color.gray;
        m_CountInput.color = Color.gray;

        m_EffectInputLabel.color = Color.gray;
        m_IconImage.GetComponent<UISprite>().color = Color.gray;
        m_IconWaku.color = Color.gray;

        UILabel label = m_EMark.GetComponent<UILabel>();
        label.color = DARK_RED;

        RankIconsColorChange(Color.gray);
        m_ElementIcon.color = Color.gray;
    }

    /// <summary>
    /// 売却できるように色を元にもどす
    /// </summary>
    private void ChangeNormalBar()
    {
        // Inverse of NotSell: white everywhere and NORMAL_RED for the E mark; SetItemInfo and
        // SetNonName call it first so every refill starts from this scheme.
        m_Back.GetComponent<UISprite>().color = Color.white;

        m_NameInput.color = Color.white;
        m_CountInput.color = Color.white;

        RankIconsColorChange(Color.white);

        m_EffectInputLabel.color = Color.white;
        m_IconImage.GetComponent<UISprite>().color = Color.white;
        m_IconWaku.color = Color.white;

        UILabel label = m_EMark.GetComponent<UILabel>();
        label.color = NORMAL_RED;
        m_ElementIcon.color = Color.white;
    }

    /// <summary>
    /// Rank icon colors are owned by CommonParts, so color changes are passed through to it.
    /// </summary>
    private void RankIconsColorChange(Color32 color)
    {
        this.CommonParts.ChangeColor(color);
    }
    #endregion PRIVATE_METHODS

}
