/*
 * Loads the player's bag and warehouse inventories, per-item detail packets for kind 2 and kind 3
 * items, and the equip list from the server, so that one shared creation window (NPC, skill,
 * evolution or weapon mode) can query them. The static factory overloads set static mode, shop and
 * event numbers before instantiating a prefab. Awake registers the instance, hides the main UI,
 * starts both inventory coroutines and opens the category window. Start waits for both arrays,
 * fills the detail dictionaries, builds the equip slot data and raises LoadEndFlag. The filtering
 * and counting methods then read those arrays, and Delete restores the UI and destroys both
 * windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CreateWindowManager : MonoBehaviour
{
    /// <summary>
    /// Created in Awake and destroyed together with this object in Delete.
    /// </summary>
    private CreateCategoryWindow CategoryWindow;

    /// <summary>
    /// Stays null until the GetItemBag callback runs; Start and Init poll it for non-null, and Init
    /// sets it back to null before reloading.
    /// </summary>
    private InventoryListResponsePacket.Bag[] BagItems;

    private InventoryListResponsePacket.Bag[] WarehouseItems;

    /// <summary>
    /// Keyed by itemUniqueNo and filled only for entries whose item kind is 2; Init clears it
    /// before refilling because entries are added with Add.
    /// </summary>
    private CompactDictionary<long, ItemInfoWeaponResponsePacket> WeaponUniqueInfoList;

    /// <summary>
    /// Same as the weapon table but for item kind 3.
    /// </summary>
    private CompactDictionary<long, ItemInfoClothingResponsePacket> ArmorUniqueInfoList;

    /// <summary>
    /// Assigned only in Start; while it is still null, IsEquip reports every item as equipped.
    /// </summary>
    private EquipListResponsePacket EquipInfo;

    /// <summary>
    /// One entry per slot of the equip list, in the same order as inEquipItemList.
    /// </summary>
    private EquipElementData[] m_equipElementData;

    /// <summary>
    /// Set to false while Start or Init is loading and true when they finish; Start sets it without
    /// waiting for the separately started GetPlayerStatus coroutine.
    /// </summary>
    public bool LoadEndFlag;

    //NPCショップのナンバー
    public static int Shop_no = 0;

    /// <summary>
    /// Written only by the two-argument factory overload; the other overloads leave it unchanged,
    /// so it keeps its last value.
    /// </summary>
    private static int eventNo;

    /// <summary>
    /// Set in Awake, so it points at whichever instance was created most recently.
    /// </summary>
    public static CreateWindowManager m_inst;

    /// <summary>
    /// Write-only from outside; Delete reads it to decide whether to reserve a quest progress
    /// check.
    /// </summary>
    private bool _isCreateItem;

    public bool isCreateItem
    {
        set
        {
            this._isCreateItem = value;
        }
    }

    public enum CreateType
    {
        NPC,
        SKILL,
        Evolution,
        WEAPON
    }

    /// <summary>
    /// Static, so the instance property below reads and writes state shared across all instances.
    /// </summary>
    private static CreateWindowManager.CreateType m_createType;

    public CreateWindowManager.CreateType createType
    {
        get { return m_createType; }
        set { m_createType = value; }
    }

    public static int EventNo
    {
        get { return eventNo; }
        set { eventNo = value ; }
    }

    /// <summary>
    /// The static fields are set before Instantiate because the new instance's Awake runs during
    /// instantiation. Shop_no is reset to 0 for the non-NPC modes.
    /// </summary>
    public static GameObject CreateWindowManagerCreate(CreateWindowManager.CreateType in_createType)
    {
        // スキル生成、進化、合成で共通の生成ウィンドウを使う
        CreateWindowManager.m_createType = in_createType;
        CreateWindowManager.Shop_no = 0;
        return UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("CreateWindow/CreateWindowManager"));
    }


    public static GameObject CreateWindowManagerCreate(int shop_no)
    {
        CreateWindowManager.m_createType = CreateType.NPC;
        CreateWindowManager.Shop_no = shop_no;
        return UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("CreateWindow/CreateWindowManager"));
    }

    /// <summary>
    /// Unlike the other overloads, this one instantiates the GachaCreateWindowManager prefab and
    /// also records the event number.
    /// </summary>
    public static GameObject CreateWindowManagerCreate(int shop_no,int event_no)
    {
        CreateWindowManager.m_createType = CreateType.NPC;
        CreateWindowManager.Shop_no = shop_no;
        CreateWindowManager.eventNo = event_no;
        return UnityEngine.Object.Instantiate<GameObject>((GameObject)Resources.Load("CreateWindow/GachaCreateWindowManager"));
    }


    public InventoryListResponsePacket.Bag[] GetBagItems()
    {
        return this.BagItems;
    }

    public InventoryListResponsePacket.Bag[] GetWarehouseItems()
    {
        return this.WarehouseItems;
    }

    /// <summary>
    /// Searches the bag first and then the warehouse, returning the first entry whose itemUniqueNo
    /// matches, or null if neither has it. Both arrays must already be loaded, since neither is
    /// checked for null here.
    /// </summary>
    public InventoryListResponsePacket.Bag? GetItemInfo(long uniqueID)
    {
        InventoryListResponsePacket.Bag[] arrayBag = this.BagItems;
        for (int index = 0; index < arrayBag.Length; ++index)
        {
            InventoryListResponsePacket.Bag temBag = arrayBag[index];
            if (temBag.itemUniqueNo == uniqueID)
            {
                return temBag;
            }
        }
        InventoryListResponsePacket.Bag[] arrayBag1 = this.WarehouseItems;
        for (int index = 0; index < arrayBag1.Length; ++index)
        {
            InventoryListResponsePacket.Bag temBag = arrayBag1[index];
            if (temBag.itemUniqueNo == uniqueID)
            {
                return temBag;
            }
        }

        return null;

    }


    public EquipElementData[] GetEquipElementData()
    {
        return m_equipElementData;
    }

    /// <summary>
    /// Reads the table filled during loading, so it is only meaningful for kind 2 items after Start
    /// or Init has run.
    /// </summary>
    public ItemInfoWeaponResponsePacket GetWeaponUniqueInfo(long uniqueID)
    {
        return this.WeaponUniqueInfoList[uniqueID];
    }

    public ItemInfoClothingResponsePacket GetArmorUniqueInfo(long uniqueID)
    {
        return this.ArmorUniqueInfoList[uniqueID];
    }

    /// <summary>
    /// The two inventory requests run as independent coroutines; Start waits for both of them to
    /// fill their arrays.
    /// </summary>
    void Awake()
    {
        CreateWindowManager.m_inst = this;
        UIManager.MainUIVisible = false;
        StartCoroutine(this.GetItemBag());
        StartCoroutine(this.GetWarehouse());
        this.WeaponUniqueInfoList = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        this.ArmorUniqueInfoList = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
        this.CategoryWindow = CommonApiBase.CreateUi("CreateWindow", "CreateCategoryWindow").GetComponent<CreateCategoryWindow>();
    }

    /// <summary>
    /// Runs after Awake, so the inventory requests are already in flight when the connect dialog
    /// opens.
    /// </summary>
    private IEnumerator Start()
    {
        LoadEndFlag = false;
        CommonUtilBase.CreateConnectDialog();
        // Waits one frame at a time until both callbacks have assigned their arrays.
        while (this.BagItems == null || this.WarehouseItems == null)
            yield return null;

        CommonUtilBase.DeleteConnectDialog();

        // Attaches the item master element to each entry in place, which the equip slot loop below
        // relies on. Kind 2 entries go to the weapon table and kind 3 entries to the armor table.
        for (int i = 0; i < this.BagItems.Length; i++)
        {
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.BagItems[i].itemNo);
            this.BagItems[i].itemElement = itemElement;
            if (itemElement.itemKind == 2)
            {
                this.GetWeaponUniqueInfo(this.BagItems[i]);
            }
            else if (itemElement.itemKind == 3)
            {
                this.GetArmorUniqueInfo(this.BagItems[i]);
            }
        }

        for (int i = 0; i < this.WarehouseItems.Length; i++)
        {
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.WarehouseItems[i].itemNo);
            this.WarehouseItems[i].itemElement = itemElement;
            if (itemElement.itemKind == 2)
            {
                this.GetWeaponUniqueInfo(this.WarehouseItems[i]);
            }
            else if (itemElement.itemKind == 3)
            {
                this.GetArmorUniqueInfo(this.WarehouseItems[i]);
            }
        }

        // Waits for the equip list exchange; EquipInfo is assigned in the callback before
        // execution continues.
        yield return NetManager.inst.ExchangePacket(delegate(EquipListResponsePacket res)
        {
            this.EquipInfo = res;
        }, new EquipListRequestPacket());

        this.m_equipElementData = new EquipElementData[this.EquipInfo.inEquipItemList.Length];
        for (int j = 0; j < this.m_equipElementData.Length; j++)
        {
            // A value of zero or less marks an empty slot, so that slot's fields are cleared.
            if (this.EquipInfo.inEquipItemList[j] <= 0)
            {
                this.m_equipElementData[j].itemInfo = null;
                this.m_equipElementData[j].equipElement = null;
                this.m_equipElementData[j].uniqueID = 0;
                continue;
            }

            // Only the bag is searched, so a slot whose item is not found in the bag keeps its
            // default values.
            foreach (var bag in BagItems)
            {
                if (this.EquipInfo.inEquipItemList[j] == bag.itemUniqueNo)
                {
                    this.m_equipElementData[j].itemInfo = new ItemInfo(bag.itemUniqueNo, bag.itemNo, bag.itemCount);
                    this.m_equipElementData[j].equipElement = bag.itemElement;
                    this.m_equipElementData[j].uniqueID = bag.itemUniqueNo;
                    // Depends on itemElement and the detail tables having been filled by the loops
                    // above, so this loop must run after them.
                    if (this.m_equipElementData[j].equipElement.itemKind == 2)
                    {
                        this.m_equipElementData[j].itemInfo.weoinResPacket = this.WeaponUniqueInfoList[bag.itemUniqueNo];
                    }
                    else if (this.m_equipElementData[j].equipElement.itemKind == 3)
                    {
                        this.m_equipElementData[j].itemInfo.clothResPacket = this.ArmorUniqueInfoList[bag.itemUniqueNo];
                    }
                }
            }
        }

        // Started without being awaited, so LoadEndFlag becomes true before the player status has
        // arrived.
        StartCoroutine(this.GetPlayerStatus());

        LoadEndFlag = true;
        yield break;
    }

    /// <summary>
    /// Unlike Start, this waits for the player status to arrive before finishing.
    /// </summary>
    public IEnumerator InitExec()
    {
        yield return this.Init();
        yield return this.GetPlayerStatus();
        yield break;
    }

    /// <summary>
    /// Reloads both inventories and the detail tables. Unlike Start, it does not attach itemElement
    /// to the new entries and does not refresh EquipInfo or the equip slot data.
    /// </summary>
    private IEnumerator Init()
    {
        LoadEndFlag = false;
        this.BagItems = null;
        this.WarehouseItems = null;
        this.WeaponUniqueInfoList.Clear();
        this.ArmorUniqueInfoList.Clear();
        StartCoroutine(this.GetItemBag());
        StartCoroutine(this.GetWarehouse());

        while (this.BagItems == null || this.WarehouseItems == null)
            yield return null;

        foreach (var temBag in BagItems)
        {
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(temBag.itemNo);
            if (itemElement.itemKind == 2)
            {
                this.GetWeaponUniqueInfo(temBag);
            }
            else if (itemElement.itemKind == 3)
            {
                this.GetArmorUniqueInfo(temBag);
            }
        }

        foreach (var temNagBag in WarehouseItems)
        {
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(temNagBag.itemNo);
            if (itemElement.itemKind == 2)
            {
                this.GetWeaponUniqueInfo(temNagBag);
            }
            else if (itemElement.itemKind == 3)
            {
                this.GetArmorUniqueInfo(temNagBag);
            }
        }

        LoadEndFlag = true;
        yield break;
    }

    private IEnumerator GetItemBag()
    {
        // Only the inBag array of the response is kept.
        yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket inventory)
        {
            this.BagItems = inventory.inBag;
        });
    }

    private IEnumerator GetWarehouse()
    {
        // The warehouse capacity passed to the callback is not used.
        yield return CommonApi.ListupGarageStart(delegate (InventoryListResponsePacket.Bag[] warehouseBags, int warehouseMax)
        {
            this.WarehouseItems = warehouseBags;
        });
    }

    /// <summary>
    /// The packet is keyed by item.itemUniqueNo, read after the call because the bag entry is
    /// passed by ref.
    /// </summary>
    public void GetWeaponUniqueInfo(InventoryListResponsePacket.Bag item)
    {
        ItemInfoWeaponResponsePacket packet = CommonUtil.GetDisguiseWeaponUniquePacket(ref item);
            this.WeaponUniqueInfoList.Add(item.itemUniqueNo, packet);
    }

    /// <summary>
    /// Sends an item info request and then subscribes a handler that keeps only weapon packets
    /// whose inUniqueNo matches; other packets are ignored. Once a match arrives, the handler is
    /// unsubscribed and res is called with the packet.
    /// </summary>
    public static IEnumerator weaponUniqueInfoGet(System.Action<ItemInfoWeaponResponsePacket> res, long uniqueID)
    {
        PacketRecieveHandler readFunc = null;
        ItemInfoWeaponResponsePacket weaponResPacket = null;

        NetManager.inst.SendPacket(new ItemInfoRequestPacket(uniqueID), true);


        readFunc = delegate (PacketType packetType, ResponsePacket packet)
           {
               if (packet is ItemInfoWeaponResponsePacket)
               {
                   if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == uniqueID)
                   {
                       weaponResPacket = (ItemInfoWeaponResponsePacket)packet;
                   }
               }
           };
        NetManager.inst.packetRecieveEvent += readFunc;

        while (weaponResPacket == null)
        {
            yield return null;
        }

        NetManager.inst.packetRecieveEvent -= readFunc;

        res(weaponResPacket);
    }

    /// <summary>
    /// Armor counterpart of GetWeaponUniqueInfo, storing the returned packet under
    /// bag.itemUniqueNo.
    /// </summary>
    private void GetArmorUniqueInfo(InventoryListResponsePacket.Bag bag)
    {
        ItemInfoClothingResponsePacket packet = CommonUtil.GetDisguiseClothUniquePacket(ref bag);
               this.ArmorUniqueInfoList.Add(bag.itemUniqueNo, packet);

    }

    /// <summary>
    /// Armor counterpart of weaponUniqueInfoGet, matching only clothing packets with the requested
    /// unique number.
    /// </summary>
    public static IEnumerator armorUniqueInfoGet(System.Action<ItemInfoClothingResponsePacket> res, long uniqueID)
    {
        PacketRecieveHandler readFunc = null;
        ItemInfoClothingResponsePacket clothingResPacket = null;

        NetManager.inst.SendPacket(new ItemInfoRequestPacket(uniqueID), true);
        readFunc = delegate (PacketType packetType, ResponsePacket packet)
        {
            if (packet is ItemInfoClothingResponsePacket)
            {
                if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == uniqueID)
                {
                    clothingResPacket = (ItemInfoClothingResponsePacket)packet;
                }
            }
        };
        NetManager.inst.packetRecieveEvent += readFunc;

        while (clothingResPacket == null)
        {
            yield return null;
        }

        NetManager.inst.packetRecieveEvent -= readFunc;

        res(clothingResPacket);
    }

    /// <summary>
    /// Returns every entry with the given item number, including locked and equipped ones. The
    /// warehouse is searched only when garageInclude is true, and either array is skipped while it
    /// is still null.
    /// </summary>
    public InventoryListResponsePacket.Bag[] GetMaterialItemsAll(int in_itemNo, byte in_minLevel, bool garageInclude)
    {
        List<InventoryListResponsePacket.Bag> items = new List<InventoryListResponsePacket.Bag>();
        InventoryListResponsePacket.Bag[] BagItems = GetBagItems();
        if (BagItems != null)
        {
        foreach (var bag in BagItems)
        {
            if (bag.itemNo == in_itemNo)
            {
                // A minimum level of 0 skips the level check. For example, with a minimum level of
                // 3, a weapon whose inUpgradeCount is 2 is left out.
                if (in_minLevel > 0)
                {
                    if (IsSatisfiesMinimumLevel(in_itemNo, bag.itemUniqueNo, in_minLevel))
                    {
                        items.Add(bag);
                    }
                }
                else
                {
                    items.Add(bag);
                }
            }
        }
        }

        if (WarehouseItems != null && garageInclude)
        {
        foreach (var bag in WarehouseItems)
        {
            if (bag.itemNo == in_itemNo)
            {
                if (in_minLevel > 0)
                {
                    if (IsSatisfiesMinimumLevel(in_itemNo, bag.itemUniqueNo, in_minLevel))
                    {
                        items.Add(bag);
                    }
                }
                else
                {
                    items.Add(bag);
                }
            }
        }
        }

        return items.ToArray();
    }

    /// <summary>
    /// Like GetMaterialItemsAll, but locked entries are always left out. When equipInclude is true,
    /// bag entries that IsEquip reports as equipped are skipped. Warehouse entries are never
    /// checked for equip state.
    /// </summary>
    public InventoryListResponsePacket.Bag[] GetMaterialItems(int in_itemNo, byte in_minLevel, bool garageInclude, bool equipInclude = false)
    {
        List<InventoryListResponsePacket.Bag> itemList = new List<InventoryListResponsePacket.Bag>();
        InventoryListResponsePacket.Bag[] bags = this.BagItems;

        if (bags != null)
        {
        foreach (var item in bags)
        {
            if(item.itemNo == in_itemNo)
            {
                if (in_minLevel > 0)
                {
                    if (IsSatisfiesMinimumLevel(in_itemNo, item.itemUniqueNo, in_minLevel))
                    {
                        if (!item.locked)
                        {
                            if (equipInclude)
                            {
                                if (IsEquip(item.itemUniqueNo))
                                {
                                    continue;
                                }
                            }
                            itemList.Add(item);
                        }
                    }
                }
                else
                {
                    if (!item.locked)
                    {
                        if (equipInclude)
                        {
                            if (IsEquip(item.itemUniqueNo))
                            {
                                continue;
                            }
                        }
                        itemList.Add(item);
                    }
                }
            }
        }
        }

        if (WarehouseItems != null && garageInclude)
        {
            InventoryListResponsePacket.Bag[] bags2 = this.WarehouseItems;
            foreach (var item in bags2)
            {
                if(item.itemNo == in_itemNo)
                {
                    if (in_minLevel > 0)
                    {
                        if (IsSatisfiesMinimumLevel(in_itemNo, item.itemUniqueNo, in_minLevel))
                        {
                            if (!item.locked)
                            {
                                itemList.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if(!item.locked)
                        {
                            itemList.Add(item);
                        }
                    }
                }
            }
        }

        return itemList.ToArray();
    }

    /// <summary>
    /// For kinds 2 and 3, this compares the stored inUpgradeCount with minLevel. For example,
    /// minLevel 3 with an upgrade count of 3 gives true, and a null packet gives false. Items of
    /// any other kind always pass.
    /// </summary>
    private bool IsSatisfiesMinimumLevel(int itemNo, long item_uid, byte minLevel)
    {
        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
        var itemKind = itemElement.itemKind;

        if (itemKind == 2)
        {
            ItemInfoWeaponResponsePacket resPacket = this.WeaponUniqueInfoList[item_uid];
            if (resPacket != null && resPacket.inUpgradeCount >= minLevel)
            {
                return true;
            }
            return false;
        }
        else if (itemKind == 3)
        {
            ItemInfoClothingResponsePacket resPacket = this.ArmorUniqueInfoList[item_uid];
            if (resPacket != null && resPacket.inUpgradeCount >= minLevel)
            {
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Returns true for an ID found in either the equip list or the avatar item list. Because a
    /// null EquipInfo also returns true, every item counts as equipped before the equip list loads,
    /// which makes GetPossessionNum return 0.
    /// </summary>
    public bool IsEquip(long uniqueID)
    {
        if (this.EquipInfo == null)
        {
            return true;
        }
        long[] equipInfo = this.EquipInfo.inEquipItemList;
        for (int i = 0; i < equipInfo.Length; i++)
        {
            long id = equipInfo[i];
            if (uniqueID == id)
            {
                return true;
            }
        }
        long[] avatarItemList = this.EquipInfo.avatarItemList;
        for (int j = 0; j < avatarItemList.Length; j++)
        {
            long avatarId = avatarItemList[j];
            if (uniqueID == avatarId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The quest progress check is reserved only when isCreateItem was set to true. Both the
    /// category window and this manager object are destroyed.
    /// </summary>
    public void Delete()
    {
        if (this._isCreateItem)
        {
            SceneManager.questProgressManager.ReservationQuestProgressCheck(0f, QuestProgressManager.RESERVE_TYPE.DEFAULT);
        }
        UIManager.MainUIVisible = true;

        Destroy(this.CategoryWindow.gameObject);
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// Applies the received character stats to the player controller's status.
    /// </summary>
    public IEnumerator GetPlayerStatus()
    {
        yield return NetManager.inst.ExchangePacket(delegate (ChrStatResponsePacket status)
        {
            PlayerController.inst.playerStatus.SetStatus(status);
        }, new ChrStatRequestPacket());
    }

    //アイテムの所持数を取得
    public int GetPossessionNum(int itemNo)
    {
        // Sums itemCount over unlocked, non-equipped entries, and unlike GetMaterialItems it
        // always includes the warehouse. For example, 5 unlocked and 2 locked in the bag plus 3 in
        // the warehouse gives 8.
        int possessionNum = 0;
        if (BagItems != null)
        {
            for (int i = 0; i < BagItems.Length; i++)
            {
                if (BagItems[i].itemNo == itemNo)
                {
                    if (!BagItems[i].locked)
                    {
                        if (!IsEquip(BagItems[i].itemUniqueNo))
                        {
                            possessionNum += BagItems[i].itemCount;
                        }
                    }
                }
            }
        }
        if (WarehouseItems != null)
        {
            for (int j = 0; j < WarehouseItems.Length; j++)
            {
                if (WarehouseItems[j].itemNo == itemNo)
                {
                    if (!WarehouseItems[j].locked)
                    {
                        if (!IsEquip(WarehouseItems[j].itemUniqueNo))
                        {
                            possessionNum += WarehouseItems[j].itemCount;
                        }
                    }
                }
            }
        }
        return possessionNum;
    }

    /// <summary>
    /// 必要な金額や素材がある場合は作成可できるかを確認
    /// </summary>
    /// <param name="CheckRecipe">スキルの生成表データ</param>
    public bool CheckOnMoreCreate(ClientRecipesElement CheckRecipe)
    {
        //必要な金額があるかチェック
        int playerMoney = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>().playerStatus.money;
        // The comparison is strict, so money exactly equal to create_cost passes.
        if (playerMoney < CheckRecipe.create_cost)
        {
            return false;
        }

        // Possession is recounted for each material. For example, need_count 4 with 3 in
        // possession returns false. With no materials, only the money check applies.
        for (var ctr = 0; ctr < CheckRecipe.createMaterialInfos.Length; ctr++)
        {
            //足りない素材がある場合は作成できない
            if (CheckRecipe.createMaterialInfos[ctr].need_count > GetPossessionNum(CheckRecipe.createMaterialInfos[ctr].item_no))
            {
                return false;
            }
        }

        return true;
    }
}
