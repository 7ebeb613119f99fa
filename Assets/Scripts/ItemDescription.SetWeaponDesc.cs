/*
 * Builds an item's description in coroutines that hand results back through callbacks instead of
 * return values. CreateDescription looks up the item's kind and runs the weapon (kind 2) or armor
 * (kind 3) coroutine to get an optional EQItemDesc. It then runs SetDescriptionImpl, which fetches
 * character stats, item status, copy-paper registration and equip buffs before calling
 * CreateDescriptionImpl. Each caller waits on the nested coroutine with yield return before it
 * reads the captured variable. SetWeaponDesc resolves attack ranges, finds an equipped item to
 * compare against, and reads and resets the shared m_compareEquipSite.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/////////////////////////////////////////////////////
public static partial class ItemDescription
{
    public partial struct ItemDescInfo
    {
        /// <summary>
        /// Sets every field to an empty value, and gives slotInfo a fresh list so later changes
        /// never touch another instance's list.
        /// </summary>
        public void Init()
        {
            desc = string.Empty;
            itemRank = 0;
            isEquip = false;
            iconPath = string.Empty;
            iconwakuName = string.Empty;
            attribute = ElementType.Default;
            defaultAttribute = ElementType.Default;
            attRemainTime = TimeSpan.FromSeconds(0);
            attName = string.Empty;
            attIconName = string.Empty;
            param = string.Empty;
            name = string.Empty;
            slotCap = 0;
            slotCnt = 0;
            upgradeCnt = 0;
            slotInfo = new List<int>();
            exp_per = 0;
            arosalCount = null;
            raceType = 0;
        }

        /// <summary>
        /// Struct assignment copies fields shallowly, which would leave both structs sharing one
        /// slotInfo list, so the list is rebuilt to give this copy its own.
        /// </summary>
        public void copy(ref ItemDescInfo _src)
        {
            this = _src;
            this.slotInfo = new List<int>(_src.slotInfo);
        }
    }

    public static IEnumerator CreateDescription(System.Action<ItemDescInfo> dst,
        InventoryListResponsePacket.Bag bag,
        int compareItemNo,
        bool isAuctionItem = false,
        bool isShopBuyWindow = false,
        bool isEquipWindow = false)
    {
        // Init runs right after default so reference fields such as slotInfo are not null before
        // the description is filled.
        ItemDescInfo info = default(ItemDescInfo);
        info.Init();

        ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
        EQItemDesc? _eq_desc = null;

        // Kinds other than 2 and 3 leave _eq_desc null, so SetDescriptionImpl gets no equipment
        // details.
        byte itemKind = (byte)item_element.itemKind;

        // 武器用
        if (itemKind == 2)
        {
            // The weapon and armor calls take itemNo and itemUniqueNo in opposite order, and the
            // weapon call passes uneven_reduce as the weapon type. A null arousal_count is sent as
            // 0.
            yield return GameSystem.inst.StartCoroutine(SetWeaponDesc(
                _res => _eq_desc = _res,
                bag.itemUniqueNo,
                bag.itemNo,
                compareItemNo,
                bag.uneven_reduce,
                isAuctionItem,
                isShopBuyWindow,
                isEquipWindow,
                bag.arousal_count.HasValue ? bag.arousal_count.Value : (byte)0));
        }
        // 装備用
        else if (itemKind == 3)
        {
            yield return GameSystem.inst.StartCoroutine(SetArmorDesc(
                _res => _eq_desc = _res,
                bag.itemNo,
                bag.itemUniqueNo,
                isAuctionItem,
                isShopBuyWindow,
                isEquipWindow,
                compareItemNo,
                bag.arousal_count.HasValue ? bag.arousal_count.Value : (byte)0));
        }

        // The callback copies the result into the local info, so dst only receives it once this
        // coroutine has finished.
        yield return GameSystem.inst.StartCoroutine(
            SetDescriptionImpl(_dst_info => info.copy(ref _dst_info), bag, _eq_desc, isAuctionItem, isEquipWindow));

        dst(info);
    }

    internal static IEnumerator SetDescriptionImpl(
        Action<ItemDescInfo> dst,
        InventoryListResponsePacket.Bag bag,
        EQItemDesc? eq_desc,
        bool isAuctionItem, bool isEquipWindow)
    {
        ChrStatResponsePacket chrStatPacket = null;
        // Character stats are requested every time, and the coroutine waits for the reply.
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
            _res => { chrStatPacket = _res; },
            new ChrStatRequestPacket());

        GetItemStatusResponse itemStatus = null;
        // Item status is fetched only for items with an arousal count above 0; otherwise
        // itemStatus stays null.
        if (bag.arousal_count.HasValue && bag.arousal_count.Value > 0)
        {
            yield return CommonApi.GetItemStatusStart(itemStatusDst =>
            {
                itemStatus = itemStatusDst;
            }, bag.itemUniqueNo);
        }

        int registItemNo = 0;
        // A missing constant gives 0, so only item number 0 would match. For any item that does
        // not match, registItemNo stays 0.
        int CONST_ID = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.COLLECT_BOOK_COPY_PAPER_ITEM_ID) ?? 0;
        if (bag.itemNo == CONST_ID)
        {
            yield return CommonApi.CollectBookGetPaperRegisteredId((res, id) =>
            {
                registItemNo = id;
            }, bag.itemUniqueNo);
        }

        // Starts as an empty array, so buffInfos is not null until the callback replaces it.
        BuffExInfo[] buffInfos = new BuffExInfo[0];
        yield return CommonApi.GetEquipBuffListStart(_res => { buffInfos = _res; });

        ItemDescInfo _dst_info = CreateDescriptionImpl(bag, eq_desc, isAuctionItem, isEquipWindow, chrStatPacket, itemStatus, buffInfos, registItemNo, true);
        dst(_dst_info);
    }

    private static IEnumerator SetWeaponDesc(Action<EQItemDesc> dst,
        long item_uid, int itemNo, int compareItemNo,
        int type,
        bool isAuctionItem, bool isShopBuyWindow = false, bool isEquipWindow = false,
        byte arousalCount = 0)
    {
        ItemElement _itemDB = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
        ItemInfoWeaponResponsePacket selectItem = null;

        // A nonzero uid asks the server, or the auction server, for the item's stats. A shop
        // window without a uid computes them locally. In every other case selectItem stays null.
        if (item_uid != 0)
        {
            if (!isAuctionItem)
            {
                NetManager.inst.SendPacket(_ItemInfoWeaponRequest(item_uid), true);
            }
            else
            {
                NetManager.inst.SendPacket(_AuctionItemInfoWeaponRequest(item_uid), true);
            }

            // The handler stores any ItemInfoWeaponResponsePacket that arrives. The loop checks
            // once per frame until one is set, then unsubscribes.
            PacketRecieveHandler handler = (_type, _packet) =>
            {
                var weaponPacket = _packet as ItemInfoWeaponResponsePacket;
                if (weaponPacket != null)
                {
                    selectItem = weaponPacket;
                }
            };
            NetManager.inst.packetRecieveEvent += handler;

            while (selectItem == null)
            {
                yield return null;
            }

            NetManager.inst.packetRecieveEvent -= handler;
        }
        else if (isShopBuyWindow)
        {
            // Each bonus is a share of the stat's range, truncated toward zero. Example: minATK
            // 100 and maxATK 150 give a range of 50. With minATKAdj 10, minAdd is 5 and minATK
            // becomes 105. With maxATKAdj 20, maxAdd is 10 and maxATK becomes 160. An adjustment
            // of -15 gives -7.5, which truncates to -7.
            WeaponTypeElement weaponType = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(type);
            int minAdd = 0;
            int maxAdd = 0;
            int range = 0;

            range = _itemDB.maxATK - _itemDB.minATK;
            minAdd = (int)(range * (weaponType.minATKAdj / 100d));
            maxAdd = (int)(range * (weaponType.maxATKAdj / 100d));
            int minATK = _itemDB.minATK + minAdd;
            int maxATK = _itemDB.maxATK + maxAdd;

            range = _itemDB.maxMATK - _itemDB.minMATK;
            minAdd = (int)(range * (weaponType.minMATKAdj / 100d));
            maxAdd = (int)(range * (weaponType.maxMATKAdj / 100d));
            int minMATK = _itemDB.minMATK + minAdd;
            int maxMATK = _itemDB.maxMATK + maxAdd;

            selectItem = new ItemInfoWeaponResponsePacket();
            selectItem.inMinATK = minATK;
            selectItem.inMaxATK = maxATK;
            selectItem.inMinMATK = minMATK;
            selectItem.inMaxMATK = maxMATK;
        }

        EquipListResponsePacket eqres = null;
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
            _res => { eqres = _res; },
            _EquipListRequest());

        // The shared site is used only in the equip window and only when it is non-negative;
        // otherwise slot 0 is compared. It is reset to -1 on every run so a value set for one
        // window does not carry into the next call.
        int compareSite = 0;
        if (isEquipWindow && m_compareEquipSite >= 0)
        {
            compareSite = m_compareEquipSite;
        }
        m_compareEquipSite = -1;

        // GetCompareEquip can replace compareItemNo through the callback before it is used below.
        yield return GameSystem.inst.StartCoroutine(GetCompareEquip(
            _no => compareItemNo = _no,
            item_uid, eqres.inEquipItemList[compareSite], isAuctionItem));

        ItemInfoWeaponResponsePacket wpPacket = null;
        // A 0 in the slot means nothing is equipped there, so no comparison packet is fetched. For
        // slot 1, the comparison also needs compareItemNo to be a weapon item.
        if (eqres.inEquipItemList[compareSite] != 0)
        {
            bool isCompare = true;
            if (compareSite == 1)
            {
                ItemElement compareItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(compareItemNo);
                if (compareItem == null || !CommonUtil.IsWeaponItem(compareItem))
                {
                    isCompare = false;
                }
            }

            if (isCompare)
            {
                yield return NetManager.inst.ExchangePacket<ItemInfoWeaponResponsePacket>(
                    _res => { wpPacket = _res; },
                    _ItemInfoWeaponRequest(eqres.inEquipItemList[compareSite]));
            }
        }

        ItemElement compareElement = null;
        // When compareItemNo is 0, compareElement stays null and is passed to SetWeaponDescImpl as
        // null.
        if (compareItemNo != 0)
        {
            compareElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(compareItemNo);
        }

        // Called without a yield as the last step, forwarding the finished EQItemDesc to dst.
        SetWeaponDescImpl(
            eq_desc => dst(eq_desc),
            selectItem,
            _itemDB,
            type,
            compareElement,
            wpPacket,
            arousalCount);
    }
}
