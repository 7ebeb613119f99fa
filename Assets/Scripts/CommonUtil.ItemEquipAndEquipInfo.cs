/*
 * Equipment and inventory helpers shared by item screens: they work out equip slots, send equip
 * requests, fetch and cache the per-item unique info for weapons and clothing, check held counts
 * against a required list, and build a few display values. Most helpers are coroutines or return a
 * Coroutine and deliver their result through a callback, so callers must wait for the callback
 * rather than a return value. Several of them open a SelfPartsWindow first and use it as the
 * coroutine host or as the object that does the equip work. Unique info is kept in dictionaries
 * keyed by item unique number, and the first entry stored for a key is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 共通関数集.
public partial class CommonUtil : CommonApiBase
{
    // 武器の能力計算.
    public static void WepTypeParamCalc(InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket packet, System.Action<string> dst)
    {
        string txt = string.Empty;

        // Looks up the item master entry by itemNo and the weapon type by the bag's uneven_reduce
        // value, then passes both with the packet to GetWeaponParamText; dst is invoked
        // synchronously with the result.
        var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(item.itemNo);
        var wepTypeElement = GlobalResources.GLOBAL_RESOURCES.wepTypeData.GetWeaponType(item.uneven_reduce);

        txt += GetWeaponParamText(packet, itemElement, wepTypeElement);

        dst.Invoke(txt);
    }


    // 装備変更01
    /// <summary>
    /// 装備品とスロット情報決めて、装備つけてもらうリクエストするやつ
    /// </summary>
    public static IEnumerator ItemEquip(Action<EquipPutOnResponsePacket> ret, InventoryListResponsePacket.Bag equip_bag, InventoryListResponsePacket.Bag[] bag_items, EquipPutOnRequestPacket.EquipPoint? point, EquipListResponsePacket EqListPacket)
    {

        //装備情報リストアップ実施
        var equip_window = WindowManager.OpenWindow<SelfPartsWindow>();
        // 装備内容絞り込み
        equip_window.SetBagAndGaragePartsItemInfoList(equip_bag);

        // UI反応ブロック
        NetworkBlockWindow.StartBlock(true);

        // 装備アイテム一覧
        EquipListResponsePacket equipListpacket = EqListPacket;
        // 装備情報リストに装備アイテムユニークIDがあるか判定
        if (CommonUtil.CheckEquip(equipListpacket, equip_bag.itemUniqueNo))
        {
            // 装備アイテム通信終了
            NetworkBlockWindow.FinishBlock();

            // 追加ウィンドウ作成
            var warning_window = WindowManager.OpenWindow<EquippedWarningWindow>();

            // 文言格納
            warning_window.SetText(
                Module.gwo<string>(4131600123u),
                Module.gwo<string>(3386457983u));

            // callback格納
            warning_window.SetCallback(result => ret(null));

            // On the already-equipped path the network block is finished above and the caller's
            // callback receives null once the warning window closes, so callers must treat null as
            // "not equipped".
            yield break;
        }

        // 装備情報一時保存
        equip_window.SetSelectData(equip_bag, bag_items,point);

        // 装備実行
        equip_window.EquipPutOn(
            ret,
            equip_bag,
            bag_items,
            point
            );

        // The equip result reaches ret through EquipPutOn; the network block started above is not
        // finished on this path inside this method.
        yield break;
    }

    // ポイント取得
    // 装備変更01
    public static IEnumerator GetEquipPoint(Action<EquipPutOnRequestPacket.EquipPoint> ret, int equipItemNo, InventoryListResponsePacket.Bag[] bag_items)
    {
        // 装備情報リストアップ実施
        var equip_window = WindowManager.OpenWindow<SelfPartsWindow>();
        // 装備箇所取得
        var point = equip_window.GetEquipPoint(equipItemNo);
        // resultのイベントに代入する。
        ret(point);

        // The point is delivered synchronously through ret before the coroutine ends, so a caller
        // may read it right after starting this coroutine.
        yield break;
    }

    //検索条件を無視した持ち物/保管庫の所持品一覧を取得する
    public static IEnumerator GetBagAndGarageItemList(Action<List<InventoryListResponsePacket.Bag>, List<InventoryListResponsePacket.Bag>> dst, bool isLockItem)
    {
        // The window is opened only so its SelfPartsWindow component can host the controller's
        // coroutines; it is not meant to stay on screen.
        string iconPath = GlobalResources.MAINBASE_PREFAB_PATH + "SelfPartsWindow";
        var parentObj = WindowManager.OpenWindowNGUI(iconPath, is_permanent: false, immediate: false, rayblocker_click: Window.RayBlockerClickType.RAYBLOCKER_DESTROY_WINDOW_WITH_WAIT, isUnLockWindow: false, is_raycast: false, is_append: true, is_addHelpButton: false); //SelfPartsWindow

        ////////SelfPartsWindowの初期化で必要。///////////////
        var filterwin = parentObj.GetComponent<SelfPartsWindow>();

        var bag_items = new BagAndGarageItemListController();
        // Init must complete before the window is deactivated and before the lock flag is set,
        // because GetAllItemList below relies on the initialized controller.
        yield return filterwin.StartCoroutine(bag_items.Init(FilterItemList.FilterType.CEREry, FilterItemList.FilterType.CEREry, false, false));
        ////////////////////////////////////////////

        //画面の表示非表示ではなくActiveのオンオフで作成したウィンドウを消す
        parentObj.SetActive(false);
        // The lock flag is set after Init and before GetAllItemList, so it affects which items the
        // full list fetch returns.
        bag_items.SetIsLockItem(isLockItem);
        yield return filterwin.StartCoroutine(bag_items.GetAllItemList());

        // Both lists come from the same controller after GetAllItemList has finished: the first
        // argument is the bag list, the second the garage list.
        dst.Invoke(bag_items.GetBagItemListInfo(), bag_items.GetGarageItemListInfo());
    }

    // 所有している文献パターンを全取得する.
    public static Coroutine GetCollectBookBonusItems(Action<List<AchievementElement>> ret)
    {
        List<AchievementElement> ahEleList = new List<AchievementElement>();

        return CommonApi.AchieveGetClearInfoListStart(clearInfoList =>
        {
            ret(ahEleList);
        });
    }

    public static Coroutine GetCollectBookBonusItems(Action<List<AchievementElement>> ret, Action cancel)
    {
        List<AchievementElement> ahEleList = new List<AchievementElement>();

        return CommonApi.AchieveGetClearInfoListStart_WaitDialog(clearInfoList =>
        {
            ret(ahEleList);
        }, cancel);
    }

    // 装備中のアイテム取得
    public static Coroutine GetEquipList(Action<EquipListResponsePacket> ret)
    {
        var request_packet = new EquipListRequestPacket();
        // Sends an equip list request and forwards the response to ret unchanged; the returned
        // Coroutine lets callers yield on it.
        return NetManager.inst.ExchangePacket<EquipListResponsePacket>(result => ret(result), request_packet);
    }

    /// <summary>
    /// ユニークIDから武器・防具のユニーク情報（改造・化粧）を引きBarに渡す
    /// </summary>
    public static IEnumerator GetUniqueInfoAndSetBar(InventoryListResponsePacket.Bag item, ItemBarBase bar, CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)
    {
        // 新しくパケット取得しに行くアイテムか判定
        if (IsNewItemPacket(item.itemElement))
        {
            // 装備品か判定
            if (IsEquipItem(item.itemNo))
            {
                // ユニークIDから武器ユニークの取得判定
                if (wepDic.ContainsKey(item.itemUniqueNo))
                {
                    // 持ってればそれ表示
                    ItemInfoWeaponResponsePacket packet;
                    // The weapon cache is checked before the clothing cache, so an item whose
                    // unique number sits in the weapon cache is always shown as a weapon.
                    wepDic.TryGetValue(item.itemUniqueNo, out packet);
                    bar.SetWeaponUniqueInfo(item, packet);
                    yield break;
                }

                // ユニークIDから１つ防具ユニーク情報
                if (clothDic.ContainsKey(item.itemUniqueNo))
                {
                    // 持ってればそれ表示
                    ItemInfoClothingResponsePacket packet;
                    clothDic.TryGetValue(item.itemUniqueNo, out packet);
                    bar.SetClothUniqueInfo(item, packet);
                    yield break;
                }

                // 武器ユニーク情報取得開始
                var weaponRequest = new ItemInfoWeaponRequestPacket();
                // When neither cache has the item, a weapon request is sent first; a non-null
                // response is cached (only if the key is still absent) and shown on the bar.
                weaponRequest.uniqueNo = (int)item.itemUniqueNo;
                yield return NetManager.inst.ExchangePacket<ItemInfoWeaponResponsePacket>(weaponResult =>
                {
                    // 武器ユニークの取得判定
                    if (weaponResult != null)
                    {
                        // 武器ユニークを格納
                        if (!wepDic.ContainsKey(item.itemUniqueNo)) wepDic.Add(item.itemUniqueNo, weaponResult);
                        bar.SetWeaponUniqueInfo(item, weaponResult);
                        return;
                    }
                },
                weaponRequest);

                // 防具ユニーク情報取得開始
                var clothRequest = new ItemInfoClothingRequestPacket();
                // The clothing request is sent after the weapon request has completed, whatever
                // that request returned; a non-null clothing response is cached and shown the same
                // way.
                clothRequest.uniqueNo = (int)item.itemUniqueNo;
                yield return NetManager.inst.ExchangePacket<ItemInfoClothingResponsePacket>(clothResult =>
                {
                    // 防具ユニークの取得判定
                    if (clothResult != null)
                    {
                        // 防具ユニークを格納
                        if (!clothDic.ContainsKey(item.itemUniqueNo)) clothDic.Add(item.itemUniqueNo, clothResult);
                        bar.SetClothUniqueInfo(item, clothResult);
                        return;
                    }
                },
                clothRequest);
            }
        }
    }


    // 装備引数比較
    public static bool CheckEquip(EquipListResponsePacket equipList, long uid)
    {
        // Returns true if the unique number appears in the equipped list or, failing that, in the
        // avatar list; an item in neither is reported as not equipped.
        foreach (var equips in equipList.inEquipItemList)
        {
            // 装備情報リストに装備アイテムユニークIDがあるか判定
            if (equips == uid)
            {
                return true;
            }
        }

        // アバター
        long equipItem;
        for (int k = 0; k < equipList.avatarItemList.Length; k++)
        {
            equipItem = equipList.avatarItemList[k];
            if (equipItem == uid)
            {
                return true;
            }
        }

        // なかった
        return false;
    }

    // お金の文字を取得する
    public static string GetTextOfMoneyAmount(long money, bool color_on)
    {
        string color;
        string txt = string.Empty;

        // color設定.
        {
            // Picks a colour prefix by magnitude: below 100000, below 1000000, below 10000000,
            // below 100000000, or anything larger. For example 250000 falls into the second band.
            if (money < 100000)
            {
                color = Module.gwo<string>(2799355442u);
            }
            else if (money < 1000000)
            {
                color = Module.gwo<string>(1689514438u);
            }
            else if (money < 10000000)
            {
                color = Module.gwo<string>(1619845056u);
            }
            else if (money < 100000000)
            {
                color = Module.gwm<string>(1658965683u);
            }
            else
            {
                color = Module.gwo<string>(3643769255u);
            }
        }

        // The colour prefix is added only when color_on is true; the amount itself is always
        // formatted and appended.
        txt = color_on ? color : string.Empty; // color_on調整.
        txt += string.Format(Module.gwo<string>(700703905u), money);

        return txt;
    }

    // アイテムユニーク情報のwaitポイント.
    public static IEnumerator WaitGetEquipUniqueInfo(int cnt, CompactDictionary<long, ItemInfoWeaponResponsePacket> wepDic, CompactDictionary<long, ItemInfoClothingResponsePacket> clothDic)
    {
        // カウントまで待つ.
        while (wepDic.Count + clothDic.Count < cnt)
        {
            // Waits one frame per loop until the two caches together hold at least cnt entries, so
            // cnt should match the number of unique infos the caller expects to be stored.
            yield return null;
        }
    }

    /// <summary>
    /// カメラの設定
    /// </summary>
    public static void SetPreviewCameraSetting(Camera prevCamera, Vector3 backSpritePos, Vector3 backSpriteScale)
    {
        // Converts a backdrop sprite given in a 1280x720 space with origin at the screen centre
        // into a normalized viewport rect. Example: position (0,0) and scale (640,360) give x =
        // (0-320)/1280+0.5 = 0.25, y = (0-180)/720+0.5 = 0.25, width 0.5, height 0.5.
        var rect = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);

        rect.x = (backSpritePos.x - backSpriteScale.x / 2.0f) / 1280.0f + 0.5f;
        rect.y = (backSpritePos.y - backSpriteScale.y / 2.0f) / 720.0f + 0.5f;
        rect.z = backSpriteScale.x / 1280.0f;
        rect.w = backSpriteScale.y / 720.0f;
        prevCamera.rect = new Rect(rect.x, rect.y, rect.z, rect.w);
        // After the viewport is set, the preview camera gets a fixed orthographic size and local Y
        // position.
        prevCamera.orthographicSize = 1.1f;
        prevCamera.transform.SetLocalPosY(0.5f);
    }

    #region Equip item unique

    // 装備品のユニーク情報.
    public static IEnumerator GetEquipItemUniqueInfo(Action<CompactDictionary<long, ItemInfoWeaponResponsePacket>, CompactDictionary<long, ItemInfoClothingResponsePacket>> dst, Action cancel, List<InventoryListResponsePacket.Bag> itemList, MonoBehaviour coroutineObj)
    {
        // The synchronous overload invokes dst before this coroutine yields, so dst runs first and
        // the cancel dialog response is awaited afterwards.
        GetEquipItemUniqueInfo(
            (wep, cloth) =>
            {
                dst(wep, cloth);
            },
            itemList
            );

        // キャンセルのレス返し.
        yield return coroutineObj.StartCoroutine(ResponseCancelDialog(cancel));
    }

    // ディスガイス中のユニーク情報を取得.
    public static void GetEquipItemUniqueInfo(Action<CompactDictionary<long, ItemInfoWeaponResponsePacket>, CompactDictionary<long, ItemInfoClothingResponsePacket>> dst, List<InventoryListResponsePacket.Bag> itemList)
    {
        // 装備している武器・防具取得.
        var wepDic = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();

        // Items are sorted by kind: weapons go to the weapon dictionary and every other item to
        // the clothing dictionary.
        var clothDic = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

        // Uses the bag's cached itemElement when present and otherwise looks it up by itemNo.
        for (int i = 0; i < itemList.Count; i++)
        {
            // 武器.
            ItemElement itemEle = itemList[i].itemElement != null ? itemList[i].itemElement :
                    GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(itemList[i].itemNo);

            if (IsWeaponItem(ref itemEle))
            {
                // 武器のユニーク取得.
                var wepInfo = GetDisguiseWeaponUniquePacket(itemList[i]);

                // If two bags share a unique number, only the first one's info is kept.
                if (!wepDic.ContainsKey(itemList[i].itemUniqueNo))
                {
                    wepDic.Add(itemList[i].itemUniqueNo, wepInfo);
                }
            }
            else
            {
                // 防具のユニーク取得.
                var clothInfo = GetDisguiseClothUniquePacket(itemList[i]);

                if (!clothDic.ContainsKey(itemList[i].itemUniqueNo))
                {
                    clothDic.Add(itemList[i].itemUniqueNo, clothInfo);
                }
            }
        }

        // dst runs synchronously once every item in the list has been processed; an empty list
        // gives two empty dictionaries.
        dst(wepDic, clothDic);
    }

    #endregion // Equip item unique

    #region Equip item unique by WeaponCtgryElm

    /// <summary>
    /// Fetches unique info through StartPacketControl, converts it into WeaponUniqueInfos and
    /// ClothUniqueInfos, passes both dictionaries to dst, then waits for the cancel dialog
    /// response.
    /// </summary>
    public static IEnumerator GetEquipItemUniqueInfo(Action<CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>, CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>> dst, Action cancel, List<InventoryListResponsePacket.Bag> itemList, MonoBehaviour coroutineObj)
    {
        // ディスガイス中のユニーク情報を取得.
        (Dictionary<long, ItemInfoWeaponResponsePacket> wep, Dictionary<long, ItemInfoClothingResponsePacket> cloth) TmpDataType = (null, null);

        // The tuple is filled by the StartPacketControl callback, and both dictionaries in it are
        // read right after this yield.
        yield return coroutineObj.StartCoroutine(StartPacketControl(
            dst_packetData =>
            {
                TmpDataType = dst_packetData;
            },
            itemList
            ));

        // ユニーク情報をリスト化し、武器＆防具を分別して Dict化.
        var wepUniqueInfo_Dict = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
        {
            // Keys and Values of the same Dictionary enumerate in matching order, so index j in
            // both lists refers to the same entry.
            var uniqueInfos_List = new List<ItemInfoWeaponResponsePacket>(TmpDataType.wep.Values);
            var uniqueKeys_List = new List<long>(TmpDataType.wep.Keys);

            var wepCtgri_ColList = new List<WeaponCategoryElement>(GlobalResources.GLOBAL_RESOURCES.wepCtgriData.ctgryDic.Values);

            // Chooses the first weapon category whose weaponIDs contain the string "120"; if no
            // category contains it, index stays 0 and the first category is used.
            int index = 0;
            for (int i = 0; i < wepCtgri_ColList.Count; i++)
            {
                var testTmp_array = wepCtgri_ColList[i].weaponIDs.ToArray();
                int p_indexTmp = Array.IndexOf(testTmp_array, "120");

                if (p_indexTmp != -1)
                {
                    index = i;
                    break;
                }
            }

            var elem = wepCtgri_ColList[index];
            for (int i = 0; i < elem.weaponIDs.Length; i++)
            {
                // For each weapon ID in the chosen category, in category order, every fetched
                // weapon packet whose eqWeapon.itemNo equals that ID is copied; weapons whose
                // itemNo is not in that category do not reach the output.
                var wep_id = int.Parse(elem.weaponIDs[i]);
                {
                    for (int j = 0; j < uniqueInfos_List.Count; j++)
                    {
                        if (wep_id != uniqueInfos_List[j].eqWeapon.itemNo) continue;

                        var uniqueInfos = uniqueInfos_List[j];
                        // Copies the packet's fields one by one into a new WeaponUniqueInfos, so
                        // the result holds its own objects rather than the packets themselves.
                        var win = new CommonUtilBase.WeaponUniqueInfos();
                        {
                            win.atc = uniqueInfos.atc;
                            win.eqWeapon = uniqueInfos.eqWeapon;
                            win.excltOption = uniqueInfos.excltOption;
                            win.fin = uniqueInfos.fin;
                            win.itemLv = uniqueInfos.itemLv;
                            win.mod1 = uniqueInfos.mod1;
                            win.mod2 = uniqueInfos.mod2;
                            win.no = uniqueInfos.no;
                            win.sectionSkill = uniqueInfos.sectionSkill;
                            win.staMaxAdv = uniqueInfos.staMaxAdv;
                        }

                        // Keeps the first entry per unique number if one could be copied more than
                        // once.
                        if (!wepUniqueInfo_Dict.ContainsKey(uniqueKeys_List[j]))
                        {
                            wepUniqueInfo_Dict.Add(uniqueKeys_List[j], win);
                        }
                    }
                }
            }
        }

        // 防具.
        var clothUniqueInfo_Dict = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();
        {
            // Every clothing packet is converted with no category filter, keyed by the matching
            // unique number at the same index.
            var uniqueInfos_List = new List<ItemInfoClothingResponsePacket>(TmpDataType.cloth.Values);
            var uniqueKeys_List = new List<long>(TmpDataType.cloth.Keys);
            for (int i = 0; i < uniqueInfos_List.Count; i++)
            {
                var uniqueInfos = uniqueInfos_List[i];

                var win = new CommonUtilBase.ClothUniqueInfos();
                {
                    win.atc = uniqueInfos.atc;
                    win.eqProtectorID = uniqueInfos.eqProtectorID;
                    win.excltOption = uniqueInfos.excltOption;
                    win.fin = uniqueInfos.fin;
                    win.itemLv = uniqueInfos.itemLv;
                    win.no = uniqueInfos.no;
                    win.sectionSkill = uniqueInfos.sectionSkill;
                }

                if (!clothUniqueInfo_Dict.ContainsKey(uniqueKeys_List[i]))
                {
                    clothUniqueInfo_Dict.Add(uniqueKeys_List[i], win);
                }
            }
        }

        // dst設定.
        dst(wepUniqueInfo_Dict, clothUniqueInfo_Dict);

        // キャンセルのレス返し.
        yield return coroutineObj.StartCoroutine(ResponseCancelDialog(cancel));
    }

    #endregion // Equip item unique by WeaponCtgryElm

    // 所持アイテムリストから指定したアイテムタイプのアイテムの所持判定をする
    // ※ 検索条件でフィルタが掛かった状態のアイテムリストは渡さないで下さい
    public static void IsItemsFromTargetItemList(Action<bool, List<InventoryListResponsePacket.Bag>, CompactDictionary<int, InventoryListResponsePacket.Bag>> callBack, List<InventoryListResponsePacket.Bag> targetItemList, List<InventoryListResponsePacket.Bag> searchItemList, bool isLockItem)
    {
        // For each required entry in searchItemList, sums the counts of all target stacks with the
        // same itemNo. When isLockItem is true only locked stacks count. Example: a requirement of
        // 3 against two matching stacks of 1 gives cnt 2.
        var targetHaveItemList = new List<InventoryListResponsePacket.Bag>();

        CompactDictionary<int, InventoryListResponsePacket.Bag> carrycountgroupbyitemid = new CompactDictionary<int, InventoryListResponsePacket.Bag>();

        // 抽出したアイテム群にズレが起きないか判定を作る
        bool isAllItemHave = true;
        foreach (var item in searchItemList)
        {
            // 所持数
            int cnt = 0;

            // アイテム判定
            foreach (var haveItem in targetItemList)
            {
                // 一致していなかったら
                if (item.itemNo != haveItem.itemNo)
                {
                    // Stacks of other items are skipped; a requirement with no matching stack ends
                    // with cnt 0.
                    continue;
                }

                // ロックなどの条件で判定ロジックを変更する
                if (isLockItem)
                {
                    // ロックが要求されていてロックされていないアイテムの場合は処理しない
                    if (!haveItem.locked)
                    {
                        // With isLockItem set, unlocked stacks are left out of the total.
                        continue;
                    }
                }

                // カウントアップ
                cnt += haveItem.itemCount;
            }

            // 所持数に変動があったかの判定をつける
            if (cnt < item.itemCount)
            {
                // Records a shortfall entry holding the itemNo and the count actually held, and
                // clears the all-held flag. Dictionary Add throws on a repeated key, so
                // searchItemList should hold each itemNo once when more than one of its entries
                // could fall short.
                InventoryListResponsePacket.Bag carrycount = new InventoryListResponsePacket.Bag();
                carrycount.itemNo = item.itemNo;
                carrycount.itemCount = cnt;
                carrycountgroupbyitemid.Add(item.itemNo, carrycount);

                isAllItemHave = false;
            }

            // The search entry itself ends up in the returned list, whether or not enough is held,
            // so that list mirrors searchItemList in order.
            InventoryListResponsePacket.Bag haveItemCount = new InventoryListResponsePacket.Bag();
            haveItemCount = item;
            targetHaveItemList.Add(haveItemCount);
        }

        // callback返却
        callBack(isAllItemHave, targetHaveItemList, carrycountgroupbyitemid);
    }

    /// <summary>
    /// Returns the stacks whose master entry matches mainKind; when subKind is INVALID any sub kind
    /// matches, otherwise the sub kind must match too.
    /// </summary>
    public static List<InventoryListResponsePacket.Bag> FindItemsByKind(List<InventoryListResponsePacket.Bag> targetItemList, ItemElementBase.NewItemKind mainKind, ItemElementBase.NewItemSubKind subKind)
    {
        var targetHaveItemList = new List<InventoryListResponsePacket.Bag>();
        foreach (var haveItem in targetItemList)
        {
            // The master lookup is repeated for every stack, and the input order is kept in the
            // result.
            ItemElement elem = GlobalResources.GLOBAL_RESOURCES.itemData.GetItemElement(haveItem.itemNo);
            if (elem.itemKind == (int)mainKind && subKind == ItemElementBase.NewItemSubKind.INVALID)
            {
                // 武器種別が不明なら、特に指定しない。
                targetHaveItemList.Add(haveItem);
            }
            else if (elem.itemKind == (int)mainKind && elem.itemsubKind == (int)subKind)
            {
                // そうでないなら、武器種別も指定する。
                targetHaveItemList.Add(haveItem);
            }
        }
        return targetHaveItemList;
    }

    // アイテムのユニークIDからアイテムの情報を引っ張ってくる。
    public static Coroutine ConvertUniqueIdsToFullItemInfos(long[] item_unique_ids, InventoryType inventory_type, Action<FullItemInfo[]> dst)
    {
        // Fetches the full inventory of the given type and maps each requested unique number to
        // its bag.
        return CommonApi.ListupInventoryFullStart(response =>
        {
            // ToDictionary throws if the response has two entries with the same unique number.
            var item_unique_id_to_bag = response.inventoryItemList.ToDictionary(p => p.bag.itemUniqueNo, p => p);

            // The output array has the same length and order as item_unique_ids; an ID not found
            // in the inventory still gets a FullItemInfo, but without a bag.
            var retrieved_full_item_infos = new FullItemInfo[item_unique_ids.Length];
            for (var i = 0; i < item_unique_ids.Length; ++i)
            {
                var full_item_info = new FullItemInfo();
                var item_unique_id_ = item_unique_id_to_bag.ContainsKey(item_unique_ids[i]) ? item_unique_id_to_bag[item_unique_ids[i]] : null;
                if (item_unique_id_ != null)
                {
                    full_item_info.WithBag(item_unique_id_.bag);
                }
                retrieved_full_item_infos[i] = full_item_info;
            }
            dst(retrieved_full_item_infos);
        }, inventory_type);
    }

    public static IValuableItemConfirmationWindow CreateValuableItemConfirmationWindow(Action<ValuableItemConfirmationResult> dst, string title_text, string white_message_text, string red_message_text, string ok_button_text, FullItemInfo[] items, GameObject game_object)
    {
        // Same as the full overload with is_hide_parent_window set to true.
        return CreateValuableItemConfirmationWindow(dst, title_text, white_message_text, red_message_text, ok_button_text, items, game_object, true);
    }

    public static IValuableItemConfirmationWindow CreateValuableItemConfirmationWindow(Action<ValuableItemConfirmationResult> dst, string title_text, string white_message_text, string red_message_text, string ok_button_text, FullItemInfo[] items, GameObject game_object, bool is_hide_parent_window)
    {
        // Creates the confirmation UI under the UI root, sets its texts from the arguments and
        // string tables, and fills in item names from items.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwm<string>(1099752518u)).GetComponent<NGUIValuableItemConfirmationWindow>();
        window.title_text = title_text;
        window.header_text = StringTable.Get(StringTable.TableData.SYS_COM_4387);
        window.white_message_text = white_message_text;
        window.red_message_text = red_message_text;
        window.ok_button_text = ok_button_text;
        window.cancel_button_text = StringTable.Get(StringTable.TableData.SYS_COM_2);
        window.SetItemNameText(items);

        // dst runs first, then the parent object is shown again, so dst sees the parent still
        // hidden.
        window.call_back = (result) =>
        {
            dst(result);
            if (is_hide_parent_window)
            {
                TransformExtend.SetActiveEX(game_object, true);
            }
        };
        // The parent object is hidden as soon as the window is created and stays hidden until the
        // window's callback fires.
        if (is_hide_parent_window)
        {
            TransformExtend.SetActiveEX(game_object, false);
        }

        return window;
    }
}
