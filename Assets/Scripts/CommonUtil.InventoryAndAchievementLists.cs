/*
 * Helpers for inventory, equipment and achievement data, each written as a coroutine that hands
 * its result to a caller-supplied callback instead of returning it. GetEquipPoint maps an item's
 * master-data kind and subkind to an equip slot. GetInventoryItemList loads the garage and then
 * the bag, optionally dropping locked items. CheckLockItemAndStoreInGarage builds on that list and
 * then listens for a garage-in response. The item-detail methods send a detail request for one
 * unique number and collect the matching weapon or clothing response packet through NetManager's
 * packet event. The achievement methods keep only unclaimed entries of the trial-count type.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Unity独自の共通処理
/// </summary>
public partial class CommonUtil : CommonApiBase
{

    #region 装備取得要求
    #endregion

    /// <summary>
    /// 装備装着ポイント取得
    /// </summary>
    /// <param name="ret"></param>
    public static IEnumerator GetEquipPoint(int equipItemNo, byte itemKind, InventoryListResponsePacket.Bag[] bag_items , System.Action<EquipPutOnRequestPacket.EquipPoint> ret)
    {
        // WeaponSlot is the fallback, so an item kind that matches no case below is reported as a
        // weapon slot.
        EquipPutOnRequestPacket.EquipPoint point = EquipPutOnRequestPacket.EquipPoint.WeaponSlot;
        // The slot is decided from master data looked up by item number.
        var equipEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(equipItemNo);
        // The caller's itemKind argument is replaced here, so only the master-data kind reaches
        // the switch.
        itemKind = (byte)equipEle.itemKind;

        switch (itemKind)
        {
            case (byte)ItemDefine.ItemKind.Weapon:
            case (byte)ItemDefine.ItemKind.Toytag:
                point = EquipPutOnRequestPacket.EquipPoint.WeaponSlot;
                break;
            case (byte)ItemDefine.ItemKind.Accessory:
                // A lower-arm accessory is mapped to the upper-arm slot.
                if (equipEle.itemsubKind ==
                    (byte)ItemDefine.ItemSubKindAccessory.AccessoryLowerArm)       // アクセサリ下_腕
                {
                    point = EquipPutOnRequestPacket.EquipPoint.AccessoryUpperArmSlot;
                }
                else if (equipEle.itemsubKind ==
                    (byte)ItemDefine.ItemSubKindAccessory.AccessoryUpperBody)
                {
                    point = EquipPutOnRequestPacket.EquipPoint.AccessoryUpperBodySlot;
                }
                else
                {
                    // Any accessory subkind other than the two checked above goes to the clothing
                    // slot.
                    point = EquipPutOnRequestPacket.EquipPoint.ClothingSlot;
                }
                break;
            case (byte)ItemDefine.ItemKind.Clothing:
            case (byte)ItemDefine.ItemKind.Gem:
                point = EquipPutOnRequestPacket.EquipPoint.ClothingSlot;
                break;
            // Red items split three ways: the panzer-dragon subkind goes to the upper-arm slot,
            // the pet subkind to RedPadC, and anything else to clothing.
            case (byte)ItemDefine.ItemKind.Red:
                if (equipEle.itemsubKind ==
                    (byte)ItemDefine.ItemSubKindRed.PanzerDragon)       // パンツァードラゴン
                {
                    point = EquipPutOnRequestPacket.EquipPoint.AccessoryUpperArmSlot;
                }
                else if (equipEle.itemsubKind ==
                    (byte)ItemDefine.ItemSubKindRed.Pet)
                {
                    // For pets the slot is set only inside GetEquipList's callback. The yield
                    // ensures that callback has run before ret reads point.
                    yield return CommonUtil.GetEquipList(equipList =>
                    {
                        //インベントリ情報を取得
                        point = EquipPutOnRequestPacket.EquipPoint.RedPadC;
                    });
                }
                else
                {
                    point = EquipPutOnRequestPacket.EquipPoint.ClothingSlot;
                }
                break;
        }

        // Exactly one ret call is made per run, after any pet lookup has finished.
        ret(point);
    }

    #region 一時格納庫に入っているアイテム情報を取得する処理
    /// <summary>
    /// 一時格納庫に入っているアイテム情報を取得する処理（処理終了のコールバックには、ロック中のアイテムを除外して一時格納庫に格納品できるアイテムのみを格納）
    /// </summary>
    /// <param name="dst"></param>
    public static IEnumerator GetInventoryItemList(bool isLockItem, System.Action<List<InventoryListResponsePacket.Bag>, List<InventoryListResponsePacket.Bag>> dst)
    {
        // Both lists are filled inside API callbacks and are passed to dst only after both calls
        // have finished.
        List<InventoryListResponsePacket.Bag> bagList = new List<InventoryListResponsePacket.Bag>();
        List<InventoryListResponsePacket.Bag> garageList = new List<InventoryListResponsePacket.Bag>();

        // 倉庫リストを取得
        yield return CommonApi.ListupGarageStart((garageItems, garageMax) =>
        {
            // With isLockItem true, locked items are left out. For example, garage items with
            // locked flags false, true, false yield a two-item garageList.
            if (isLockItem)
            {
                //ロック中のアイテムを除外
                foreach (InventoryListResponsePacket.Bag itemInfo in garageItems)
                {
                    if (!itemInfo.locked)
                    {
                        garageList.Add(itemInfo);
                    }
                }
            }
            else
            {
                // When isLockItem is false, every garage item is copied as received.
                garageList.AddRange(garageItems);
            }
        });

        // 所持品を取得
        yield return CommonApi.GetInventoryItemListStart(inventory =>
        {
            // The same lock filter is applied to the bag's inBag entries.
            if (isLockItem)
            {
                //ロック中のアイテムを除外
                foreach (InventoryListResponsePacket.Bag itemInfo in inventory.inBag)
                {
                    if (!itemInfo.locked)
                    {
                        bagList.Add(itemInfo);
                    }
                }
            }
            else
            {
                bagList.AddRange(inventory.inBag);
            }
        });

        // The arguments go bag first and garage second, which is the reverse of the order they
        // were fetched in.
        dst(bagList, garageList);
    }

    #endregion

    #region ロック中のアイテム以外を倉庫に入庫する
    /// <summary>
    /// ロック中のアイテム以外を倉庫に入庫する
    /// </summary>
    /// <param name="isLockItem"></param>
    /// <param name="ret"></param>
    public static IEnumerator CheckLockItemAndStoreInGarage(bool isLockItem , System.Action ret)
    {

        // 一時格納庫に入っているアイテム情報を取得する処理
        yield return GetInventoryItemList(isLockItem, (bagItems, garageItems) =>
        {
            // これ以下の処理は、これまでの処理から考え見ると被っている箇所も多く不要なコード

            PacketRecieveHandler handler = null;
            // The handler ignores every packet except a GarageInResponsePacket. The first such
            // packet makes it unregister itself.
            handler = (type, packet) =>
            {
                // The as-cast yields null for other packet types, which is how they are filtered
                // out.
                Office3.GarageInResponsePacket garageInRes = (packet as Office3.GarageInResponsePacket);

                if (garageInRes != null)
                {
                    // Removing the handler from inside itself works because it is captured by its
                    // own variable, which is assigned before the subscription.
                    NetManager.inst.packetRecieveEvent -= handler;
                }

            };

            // The handler stays attached until a garage-in response arrives.
            NetManager.inst.packetRecieveEvent += handler;

            // 整理フォームへの入庫完了を待ちたいので、ここでハンドラを解除してはならない

            // コールバックを呼び出す
            ret();
        });


    }
    #endregion

    #region 武器・服の固有情報をアイテムバーに設定
    /// <summary>
    /// 武器・服の固有情報を取得してアイテムバーに設定
    /// </summary>
    /// <param name="item"></param>
    /// <param name="bar"></param>
    /// <param name="wepDic"></param>
    /// <param name="clothDic"></param>
    public static IEnumerator SetItemBarUniqueInfo(InventoryListResponsePacket.Bag item, ItemBarBase bar, CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)
    {
        // The weapon or clothing path is chosen by the master-data kind of the item's number.
        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

        // The unique number ties the request to its response. Only a packet whose inUniqueNo
        // equals it is accepted.
        long UniqueNo = item.itemUniqueNo;

        // Only Weapon takes this branch. Every other kind, not only clothing, takes the clothing
        // path below.
        if (itemEle.itemKind == (byte)ItemDefine.ItemKind.Weapon)
        {
            ItemInfoWeaponResponsePacket weaponRes = null;

            // 武器情報取得を投げる
            NetManager.inst.SendPacket(new AuctionItemDetailRequest(UniqueNo), true);

            // The handler records only a weapon response for this unique number. Responses for
            // other items requested at the same time are ignored.
            PacketRecieveHandler weaponHandler = (type, packet) =>
            {
                if (packet is ItemInfoWeaponResponsePacket)
                {
                    if ((packet as ItemInfoWeaponResponsePacket).inUniqueNo == UniqueNo)
                    {
                        weaponRes = packet as ItemInfoWeaponResponsePacket;
                    }
                }
            };

            // ハンドラ登録
            NetManager.inst.packetRecieveEvent += weaponHandler;

            // 武器情報を受け取るまで待つ
            while (weaponRes == null)
            {
                // Polls once per frame until the handler has stored a response. There is no
                // timeout in this loop.
                yield return null;
            }

            // ハンドラ解除
            NetManager.inst.packetRecieveEvent -= weaponHandler;

            // The bar is updated before the response is cached in wepDic.
            bar.SetWeaponUniqueInfo(item, weaponRes);
            wepDic.Add(UniqueNo, weaponRes);
        }
        else
        {
            // This mirrors the weapon path, but with clothing packet types and with clothDic as
            // the cache.
            ItemInfoClothingResponsePacket clothRes = null;

            // 服情報取得を投げる
            NetManager.inst.SendPacket(new AuctionItemDetailRequest(UniqueNo), true);

            PacketRecieveHandler clothHandler = (type, packet) =>
            {
                if (packet is ItemInfoClothingResponsePacket)
                {
                    if ((packet as ItemInfoClothingResponsePacket).inUniqueNo == UniqueNo)
                    {
                        clothRes = packet as ItemInfoClothingResponsePacket;
                    }
                }
            };

            // ハンドラ登録
            NetManager.inst.packetRecieveEvent += clothHandler;

            // 服情報を受け取るまで待つ
            while (clothRes == null)
            {
                // Waits frame by frame for a clothing response that carries this unique number.
                yield return null;
            }

            // ハンドラ解除
            NetManager.inst.packetRecieveEvent -= clothHandler;

            bar.SetClothUniqueInfo(item, clothRes);
            // Caches the response under its unique number, as wepDic does for weapons.
            clothDic.Add(UniqueNo, clothRes);
        }
    }
    #endregion

    #region 装備情報をクッキーから抽出してコールバック
    /// <summary>
    /// 装備情報をクッキーから抽出してコールバック
    /// </summary>
    /// <param name="wepDic"></param>
    /// <param name="clothDic"></param>
    /// <param name="item"></param>
    /// <param name="cnt"></param>
    /// <param name="ret"></param>
    public static IEnumerator ExtractWeaponEquippedDataAsync(CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic, InventoryListResponsePacket.Bag item, int cnt, System.Action<Dictionary<string, ItemInfoWeaponResponsePacket>, Dictionary<string, ItemInfoClothingResponsePacket>> ret)
    {
        // Only the Weapon and Clothing kinds are handled. For any other kind the switch matches
        // nothing and ret is never called.
        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

        //装備一覧を順次処理
        switch ((ItemDefine.ItemKind)itemEle.itemKind)
        {
            case ItemDefine.ItemKind.Weapon:

                long wepUniqueNo = item.itemUniqueNo;

                ItemInfoWeaponResponsePacket weaponRes = null;

                // 武器情報取得を投げる
                PacketRecieveHandler weaponHandler = null;
                // The handler is declared before assignment so that the same delegate instance can
                // be added and then removed inside the WaitForPeriod delegates.
                weaponHandler = (type, packet) =>
                {
                    if (packet is ItemInfoWeaponResponsePacket)
                    {
                        if ((packet as ItemInfoWeaponResponsePacket).inUniqueNo == wepUniqueNo)
                        {
                            weaponRes = packet as ItemInfoWeaponResponsePacket;
                        }
                    }
                };

                Dictionary<string, ItemInfoWeaponResponsePacket> weaponDictionary = null;

                // The first delegate subscribes before it sends the request, so the handler is
                // already attached when the reply comes. The second delegate reports completion
                // once a response is stored. The third delegate unsubscribes. 10.0f is passed as
                // the period.
                yield return WaitForPeriod((done) =>
                {
                    // ハンドラ登録
                    NetManager.inst.packetRecieveEvent += weaponHandler;

                    // 武器情報取得を投げる
                    NetManager.inst.SendPacket(new AuctionItemDetailRequest(wepUniqueNo), true);
                },
                                (done) =>
                {
                    return weaponRes != null;
                },
                () =>
                {
                    // ハンドラ解除
                    NetManager.inst.packetRecieveEvent -= weaponHandler;
                }, 10.0f);
                // If no response was captured, weaponDictionary stays null and ret receives null
                // for the weapon argument.
                if (weaponRes != null)
                {
                    // Each call creates a new dictionary, so it never holds more than the single
                    // entry for cnt.
                    weaponDictionary = new Dictionary<string, ItemInfoWeaponResponsePacket>();
                }

                if (weaponDictionary != null)
                {
                    //キー：武器装着ID　値：武器情報
                    weaponDictionary[cnt.ToString()] = weaponRes;

                    // The response is cached by unique number only when one arrived.
                    wepDic.Add(wepUniqueNo, weaponRes);
                }


                //コールバック
                ret(weaponDictionary, null);

                // ret gets the weapon dictionary with null for clothing. The clothing case below
                // does the reverse.
                break;
            case ItemDefine.ItemKind.Clothing:

                long clothUniqueNo = item.itemUniqueNo;

                ItemInfoClothingResponsePacket clothRes = null;

                // 服情報取得を投げる
                PacketRecieveHandler clothHandler = null;
                // The clothing handler accepts only a clothing response whose inUniqueNo matches
                // this item.
                clothHandler = (type, packet) =>
                {
                    if (packet is ItemInfoClothingResponsePacket)
                    {
                        if ((packet as ItemInfoClothingResponsePacket).inUniqueNo == clothUniqueNo)
                        {
                            clothRes = packet as ItemInfoClothingResponsePacket;
                        }
                    }
                };

                Dictionary<string, ItemInfoClothingResponsePacket> clothingDictionary = null;

                // This follows the same subscribe, send, poll and unsubscribe order as the weapon
                // case, with the same 10.0f period.
                yield return WaitForPeriod((done) =>
                {
                    // ハンドラ登録
                    NetManager.inst.packetRecieveEvent += clothHandler;

                    // 服情報取得を投げる
                    NetManager.inst.SendPacket(new AuctionItemDetailRequest(clothUniqueNo), true);
                },
                                (done) =>
                {
                    return clothRes != null;
                },
                () =>
                {
                    // ハンドラ解除
                    NetManager.inst.packetRecieveEvent -= clothHandler;
                }, 10.0f);

                // A missing response leaves clothingDictionary null, and that null is passed to
                // ret.
                if (clothRes != null)
                {
                    clothingDictionary = new Dictionary<string, ItemInfoClothingResponsePacket>();
                }

                if (clothingDictionary != null)
                {
                    //キー：服着用ID　値：服情報
                    clothingDictionary[cnt.ToString()] = clothRes;

                    clothDic.Add(clothUniqueNo, clothRes);
                }

                //コールバック
                ret(null, clothingDictionary);

                break;
        }


    }
    #endregion

    #region アチーブメント情報取得
    /// <summary>
    /// アチーブメント情報取得
    /// </summary>
    /// <param name="ret"></param>
    public static IEnumerator GetAchievementList(System.Action<List<AchievementElement>> ret)
    {
        // The list is filled and handed to ret inside the API callback, and the yield waits for
        // that call.
        List<AchievementElement> ahEleList = new List<AchievementElement>();

        // アチーブメント進捗数取得(ガレージ保存済み)
        yield return CommonApi.AchieveGetClearInfoListStart(arg1 =>
        {

            // Each clear-info entry is looked up in achievement master data by its achieve number.
            foreach (AchieveClearInfo info in arg1)
            {

                // マスターデータから必要情報取得
                var achiveEle = GlobalResources.GLOBAL_RESOURCES.achievementData.find(info.achive_no);

                // Entries with no master-data match are skipped.
                if (achiveEle != null)
                {

                    // Only trial-count achievements whose reward has not been gained are kept.
                    if (achiveEle.kind == (int)AchievementDefine.AchievementType.TrialNumberOfTimes)
                    {
                        if (!info.gained)
                        {
                            ahEleList.Add(achiveEle);
                        }
                    }


                }

            }


            // ret is called once with the filtered list. The list may be empty if nothing
            // qualifies.
            ret(ahEleList);

        });


    }
    #endregion

    #region アチーブメント情報取得(味方)
    /// <summary>
    /// アチーブメント情報取得(味方)
    /// </summary>
    /// <param name="ret"></param>
    public static IEnumerator GetOtherPartyAchievementInfoList(System.Action<List<AchievementElement>> ret)
    {
        // This list is filled only when GetOtherAchieveInfoList invokes its callback.
        List<AchievementElement> ahEleList = new List<AchievementElement>();

        // アチーブメント進捗数取得(ガレージ保存済み)
        CommonApi.GetOtherAchieveInfoList(arg1 =>
        {

            // Other-party entries go through the same master-data lookup as GetAchievementList.
            foreach (AchieveClearInfo info in arg1)
            {

                // マスターデータから必要情報取得
                var achiveEle = GlobalResources.GLOBAL_RESOURCES.achievementData.find(info.achive_no);

                // The kind is read from achiveEle directly, with no null check.
                if (achiveEle.kind == (int)AchievementDefine.AchievementType.TrialNumberOfTimes)
                {
                    // Unclaimed trial-count achievements are kept, using the same filter as
                    // GetAchievementList.
                    if (!info.gained)
                    {
                        ahEleList.Add(achiveEle);
                    }
                }
            }

            // ret runs whenever GetOtherAchieveInfoList calls back, which is not tied to when this
            // coroutine ends.
            ret(ahEleList);
        });

        // The API call is not yielded on, so this coroutine finishes right after starting it.
        yield break;
    }
    #endregion
}
