/*
 * Checks whether an equipment part can be extended and consumes the extension item. The first
 * value of a named constant gives an item number, which is looked up in the global item data. The
 * bag list, as an array or a List, is then scanned for a bag with that number. A use request for
 * the item is sent through NetManager. The lookups report through their callback before returning.
 * The use request hands its response to the callback when the returned coroutine's exchange
 * completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// パーツ拡張の可否を判定するクラス.
/// </summary>
public class EquipPartsExtendController
{
    /// <summary>
    /// コンストの値を参照し、拡張が可能なアイテムであるかを調べる.
    /// </summary>
    /// <param name="result">bool: 拡張パーツはアイテムリストに存在するか ItemElement: アイテムのデータ</param>
    /// <param name="constName">コンスト名</param>
    public void CanExtendParts(Action<bool, ItemElement> result, string constName)
    {
        ItemElement item = null;
        int itemNo = 0;

        ConstElement extendParts = GlobalResources.GLOBAL_RESOURCES.constData.Find(constName);
        if (extendParts != null)
        {
            // Only the first value of the constant is used, and it must parse as an integer item
            // number.
            itemNo = int.Parse(extendParts.value[0]);
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
            // The flag is true only when the item number exists in the item data; otherwise the
            // item passed is null.
            result(item != null , item);
            return;
        }

        // A missing constant is reported as false with no item.
        result(false, null);
        return;
    }

    /// <summary>
    ///  アイテムリストに拡張パーツが存在するかを調べる.
    /// </summary>
    /// <param name="result">bool: 拡張パーツはアイテムリストに存在するか ItemElement: アイテムのデータ</param>
    /// <param name="itemList">調べるアイテムリスト</param>
    /// <param name="extendItemNo">拡張パーツのアイテムコード</param>
    public void HaveExtendItem(Action<bool, InventoryListResponsePacket.Bag?> result, InventoryListResponsePacket.Bag[] itemList, int extendItemNo)
    {
        InventoryListResponsePacket.Bag? bag = null;
        // Linear scan: the first bag whose item number matches is reported, and any later
        // duplicates are ignored.
        for (int i = 0; i < itemList.Length; i ++)
        {
            InventoryListResponsePacket.Bag item = itemList[i];
            if(item.itemNo == extendItemNo)
            {
                bag = item;
                result(true, bag);
                return;
            }
        }
        // No match leaves bag null, so callers get false and null.
        result(false, bag);
        return;
    }

    /// <summary>
    ///  アイテムリストに拡張パーツが存在するかを調べる.
    /// </summary>
    /// <param name="result">bool: 拡張パーツはアイテムリストに存在するか Bag: アイテムのデータ</param>
    /// <param name="itemList">調べるアイテムリスト</param>
    /// <param name="extendItemNo">拡張パーツのアイテムコード</param>
    public void HaveExtendItem(Action<bool, InventoryListResponsePacket.Bag?> result, List<InventoryListResponsePacket.Bag> itemList, int extendItemNo)
    {
        InventoryListResponsePacket.Bag? bag = null;
        // Same first-match scan as the array overload, over a List.
        for (int i = 0; i < itemList.Count; i++)
        {
            InventoryListResponsePacket.Bag item = itemList[i];
            if (item.itemNo == extendItemNo)
            {
                bag = item;
                result(true, bag);
                return;
            }
        }
        result(false, bag);
        return;
    }

    /// <summary>
    /// パーツ拡張アイテムを消費する.
    /// </summary>
    /// <param name="result">アイテムリストのパケット</param>
    /// <param name="extendItemNo">拡張パーツのアイテムコード</param>
    public Coroutine UsePartsExtensionItem(Action<InventoryUseResponsePacket> result, long extendItemNo)
    {
        // The callback receives the server's response once the exchange finishes; callers can
        // yield on the returned coroutine to wait for it.
        return NetManager.inst.ExchangePacket(
            (InventoryUseResponsePacket dst) => { result(dst); },
            new InventoryUseRequestPacket(extendItemNo)
            );
    }


}
