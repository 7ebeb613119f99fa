/*
 * Sorts fetched items into per-kind lists and reads them back with filtering and sorting.
 * ItemAllocation attaches master data to each item and adds it to All, to its broad kind and to
 * its sub-kind, so one item can sit in up to three lists. GetAvatarList copies the list for the
 * chosen storage and kind, removes items that fail the name search, and orders the rest by
 * reading, falling back to the Japanese name. Each call returns a new array, but the item objects
 * in it are the same ones the dictionaries hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {
        /// <summary>
        /// 引数に渡されたリストの中身をそれぞれ適正なリストに振り分ける
        /// </summary>
        private void ItemAllocation(CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>> dstList, InventoryListResponsePacket.Bag[] bags) {

            int itemKindID;

            for (int i = 0; i < bags.Length; i++) {
                // マスターデータの取得  渡された引数内リストのItemNoを目印に取ってきます
                bags[i].itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bags[i].itemNo);
                // An item with no master entry, or one that is not an avatar item, goes into no
                // list at all, not even All.
                if (bags[i].itemElement == null)
                    continue;

                // アバター装備以外は対象外
                if (bags[i].itemElement.isAvatar == false)
                    continue;

                // Every kept item enters All before any kind check, so All also holds items whose
                // sub-kind matches no case.
                dstList[AvatarKind.All].Add(bags[i]);

                // 装備品（武器）
                if (bags[i].itemElement.isAvatarWeapon) {
                    // An item flagged as a weapon never reaches the armor check, because that
                    // branch is an else.
                    dstList[AvatarKind.Weapon].Add(bags[i]);

                    // Sub-kind numbers without a case here, such as 9, 11, 12, 15 or 16, leave a
                    // weapon only in All and Weapon.
                    switch (bags[i].itemElement.ItemSubKindId) {
                        case 1:
                            dstList[AvatarKind.Short_Sword].Add(bags[i]);
                            break;

                        case 2:
                            dstList[AvatarKind.Sword].Add(bags[i]);
                            break;

                        case 3:
                            dstList[AvatarKind.Two_Hand_Sword].Add(bags[i]);
                            break;

                        case 4:
                            dstList[AvatarKind.Blunt].Add(bags[i]);
                            break;

                        case 5:
                            dstList[AvatarKind.Ax].Add(bags[i]);
                            break;

                        case 6:
                            dstList[AvatarKind.Gun].Add(bags[i]);
                            break;

                        case 7:
                            dstList[AvatarKind.Two_Hand_Bow].Add(bags[i]);
                            break;

                        case 8:
                            dstList[AvatarKind.Cane].Add(bags[i]);
                            break;

                        case 10:
                            dstList[AvatarKind.Two_Hand_Gun].Add(bags[i]);
                            break;

                        case 13:
                            dstList[AvatarKind.Two_Hand_Spear].Add(bags[i]);
                            break;

                        case 14:
                            dstList[AvatarKind.Spear].Add(bags[i]);
                            break;

                        case 17:
                            dstList[AvatarKind.MagicTool].Add(bags[i]);
                            break;

                        case 18:
                            dstList[AvatarKind.Knuckle].Add(bags[i]);
                            break;

                        case 19:
                            dstList[AvatarKind.One_Hand_Cane].Add(bags[i]);
                            break;

                        default:
                            break;
                    }
                }
                // 装備品（服）
                else if (bags[i].itemElement.isAvatarArmor) {
                    dstList[AvatarKind.Cloth].Add(bags[i]);

                    itemKindID = bags[i].itemElement.ItemSubKindId;
                    if (itemKindID == 52) {
                        // An armor item with sub-kind 52 ends up in All, Cloth and CompositeAll,
                        // and the continue skips the switch below.
                        dstList[AvatarKind.CompositeAll].Add(bags[i]);
                        continue;
                    }

                    switch (itemKindID) {
                        case 61:
                            dstList[AvatarKind.CompositeHTU].Add(bags[i]);
                            break;

                        case 62:
                            dstList[AvatarKind.CompositeHT].Add(bags[i]);
                            break;

                        case 63:
                            dstList[AvatarKind.CompositeTU].Add(bags[i]);
                            break;

                        // 頭
                        case 1:
                            dstList[AvatarKind.Head].Add(bags[i]);
                            break;

                        // 胴
                        case 2:
                            dstList[AvatarKind.Top_Body].Add(bags[i]);
                            break;

                        // 下半身
                        case 3:
                            dstList[AvatarKind.Under_Body].Add(bags[i]);
                            break;

                        // 装飾品
                        case 4:
                            dstList[AvatarKind.Accessory].Add(bags[i]);
                            break;

                        // 盾
                        case 72:
                            // Shield is filled from the armor branch with sub-kind 72, not from
                            // the weapon switch.
                            dstList[AvatarKind.Shield].Add(bags[i]);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 装備一覧取得
        /// </summary>
        /// <param name="listType">リスト種類</param>
        public InventoryListResponsePacket.Bag[] GetAvatarList(AvatarListType listType) {

            // The default filter is kind All, keyword search with an empty word and no sort, so
            // every allocated item in that storage comes back in allocation order.
            return GetAvatarList(listType, new FilterData());
        }

        /// <summary>
        /// 装備一覧取得
        /// </summary>
        /// <param name="listType">リスト種類</param>
        public InventoryListResponsePacket.Bag[] GetAvatarList(AvatarListType listType, FilterData filter) {

            // Filling a fresh list means the RemoveAll and Sort calls below never change the
            // cached per-kind lists.
            List<InventoryListResponsePacket.Bag> avatarItems = new List<InventoryListResponsePacket.Bag>();

            // A listType outside the three handled values leaves the list empty, so an empty array
            // is returned.
            if (listType == AvatarListType.Bag) {
                avatarItems.AddRange(bagItemDic[filter.kind]);
            }
            else if (listType == AvatarListType.Warehouse) {
                avatarItems.AddRange(warehouseItemDic[filter.kind]);
            }
            else if (listType == AvatarListType.AvatarWarehouse) {
                avatarItems.AddRange(avatarWarehouseItemDic[filter.kind]);
            }

            // Keyword search keeps names that contain the word, using a case-sensitive ordinal
            // check; Match keeps only exact equals. An empty word skips both, so nothing is
            // removed.
            if (filter.search == FilterData.SearchType.KeyWord && filter.searchWord != string.Empty)
                avatarItems.RemoveAll((arg) => arg.itemElement.jpName.Contains(filter.searchWord) == false);
            else if (filter.search == FilterData.SearchType.Match && filter.searchWord != string.Empty)
                avatarItems.RemoveAll((arg) => arg.itemElement.jpName != filter.searchWord);

            // ソート対応
            if (filter.sort != FilterData.SortType.None) {

                if (filter.sort == FilterData.SortType.AtoZ) {
                    avatarItems.Sort((itemA, itemB) => {
                        // The sort key is the reading when it is non-empty and the Japanese name
                        // otherwise, so an item with no reading sorts among the others by its
                        // name.
                        string sortKeyA = itemA.itemElement.hurigana == string.Empty ? itemA.itemElement.jpName : itemA.itemElement.hurigana;
                        string sortKeyB = itemB.itemElement.hurigana == string.Empty ? itemB.itemElement.jpName : itemB.itemElement.hurigana;

                        // Ordinal comparison orders by character code, not by locale rules. Ties
                        // fall back to index: for equal keys with indexes 7 and 3, the result is 7
                        // - 3 = 4, so the item with index 3 comes first.
                        int result = string.Compare(sortKeyA, sortKeyB, StringComparison.Ordinal);

                        // 同じ値ならView順で
                        if (result == 0) result = itemA.index - itemB.index;

                        return result;
                    });
                }
                else {

                    avatarItems.Sort((itemA, itemB) => {
                        string sortKeyA = itemA.itemElement.hurigana == string.Empty ? itemA.itemElement.jpName : itemA.itemElement.hurigana;
                        string sortKeyB = itemB.itemElement.hurigana == string.Empty ? itemB.itemElement.jpName : itemB.itemElement.hurigana;

                        // The keys are swapped to reverse the order, but the index tie-break is
                        // not, so items with equal keys still appear in ascending index order.
                        int result = string.Compare(sortKeyB, sortKeyA, StringComparison.Ordinal);

                        // 同じ値ならView順で
                        if (result == 0) result = itemA.index - itemB.index;

                        return result;
                    });
                }
            }

            // A new array on every call; changing it does not change the per-kind lists.
            return avatarItems.ToArray();
        }
    }
}
