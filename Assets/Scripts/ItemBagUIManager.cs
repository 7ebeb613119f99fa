/*
 * Runs the inventory screen: on Awake it registers itself in the static m_inst, builds the bag
 * panel and window, hides the main UI, and when the window closes it restores the main UI and
 * destroys the panel and its own GameObject. It also caches data that callers read back: bag
 * weight and slot counts set through SerBagInfo (read by CheckItemOver), the equipment buff list
 * fetched by BuffUpdate (scanned by GetElementUpgradeType), and the item special buff response
 * fetched by UpdateItemSpecialBuff (read by GetItemSpecialBuffRemainingTime). The static helpers
 * build equipment effect and status text by delegating to ItemDescription, CommonUtil and
 * StringTable. Each cache must be filled by its setter or coroutine before the matching reader
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Only one instance is reachable at a time through m_inst; the panel reference is static, so it is
/// shared by every instance.
/// </summary>
public class ItemBagUIManager : MonoBehaviour
{
    #region 定数&構造体
    /// <summary>
    /// Members without explicit values number from All = 0 up to Non = 10, so the alias names below
    /// reuse existing values rather than adding new ones.
    /// </summary>
    public enum ItemCategory
    {
        All,            // 全アイテム表示
        USE,                // 消費アイテム
        WEAPON,         // 武器
        ARMOR,          // 防具
        AVATAR_WEAPON,
        AVATAR_ARMOR,
        Collect,        // 収集アイテム
        SLOT_SPACE,
        SLOT_ATTACHED,
        SLOT_LOCKED,
        Non,            // なし
        // Other bag windows index their own category lists (one per category name, in their own
        // order) through these names, so they share the values 0..6 with the members above.
        ALL_ITEM = All, POISON_ITEM = 1, WEAPON_ITEM = 2, CLOTH_ITEM = 3, RING_ITEM = 4, DECORATION_ITEM = 5, BROOCH_ITEM = 6,
        /// <summary>
        /// A second alias set that also maps onto 1..6, so Consumption equals USE and Key equals
        /// Collect; comparisons between these names and the originals are true.
        /// </summary>
        Consumption = 1, Weapon = 2, Roomware = 3, Material = 4, Other = 5, Key = 6,
    };
    /// <summary>
    /// Public and value-typed, so it starts with every stat at zero until something writes to it.
    /// </summary>
    public EquipStatus m_equipStatus = new EquipStatus();
    public struct EquipStatus
    {
        public short minATK;
        public short maxATK;
        public short minMATK;
        public short maxMATK;
        public short DEF;
        public short MDEF;
        public short HIT;
        public short HP;
        public short SP;
        public short STR;
        public short INT;
        public short VIT;
        public short MEN;
        public short DEX;
    }
    #endregion

    #region メンバ

    /// <summary>
    /// Set by Create and destroyed in allDelete; being static, a second Create before allDelete
    /// replaces the reference held here.
    /// </summary>
    static GameObject m_itemBagPanel;
    /// <summary>
    /// allDelete waits frame by frame while this is true before destroying the GameObject.
    /// </summary>
    private bool avatarChangingFlag = false;

    /// <summary>装備品のバフ</summary>
    private BuffExInfo[] m_EquipBuffInfos = null;
    /// <summary>品別特殊効果のバフ</summary>
    private EnableItemSpecialBuffResponsePacket enableItemSpecialBuffRes = null;
    /// <summary>最後に取得した時間</summary>
    private System.DateTime itemSpecialBuffInitTime;
    /// <summary>重量</summary>
    private int m_Wight;
    /// <summary>フレーム</summary>
    private int m_Frame;
    /// <summary>所持制限</summary>
    private int m_FrameMaxCount;

    public BuffExInfo[] EquipBuffInfos { get { return m_EquipBuffInfos; } }
    public EnableItemSpecialBuffResponsePacket EnableItemSpecialBuffRes { get { return enableItemSpecialBuffRes; } }
    public System.DateTime ItemSpecialBuffInitTime { get { return itemSpecialBuffInitTime; } }
    #endregion

    /// <summary>
    /// Assigned in Awake; the most recently awakened instance wins.
    /// </summary>
    public static ItemBagUIManager m_inst = null;

    #region 内部関数

    /// <summary>
    /// Stores the current bag weight, used slot count and slot limit that CheckItemOver adds
    /// incoming items to, so it must be called before that check.
    /// </summary>
    public void SerBagInfo(int weight, int frame, int frame_max)
    {
        m_Wight = weight;
        m_Frame = frame;
        m_FrameMaxCount = frame_max;
    }

    /// <summary>
    /// Replaces m_EquipBuffInfos with whatever array the callback delivers; until this has run, the
    /// field stays null.
    /// </summary>
    public IEnumerator BuffUpdate()
    {
        yield return CommonApi.GetEquipBuffListStart((BuffExInfo[] arg1) =>
        {
            m_EquipBuffInfos = arg1;
        });
    }

    public System.Collections.IEnumerator UpdateItemSpecialBuff()
    {
        EnableItemSpecialBuffRequestPacket packet = new EnableItemSpecialBuffRequestPacket();
        // The callback swaps in the new response; the timestamp below is taken only after this
        // yield returns.
        yield return NetManager.inst.ExchangePacket<EnableItemSpecialBuffResponsePacket>((res) => { enableItemSpecialBuffRes = res; }, packet);
        // リクエストに成功してから更新する
        itemSpecialBuffInitTime = System.DateTime.Now;
    }

    /// <summary>
    /// Returns 0 when no response is cached yet or when the uid is not in the list, so callers
    /// cannot tell "no buff" from "expired". The value returned is the one stored at fetch time,
    /// not reduced by time elapsed since ItemSpecialBuffInitTime.
    /// </summary>
    public long GetItemSpecialBuffRemainingTime(long itemUid)
    {
        if (EnableItemSpecialBuffRes == null) { return 0L; }

        // 残り時間を取得
        int index = EnableItemSpecialBuffRes.InfoList.FindIndex(info => info.ItemUid == itemUid);
        if (index < 0) { return 0L; }
        var buffInfo = EnableItemSpecialBuffRes.InfoList[index];
        return buffInfo.RemainingTime;
    }

    /// <summary>
    /// Reports through the callback instead of a return value. It needs BuffUpdate to have filled
    /// m_EquipBuffInfos first, because the loop reads the field directly. The first buff that
    /// targets u_id and whose element type passes CheckAttUpgrade wins; buffs without a target uid
    /// are skipped.
    /// </summary>
    public void GetElementUpgradeType(long u_id, Action<bool, ElementType, float> dst)
    {
        foreach (var buff in m_EquipBuffInfos)
        {
            if (!buff.target_item_uid.HasValue)
            {
                continue;
            }

            if (buff.target_item_uid.Value != u_id)
            {
                continue;
            }

            var type = CommonUtil.GetElemntTypeByBuffID(buff.id);
            if (!ItemDescription.CheckAttUpgrade(type))
            {
                continue;
            }

            // The third argument is the buff's span, for example end 5000 and use 2000 give 3000;
            // the return right after stops at this first match.
            dst(true, type, buff.time_abs_end - buff.time_abs_use);

            return;
        }

        // Reached when nothing matched, including an empty buff array.
        dst(false, ElementType.NONE, 0f);
    }
    #endregion

    #region  外部関数

    /// <summary>
    /// 箱出現時の精算確認
    /// </summary>
    /// <param name="weight">取得アイテムの重量</param>
    /// <param name="num">取得アイテム数</param>
    public bool CheckItemOver(int weight, int num)
    {
        // The weight limit comes live from the player status, while the slot limit comes from the
        // value stored by SerBagInfo.
        int max = PlayerController.inst.playerStatus.maxWeight;

        // The limits are inclusive: with 80 carried, 20 incoming and max 100, 100 is not over, so
        // the check passes, but 21 incoming gives 101 and fails.
        if (m_Wight + weight > max)
        {
            return false;
        }
        else if (m_Frame + num > m_FrameMaxCount)
        {
            // Same rule for slots: 48 used plus 2 new against a limit of 50 passes; 3 new fails.
            return false;
        }

        // 精算可能...
        return true;
    }


    #endregion
    #region インベントリウィンドウNEW用
    /// <summary>
    /// Main UI stays hidden until allDelete turns it back on.
    /// </summary>
    private void Awake()
    {
        m_inst = this;
        Create();
        UIManager.MainUIVisible = false;// メインUI非表示
    }
    public void Create()//各生成
    {
        m_itemBagPanel = CommonApiBase.CreateUi("ItemBag/ItemBagPanel", "インベントリ");

        // The close callback ignores the window result, so any way of closing the window tears
        // down the whole screen.
        ItemBagWindow.Create((GameConstants.WindowResult res) =>
        {
            AllDelete();
        });
    }
    public Coroutine AllDelete()
    {
        return StartCoroutine(allDelete());
    }
    /// <summary>
    /// The main UI is restored first so it reappears even while teardown waits on
    /// avatarChangingFlag.
    /// </summary>
    private IEnumerator allDelete()
    {
        UIManager.MainUIVisible = true;// メインUI表示

        if (m_itemBagPanel != null)
        {
            DestroyImmediate(m_itemBagPanel);
        }

        while (avatarChangingFlag)
            yield return null;

        // GetComponent looks on this same object, so this destroys the manager's own GameObject;
        // it runs only after the avatar-change wait ends.
        DestroyImmediate( GetComponent<AvatarUISelectManager>().gameObject);
    }
    #region バック用静的関数
    /// <summary>
    /// <para>装備部位と装備箇所が載ってるページを判別</para>
    /// </summary>
    /// <param name="in_kind">ItemKindが格納される</param>
    /// <param name="in_subKind">ItemSubKindが格納される</param>
    public static EquipSite EquipPartsCheck(byte in_kind, byte in_subKind)
    {
        // Starts from the enum's default value, which is what is returned for kinds not handled
        // below and for clothing subkinds outside the five listed.
        EquipSite result = new EquipSite();
        if (in_kind == (byte)ItemKind.WEAPON)
        {
            result = EquipSite.WEAPON;
            return result;
        }
        else if (in_kind == (byte)ItemKind.CLOTTHING)
        {
            switch (in_subKind)
            {
                case (byte)ItemSubKind.HELMET: result = EquipSite.HEAD; return result;
                case (byte)ItemSubKind.ARMOR: result = EquipSite.BODY; return result;
                case (byte)ItemSubKind.GLOVES: result = EquipSite.HAND; return result;
                case (byte)ItemSubKind.SHOES: result = EquipSite.FOOT; return result;
                case (byte)ItemSubKind.ACCESSORY: result = EquipSite.ACCS; return result;
            }
        }
        else if (in_kind == (byte)ItemKind.AVATAR)
        {
            if (in_subKind == (byte)AvatarItemSubKind.WEAPON)
            {
                result = EquipSite.WEAPON;
                return result;
            }
            else if (in_subKind == (byte)AvatarItemSubKind.OTHER)
            {
                result = EquipSite.ACCESSORY;
                return result;
            }
            // Avatar items that are neither weapon nor other map to COUNT rather than the default
            // value.
            result = EquipSite.COUNT;
            return result;
        }
        return result;
    }
   
    /// <summary>
    /// 効果解析(道具に付与された精錬上昇効果)を返す
    /// </summary>
    /// <param name="in_info">道具明細表示用の(素材の)道具の情報</param>
    public static string ItemEffectGet(ItemInfo in_info)
    {
        // Returns an empty string for kinds other than weapon and clothing, or when the per-item
        // packet is missing.
        string result = string.Empty;

        if (in_info.m_itemKind == (byte)ItemKind.WEAPON)
        {
            if (in_info.weoinResPacket != null)
            {
                result = result + CommonUtil.GetWeaponParamText(in_info.weoinResPacket, null, null);
            }
        }
        else if (in_info.m_itemKind == (byte)ItemKind.CLOTTHING)
        {
            if (in_info.clothResPacket != null)
            {
                result = result + CommonUtil.GetClothParamText(in_info.clothResPacket, null);
            }
        }

        return result;
    }
    /// <summary>
    /// 道具の明細用の変動値取得 マスターデータ
    /// </summary>
    /// <param name="ele"></param>
    /// <returns></returns>
    public static string ItemEffectGet(ItemElement ele)
    {
        // Master-data variant: the element goes in the slot the per-item packet used above, so no
        // per-item packet is needed.
        string result = string.Empty;

        if (ele.itemKind == (byte)ItemKind.WEAPON)
        {
            result = result + CommonUtil.GetWeaponParamText(null, ele, null);
        }
        else if (ele.itemKind == (byte)ItemKind.CLOTTHING)
        {
            result = result + CommonUtil.GetClothParamText(null, ele);
        }

        return result;
    }

    /// <summary>
    /// 武器ならATKとMATK
    /// 防具ならDEFとMDEF
    /// 効果語ならそのままの数値を返す
    /// </summary>
    /// <param name="ele"></param>
    /// <param name="detail"></param>
    public static string ItemEffectGet<T>(ItemElement ele, T detail)
    {
        // The as-casts yield null when T is not the matching packet type, so a mismatched detail
        // just drops the per-item part.
        string result = string.Empty;

        var _evolutionInfo = detail as ItemInfoWeaponResponsePacket;
        var _armor_evolutionInfo = detail as ItemInfoClothingResponsePacket;

        if (ele.itemKind == (byte)ItemKind.WEAPON)
        {
            if (_evolutionInfo != null)
            {
                // Per-item values are written before the master values, and the two parts are
                // joined with no separator.
                result = result + GetWeaponEffectString(_evolutionInfo.inMinATK, _evolutionInfo.inMaxATK, _evolutionInfo.inMinMATK, _evolutionInfo.inMaxMATK);
            }

            result = result + GetWeaponEffectString(ele.minATK, ele.maxATK, ele.minMATK, ele.maxMATK);
        }
        else if (ele.itemKind == (byte)ItemKind.CLOTTHING)
        {
            if (_armor_evolutionInfo != null)
            {
                result = result + GetArmorEffectString(_armor_evolutionInfo.inDEF, _armor_evolutionInfo.inMDEF);
            }

            result = result + GetArmorEffectString(ele.DEF, ele.MDEF);
        }

        return result;
    }

    /// <summary>
    /// A pair is shown only when both ends are positive: (10, 15, 0, 0) yields the ATK label, a
    /// space and "10～15", with no MATK part; all zeros yield an empty string.
    /// </summary>
    private static string GetWeaponEffectString(int _minATK, int _maxATK, int _minMATK, int _maxMATK)
    {
        string base_ = String.Empty;
        string effectText = string.Empty;

        if (_minATK > 0 && _maxATK > 0)
        {
            base_ = effectText;
            effectText = base_ + StringTable.GetStringTable(StringTable.TableData.ITEM_ITEMBAG_ITEMEFFECT_ATK) + " " + _minATK + "～" + _maxATK + "";
        }

        if (_minMATK > 0 && _maxMATK > 0)
        {
            base_ = effectText;
            effectText = base_ + StringTable.GetStringTable(StringTable.TableData.ITEM_ITEMBAG_ITEMEFFECT_MATK) + " " + _minMATK + "～" + _maxMATK;
        }

        return effectText;
    }

    /// <summary>
    /// Same pattern as the weapon helper but single values: (12, 0) gives only the DEF label, a
    /// space and 12.
    /// </summary>
    private static string GetArmorEffectString(int _DEF, int _MDEF)
    {
        string base_ = String.Empty;
        string effectText = string.Empty;

        if (_DEF > 0)
        {
            base_ = effectText;
            effectText = base_ + StringTable.GetStringTable(StringTable.TableData.ITEM_ITEMBAG_ITEMEFFECT_DEF) + " " + _DEF + "";
        }

        if (_MDEF > 0)
        {
            base_ = effectText;
            effectText = base_ + StringTable.GetStringTable(StringTable.TableData.ITEM_ITEMBAG_ITEMEFFECT_MDEF) + " " + _MDEF;
        }

        return effectText;
    }

    /// <summary>
    ///ステータステキストを生成 
    /// </summary>
    /// <param name="in_Element">マスターデータの要素</param>
    /// <param name="in_info">道具の個別の情報</param>
    /// <param name="in_equipStatus">アイテム使ったときのバフ付きステータス</param>
    /// <param name="in_equipElementData">装備中のアイテムのマスタデータと情報 装備部位の順(頭、体、手、足、アクセ1、アクセ2)</param>
    public static string ItemStatusText(ItemElement in_Element, ItemInfo in_info, EquipStatus? in_equipStatus, EquipElementData[] in_equipElementData, GetItemStatusResponse itemStatus, byte arousalCount = 0)
    {
        // Convenience overload that throws away the description info and forwards arousalCount.
        var _dst_info = new ItemDescription.ItemDescInfo();

        return ItemStatusTextImpl(in_Element, in_info, in_equipStatus, in_equipElementData, ref _dst_info, itemStatus, arousalCount);
    }

    public static string ItemStatusText(ItemElement in_Element, ItemInfo in_info, EquipStatus? in_equipStatus, EquipElementData[] in_equipElementData, ref ItemDescription.ItemDescInfo _desc_info, GetItemStatusResponse itemStatus)
    {
        // This overload always passes an arousal count of 0 and hands the filled description info
        // back through the ref parameter.
        return ItemStatusTextImpl(in_Element, in_info, in_equipStatus, in_equipElementData, ref _desc_info, itemStatus, 0);
    }

    /// <summary>
    /// Finds the equipped item in the same equip site, builds a comparison description for weapons
    /// or clothing, fills a bag record from per-item or master data, then asks ItemDescription for
    /// the status text and appends an element suffix.
    /// </summary>
    private static string ItemStatusTextImpl(ItemElement in_Element, ItemInfo in_info, EquipStatus? in_equipStatus, EquipElementData[] in_equipElementData, ref ItemDescription.ItemDescInfo _desc_info, GetItemStatusResponse itemStatus, byte arousalCount)
    {
        string result = string.Empty;
        ItemDescription.EQItemDesc? _eq_desc = null;
        InventoryListResponsePacket.Bag param_bag = default(InventoryListResponsePacket.Bag);

        int _equip_id = -1;

        // The first entry whose site matches wins; entries with null info or element are skipped,
        // and _equip_id stays -1 when none match.
        if (in_equipElementData != null && in_equipElementData.Length > 0)
        {
            for (int i = 0; i < in_equipElementData.Length; i++)
            {
                if (in_equipElementData[i].itemInfo == null)
                {
                    continue;
                }

                if (in_equipElementData[i].equipElement == null)
                {
                    continue;
                }

                // Kinds that EquipPartsCheck does not handle all map to the same default value, so
                // two such items count as the same site here.
                if (EquipPartsCheck((byte)in_equipElementData[i].equipElement.itemKind, in_equipElementData[i].equipElement.itemsubKind)
                    != EquipPartsCheck((byte)in_Element.itemKind, in_Element.itemsubKind))
                {
                    continue;
                }

                _equip_id = i;
                break;
            }
        }

        // Falls back to 1 whenever the item has no per-item packet for its kind.
        var _u_even_reduce = 1;

        var _item_kind = in_Element.itemKind;

        if (_item_kind == (byte)ItemKind.WEAPON)
        {
            if (in_info != null && in_info.weoinResPacket != null)
            {
                _u_even_reduce = in_info.m_uneven_reduce;
            }
            else
            {
                _u_even_reduce = 1;
            }

            ItemInfoWeaponResponsePacket select_wep = in_info != null ? in_info.weoinResPacket : null;

            ItemElement _equip_ele = null;
            if (_equip_id >= 0)
            {
                _equip_ele = in_equipElementData[_equip_id].equipElement;
            }

            ItemInfoWeaponResponsePacket equip_wep = null;
            if (_equip_id >= 0)
            {
                equip_wep = in_equipElementData[_equip_id].itemInfo.weoinResPacket;
            }

            // _eq_desc is read later at the ItemDescription.ItemStatusText call; for kinds other
            // than weapon and clothing nothing sets it and it stays null.
            ItemDescription.SetWeaponDescImpl(new System.Action<ItemDescription.EQItemDesc>(_arg1 => { _eq_desc = _arg1; }), select_wep, in_Element, _u_even_reduce, _equip_ele, equip_wep, arousalCount);
        }
        else if (_item_kind == (byte)ItemKind.CLOTTHING)
        {
            if (in_info != null && in_info.clothResPacket != null)
            {
                _u_even_reduce = in_info.m_uneven_reduce;
            }
            else
            {
                _u_even_reduce = 1;
            }

            ItemInfoClothingResponsePacket select_cloth = in_info != null ? in_info.clothResPacket : null;

            ItemElement _equip_ele = null;
            if (_equip_id >= 0)
            {
                _equip_ele = in_equipElementData[_equip_id].equipElement;
            }

            ItemInfoClothingResponsePacket equip_cloth = null;
            if (_equip_id >= 0)
            {
                equip_cloth = in_equipElementData[_equip_id].itemInfo.clothResPacket;
            }

            ItemDescription.SetArmorDescImpl(new System.Action<ItemDescription.EQItemDesc>(_arg1 => { _eq_desc = _arg1; }), select_cloth, in_Element, _u_even_reduce, _equip_ele, equip_cloth, arousalCount);
        }

        // Without per-item info the record uses the master item number, a zero unique number and
        // count, unlocked and a zero released character number.
        param_bag = new InventoryListResponsePacket.Bag();

        param_bag.itemUniqueNo = in_info != null ? in_info.m_itemUniqueID : 0;
        param_bag.itemNo = in_info != null ? in_info.m_itemNo : in_Element.itemNo;
        param_bag.itemCount = in_info != null ? in_info.m_itemNum : 0;
        param_bag.locked = in_info != null ? in_info.m_isLock : false;
        param_bag.released_character_no = in_info != null ? in_info.m_released_character_no : 0;
        param_bag.uneven_reduce = _u_even_reduce;

        // Whatever the caller passed in by ref is overwritten with a freshly initialised value
        // before being filled.
        _desc_info = new ItemDescription.ItemDescInfo();
        _desc_info.Init();

        ItemDescription.ItemStatusText(in_Element, PlayerController.inst.playerStatus.level, PlayerController.inst.playerStatus.featureNo,
            _eq_desc, param_bag, ref _desc_info, itemStatus);

        result = result + _desc_info.desc;

        // The element suffix is added only for weapon or clothing items that carry a real element;
        // NONE and the three ATT_UP values are excluded.
        if (in_info != null
            && (in_info.m_itemKind == (byte)ItemKind.WEAPON || in_info.m_itemKind == (byte)ItemKind.CLOTTHING)
            && in_info.m_elementType != ElementType.NONE
            && in_info.m_elementType != ElementType.ATT_UP_1
            && in_info.m_elementType != ElementType.ATT_UP_2
            && in_info.m_elementType != ElementType.ATT_UP_3)
        {
            result = result + StringTable.GetStringTable(StringTable.TableData.ITEM_ITEMBAG_ELEMENT) + CommonUtil.GetElementTypeName(in_info.m_elementType, true);
        }

        return result;
    }


    /// <summary>
    /// 効果語のサブテキストを返す
    /// </summary>
    /// <param name="bag">効果語が付いてるアイテムの道具ステータス</param>
    /// <param name="dst">サブテキストの取得先</param>
    public static IEnumerator SetDescription(InventoryListResponsePacket.Bag bag, Action<ItemDescription.ItemDescInfo> dst, ItemDescription.EQItemDesc? eq_desc, bool isAuctionItem, bool isEquipWindow)
    {
        // Runs the work on GameSystem.inst, since this static method has no MonoBehaviour of its
        // own to start a coroutine on. dst receives _desc only after the inner coroutine has
        // finished.
        ItemDescription.ItemDescInfo _desc = new ItemDescription.ItemDescInfo();
        _desc.Init();

        yield return GameSystem.inst.StartCoroutine(ItemDescription.SetDescriptionImpl(_dst_info => { _desc.copy(ref _dst_info); }, bag, eq_desc, isAuctionItem, isEquipWindow));

        dst(_desc);
    }
    #endregion

    /// <summary>
    /// (武器用)
    /// ItemStatusの末尾に特殊効果、スキル、魔法石を追加する。
    /// </summary>
    /// <param name="selectItem">選択中アイテムの個別データ</param>
    /// <param name="item_ele">選択中アイテムのマスターデータ</param>
    /// <param name="type">重複回数</param>
    /// <param name="compare">比較した装備中のアイテムのマスターデータ</param>
    /// <param name="compare_wep_packet">比較した装備中のアイテムの個別データ</param>
    public static void SetWeaponDesc(Action<ItemDescription.EQItemDesc> dst, ItemInfoWeaponResponsePacket selectItem, ItemElement item_ele, int type, ItemElement compare, ItemInfoWeaponResponsePacket compare_wep_packet, byte arousalCount)
    {
        // Thin wrapper that forwards every argument unchanged to
        // ItemDescription.SetWeaponDescImpl.
        ItemDescription.SetWeaponDescImpl(_res_desc => { dst(_res_desc); }, selectItem, item_ele, type, compare, compare_wep_packet, arousalCount);
    }

    /// <summary>
    /// (防具用)
    /// ItemStatusの末尾に特殊効果、スキル、魔法石を追加する。
    /// </summary>
    /// <param name="selectItem">選択中アイテムの個別データ</param>
    /// <param name="item_ele">選択中アイテムのマスターデータ</param>
    /// <param name="type">重複回数</param>
    /// <param name="compare">比較した装備中のアイテムのマスターデータ</param>
    /// <param name="compare_cloth_packet">比較した装備中のアイテムの個別データ</param>
    public static void SetArmorDesc(Action<ItemDescription.EQItemDesc> dst, ItemInfoClothingResponsePacket selectItem, ItemElement item_ele, int type, ItemElement compare, ItemInfoClothingResponsePacket compare_cloth_packet, byte arousalCount)
    {
        // Clothing counterpart of SetWeaponDesc, forwarding unchanged to
        // ItemDescription.SetArmorDescImpl.
        ItemDescription.SetArmorDescImpl(_res_desc => { dst(_res_desc); }, selectItem, item_ele, type, compare, compare_cloth_packet, arousalCount);
    }

    #endregion
}
