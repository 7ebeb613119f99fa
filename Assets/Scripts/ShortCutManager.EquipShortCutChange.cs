/*
 * Refreshes the shortcut bar from server state. The coroutines fetch the inventory bag list and
 * the equipment list, then do one of three things: push both into every slot, rebuild each visible
 * button from the shortcut data for the current mode, or patch the item shortcuts for given unique
 * ids. GetEquipList fills m_EqListPacket and GetInventoryItemList fills m_ItemList, so those
 * fields are read only after the yielded calls finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ShortCutManager : MonoBehaviour {
  public IEnumerator ShortCutDataEquip() {
    InventoryListResponsePacket.Bag[] bags = null;
    // The callback captures the bag array, which is read only after this yield resumes.
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>(
        delegate (InventoryListResponsePacket inventory) {
          bags = inventory.inBag;
        },
        new InventoryListRequestPacket());

    yield return this.GetEquipList();

    // Bags come from this exchange and the equip list from the field GetEquipList stored.
    this.AllItemUpdate(bags, this.m_EqListPacket);
  }

  /// <summary>
  /// A null argument is fetched from the server instead. Skill buttons are given the m_EqListPacket
  /// and m_ItemList fields rather than these parameters.
  /// </summary>
  public IEnumerator ShortCutChange(EquipListResponsePacket EqListPacket = null, InventoryListResponsePacket.Bag[] ItemList = null) {
    int index = this.ShortCutGetIndex();
    ShortcutMode mode = this.m_mode;
    if (mode == ShortcutMode.Normal) {
      if (EqListPacket == null) {
        yield return this.GetEquipList();
        EqListPacket = this.m_EqListPacket;
        // The start index is recomputed after each network wait, so it reflects state when the
        // coroutine resumes.
        index = this.ShortCutGetIndex();
      }
      if (ItemList != null) {
        this.m_ItemList = ItemList;
      } else {
        yield return this.GetInventoryItemList();
        ItemList = this.m_ItemList;
        index = this.ShortCutGetIndex();
      }
      // i walks the buttons while index walks the data. With a start index of 10 and 8 buttons,
      // entries 10 through 17 are read.
      for (int i = 0; i < this.shortCutButtons.Length; i++, index++) {
        switch (this.myCharaShortcut.shortcutData[index].shortCutClassType) {
          case ShortCutDataType.SKILL: {
              SkillShortcutData equipScData = this.myCharaShortcut.shortcutData[index] as SkillShortcutData;
              if (equipScData != null && equipScData.skill != null) {
                this.shortCutButtons[i].EquipListPacket = this.m_EqListPacket;
                this.shortCutButtons[i].EquipListBags = this.m_ItemList;
                // Passes the skill's cooldown window, the equip data held in the slot, and whether
                // the skill item number is sealed.
                this.shortCutButtons[i].ShortCutSet(equipScData.skill, equipScData.skillInfo.textureName, equipScData.skill.CoolStartTime, equipScData.skill.CoolEndTime, equipScData.eqListPacket, equipScData.eqListbags, equipScData.eqPacketUseTime, equipScData.forceNotUseSkillTime, this.m_sealed_skill_manager.IsSealdSkill(equipScData.skillInfo.skillItemNo));
              } else {
                // A slot that is empty or holds data of another type clears its button, as in
                // every case below.
                this.shortCutButtons[i].ButtonReset();
              }
              break;
            }
          case ShortCutDataType.ITEM: {
              ItemShortcutData itemShortCutData = this.myCharaShortcut.shortcutData[index] as ItemShortcutData;
              if (itemShortCutData != null && itemShortCutData.itemInfo != null) {
                this.shortCutButtons[i].ShortCutSet(itemShortCutData.itemInfo, itemShortCutData.coolStartTime, itemShortCutData.coolEndTime);
              } else {
                this.shortCutButtons[i].ButtonReset();
              }
              break;
            }
          case ShortCutDataType.EMOTION: {
              EmotionShortcutData emotionShortcutData = this.myCharaShortcut.shortcutData[index] as EmotionShortcutData;
              if (emotionShortcutData != null && emotionShortcutData.emotionEle != null) {
                this.shortCutButtons[i].ShortCutSet(emotionShortcutData.emotionEle);
              } else {
                this.shortCutButtons[i].ButtonReset();
              }
              break;
            }
          case ShortCutDataType.SPECIAL: {
              SpecialShortcutData shortcutData = this.myCharaShortcut.shortcutData[index] as SpecialShortcutData;
              if (shortcutData != null && shortcutData.ele != null) {
                this.shortCutButtons[i].ShortCutSet(shortcutData.kind, shortcutData.ele, this.m_sealed_skill_manager.IsSealdSkill(shortcutData.ele.skill_item_no));
              } else {
                this.shortCutButtons[i].ButtonReset();
              }
              break;
            }
          default:
            this.shortCutButtons[i].ButtonReset();
            break;
        }
      }
    } else if (mode == ShortcutMode.Emotion) {
      // Emotion mode reads the separate emotion shortcut set and makes no network request.
      for (int i = 0; i < this.shortCutButtons.Length; i++, index++) {
        EmotionShortcutData emotionShortcutData = this.myEmotionCharaShortcut.shortcutData[index] as EmotionShortcutData;
        if (emotionShortcutData != null && emotionShortcutData.emotionEle != null) {
          this.shortCutButtons[i].ShortCutSet(emotionShortcutData.emotionEle);
        } else {
          this.shortCutButtons[i].ButtonReset();
        }
      }
    } else if (mode == ShortcutMode.Boarding) {
      // Boarding mode hands the computed start index to its own update.
      this.UpdateBoardingShortCut(index);
    }
    // Listeners get shortCutIndex after every mode, including modes matched by none of the
    // branches.
    this.onUpdateShortCut.Invoke(this.shortCutIndex);
  }

  /// <summary>
  /// For each unique id, updates every shortcut slot that refers to that item, using fresh bag and
  /// equip data.
  /// </summary>
  public IEnumerator ShortCutEquipItemListChange(long[] in_uniqueID) {
    InventoryListResponsePacket.Bag[] bags = null;
    yield return NetManager.inst.ExchangePacket<InventoryListResponsePacket>(
        delegate (InventoryListResponsePacket inventory) {
          bags = inventory.inBag;
        },
        new InventoryListRequestPacket());

    yield return this.GetEquipList();

    for (int i = 0; i < in_uniqueID.Length; i++) {
      bool found = false;
      int bagIndex;
      // Linear search; on a match, bagIndex stays at the matching bag entry used below.
      for (bagIndex = 0; bagIndex < bags.Length; bagIndex++) {
        if (bags[bagIndex].itemUniqueNo == in_uniqueID[i]) {
          found = true;
          break;
        }
      }

      if (found) {
        int[] indexes = this.myCharaShortcut.GetItemIndexs(in_uniqueID[i]);
        if (indexes.Length > 0) {
          for (int j = 0; j < indexes.Length; j++) {
            // Each slot gets a new ItemInfo built from the bag's unique number, item number and
            // count. The icon path and name come from the global item table.
            ItemInfo itemInfo = new ItemInfo(bags[bagIndex].itemUniqueNo, bags[bagIndex].itemNo, bags[bagIndex].itemCount);
            ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfo.m_itemNo);
            itemInfo.m_itemTexture = itemElement.iconPath;
            itemInfo.m_itemName = itemElement.jpName;
            ItemShortcutData itemShortcutData = (ItemShortcutData)this.myCharaShortcut.shortcutData[indexes[j]];
            itemShortcutData.itemInfo = itemInfo;
            this.myCharaShortcut.ShortcutSet<ItemShortcutData>(indexes[j], itemShortcutData);
          }
        }
      } else {
        // The id is no longer in any bag, so every slot that refers to it is reset.
        int[] indexes = this.myCharaShortcut.GetItemIndexs(in_uniqueID[i]);
        if (indexes.Length > 0) {
          foreach (int index in indexes) {
            this.ShortcutReset(index);
          }
        }
      }
    }

    // Redraws the buttons with the freshly fetched equip list and bags.
    this.ShortCutButtonUpdate(this.m_EqListPacket, bags);
  }
}
