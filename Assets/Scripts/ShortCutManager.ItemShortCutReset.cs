/*
 * Four coroutine overloads refresh item shortcut slots after the inventory changes. Each one first
 * asks the server for the inventory list, with bags filled in by the callback. It then yields
 * GetEquipList before anything reads m_EqListPacket. For a matching bag entry, it builds one
 * ItemInfo with the icon path and name from the global item data, writes it into every slot found
 * for that stack's unique number, and redraws the buttons. When nothing matches, the single-value
 * overloads clear the slots with ShortcutReset, while the array overloads skip that value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ShortCutManager : MonoBehaviour {
  /// <summary>
  /// Only the first bag entry whose item number matches is used, because both exits after it are
  /// yield break.
  /// </summary>
  public IEnumerator ItemShortCutReset(int in_itemNo) {
    InventoryListResponsePacket.Bag[] bags = null;
    // The yield makes the code below wait for the exchange, so bags is set by the callback before
    // it is read.
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>((res) => {
      bags = res.inBag;
    }, new InventoryListRequestPacket());

    object vPacket;
    vPacket = GetEquipList();
    // Waiting on the equip list request here puts it before every later ShortCutButtonUpdate call
    // that reads m_EqListPacket.
    yield return vPacket;

    for (int i = 0; i < bags.Length; i++) {
      if (bags[i].itemNo == in_itemNo) {
        // Slots are looked up by the stack's unique number, not by in_itemNo. When there are none,
        // the coroutine ends without a redraw.
        int[] indexs = myCharaShortcut.GetItemIndexs(bags[i].itemUniqueNo);
        if (indexs.Length <= 0) {
          yield break;
        }
        // Every slot in the loop below gets this same ItemInfo instance.
        ItemInfo info = new ItemInfo(bags[i].itemUniqueNo, bags[i].itemNo, bags[i].itemCount);
        ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.m_itemNo);
        info.m_itemTexture = itemData.iconPath;
        info.m_itemName = itemData.jpName;

        for (int j = 0; j < indexs.Length; j++) {
          ItemShortcutData itemDa = (ItemShortcutData)myCharaShortcut.shortcutData[indexs[j]];
          itemDa.itemInfo = info;
          myCharaShortcut.ShortcutSet(indexs[j], itemDa);
        }
        ShortCutButtonUpdate(m_EqListPacket, bags);
        yield break;
      }
    }

    // Reached only when no bag holds in_itemNo, for example after the last one is used, so the
    // shortcut slots found for it are reset.
    List<int> scs = myCharaShortcut.GetItemIndexs(in_itemNo);
    if (scs.Count <= 0) {
      yield break;
    }
    for (int j = 0; j < scs.Count; j++) {
      ShortcutReset(scs[j]);
    }
    ShortCutButtonUpdate(m_EqListPacket, bags);
  }

  /// <summary>
  /// For each item number, break leaves only the inner bag loop, and the outer loop goes on to the
  /// next number. Buttons are redrawn once for each number that has slots.
  /// </summary>
  public IEnumerator ItemShortCutReset(int[] in_itemNo) {
    InventoryListResponsePacket.Bag[] bags = null;
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>((res) => {
      bags = res.inBag;
    }, new InventoryListRequestPacket());

    object vPacket;

    vPacket = GetEquipList();
    yield return vPacket;

    for (int i = 0; i < in_itemNo.Length; i++) {
      for (int k = 0; k < bags.Length; k++) {
        if (bags[k].itemNo == in_itemNo[i]) {
          int[] scs = myCharaShortcut.GetItemIndexs(bags[k].itemUniqueNo);
          if (scs.Length <= 0) {
            // No slots hold this stack, so nothing is written or redrawn for this item number.
            break;
          }
          ItemInfo info = new ItemInfo(bags[k].itemUniqueNo, bags[k].itemNo, bags[k].itemCount);
          ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.m_itemNo);
          info.m_itemTexture = itemData.iconPath;
          info.m_itemName = itemData.jpName;

          for (int j = 0; j < scs.Length; j++) {
            ItemShortcutData itemDa = (ItemShortcutData)myCharaShortcut.shortcutData[scs[j]];
            itemDa.itemInfo = info;
            myCharaShortcut.ShortcutSet(scs[j], itemDa);
          }
          ShortCutButtonUpdate(m_EqListPacket, bags);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Works like the item-number overload but matches bags on the unique number and looks up slots
  /// by in_uniqueID directly.
  /// </summary>
  public IEnumerator ItemShortCutReset(long in_uniqueID) {
    InventoryListResponsePacket.Bag[] bags = null;
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>((res) => {
      bags = res.inBag;
    }, new InventoryListRequestPacket());

    object vPacket;

    vPacket = GetEquipList();
    yield return vPacket;

    for (int i = 0; i < bags.Length; i++) {
      if (bags[i].itemUniqueNo == in_uniqueID) {
        int[] indexs = myCharaShortcut.GetItemIndexs(in_uniqueID);
        if (indexs.Length <= 0) {
          yield break;
        }
        ItemInfo info = new ItemInfo(bags[i].itemUniqueNo, bags[i].itemNo, bags[i].itemCount);
        ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.m_itemNo);
        info.m_itemTexture = itemData.iconPath;
        info.m_itemName = itemData.jpName;

        for (int j = 0; j < indexs.Length; j++) {
          ItemShortcutData itemDa = (ItemShortcutData)myCharaShortcut.shortcutData[indexs[j]];
          itemDa.itemInfo = info;
          myCharaShortcut.ShortcutSet(indexs[j], itemDa);
        }
        ShortCutButtonUpdate(m_EqListPacket, bags);
        yield break;
      }
    }

    // No bag holds this unique number any more, so every slot bound to it is reset.
    int[] scs = myCharaShortcut.GetItemIndexs(in_uniqueID);
    if (scs.Length <= 0) {
      yield break;
    }
    foreach (int index in scs) {
      ShortcutReset(index);
    }
    ShortCutButtonUpdate(m_EqListPacket, bags);
  }

  /// <summary>
  /// A unique number with no matching bag entry is skipped, so its slots keep their old data
  /// instead of being reset.
  /// </summary>
  public IEnumerator ItemShortCutReset(long[] in_uniqueID) {
    InventoryListResponsePacket.Bag[] bags = null;
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>((res) => {
      bags = res.inBag;
    }, new InventoryListRequestPacket());

    object vPacket;

    vPacket = GetEquipList();
    yield return vPacket;

    for (int i = 0; i < in_uniqueID.Length; i++) {
      for (int k = 0; k < bags.Length; k++) {
        if (bags[k].itemUniqueNo == in_uniqueID[i]) {
          int[] scs = myCharaShortcut.GetItemIndexs(bags[k].itemUniqueNo);
          if (scs.Length <= 0) {
            break;
          }
          ItemInfo info = new ItemInfo(bags[k].itemUniqueNo, bags[k].itemNo, bags[k].itemCount);
          ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.m_itemNo);
          info.m_itemTexture = itemData.iconPath;
          info.m_itemName = itemData.jpName;

          for (int j = 0; j < scs.Length; j++) {
            ItemShortcutData itemDa = (ItemShortcutData)myCharaShortcut.shortcutData[scs[j]];
            itemDa.itemInfo = info;
            myCharaShortcut.ShortcutSet(scs[j], itemDa);
          }
          ShortCutButtonUpdate(m_EqListPacket, bags);
          break;
        }
      }
    }
  }
}
