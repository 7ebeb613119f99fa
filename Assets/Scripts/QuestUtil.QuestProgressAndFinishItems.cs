/*
 * Computes quest progress percentages and collects the inventory slots a delivery quest can hand
 * in, for quests with up to three item or monster targets. GetQuestProgress chooses a method by
 * quest kind. Arrival and raid kinds read the acceptance info. World and raid collection kinds sum
 * the totals stored in that info. Every other kind adds defeat counts, held item counts and, for
 * achievement quests, matched achievement IDs into one pair of current and target counters. The
 * delivery helpers scan bag slots that match a target item and pass isFinishItemEnable, then
 * return unique IDs, a surplus-slot flag, or bag and garage slot lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエスト関係のユーティリティ
/// </summary>
public sealed partial class QuestUtil : QuestUtilBase
{
    /// <summary>
    /// 納品クエストのアイテム名取得
    /// </summary>
    public static string ConvertQuestTrigItemString(QuestElement _questElement)
    {
        // Stays empty when the quest is null, is not an option quest, or its trigger item ID has
        // no entry in the item table.
        string result = "";

        if (_questElement != null && isQuestOption(_questElement))
        {
            ItemElement _itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(_questElement.trig_item_id);
            if (_itemElement != null)
            {
                // For example, a count of 3 gives the item name, a full-width space and 3 after
                // the ※ mark, while a count of 1 or less shows only the name.
                if (_questElement.trig_item_num > 1)
                {
                    result += string.Format("※{0}　{1}", _itemElement.jpName, _questElement.trig_item_num);
                }
                else
                {
                    result += string.Format("※{0}", _itemElement.jpName);
                }
            }
        }
        return result;
    }

    #region 進捗率
    /// <summary>
    /// 進捗率取得
    /// </summary>
    /// <param name="_questElement">クエスト要素</param>
    /// <param name="_acceptQuestInfo">クエスト受注情報</param>
    /// <param name="_bag">袋情報</param>
    /// <param name="_eqinfo">装備</param>
    /// <param name="achieveList">達成情報</param>
    public static int GetQuestProgress(QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo, int[] achieveList)
    {
        int progress = 0;
        if (_questElement != null)
        {
            //到達度
            if (isArrive(_questElement) || isGraidArrive(_questElement) || isGraidSubdue(_questElement))
            {
                // Without acceptance info these kinds keep progress at 0.
                if (_acceptQuestInfo.HasValue)
                {
                    //予約クリアはアイテム数無関係で100扱い
                    progress = _acceptQuestInfo.Value.clear_reserve
                        ? 100
                        : (int)_acceptQuestInfo.Value.graid_quest_progress;
                }
            }
            //収集数（受注情報の集計値）
            else if (isWorldCollect(_questElement) || isGraidCollect(_questElement))
            {
                int maxCnt = 0;
                int actualCnt = 0;

                // Counts come from the running totals in the acceptance info, not from the bag,
                // and each count is 0 when no info is given.
                QuestUtil.ProgressInfo[] collectInfo = new QuestUtil.ProgressInfo[]
                {
                    new QuestUtil.ProgressInfo(_questElement.targetItem1, _acceptQuestInfo.HasValue? _acceptQuestInfo.Value.world_item1_total_col : 0),
                    new QuestUtil.ProgressInfo(_questElement.targetItem2, _acceptQuestInfo.HasValue? _acceptQuestInfo.Value.world_item2_total_col : 0),
                    new QuestUtil.ProgressInfo(_questElement.targetItem3, _acceptQuestInfo.HasValue? _acceptQuestInfo.Value.world_item3_total_col : 0),
                };

                foreach (QuestUtil.ProgressInfo _itemProgressInfo in collectInfo)
                {
                    ItemElement _item = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(_itemProgressInfo.target.id);
                    if (_item != null)
                    {
                        maxCnt += _itemProgressInfo.target.num;
                        // Each count is capped at its own target, so a surplus of one item cannot
                        // cover a shortfall of another: targets 5 and 5 with counts 8 and 2 give 5
                        // + 2 = 7 of 10, which is 70.
                        actualCnt += Mathf.Clamp(_itemProgressInfo.cnt, 0, _itemProgressInfo.target.num);
                    }
                }

                // maxCnt is 0 when no target ID resolves to an item, and then progress stays 0
                // rather than dividing by zero.
                if (maxCnt > 0)
                {
                    progress = Mathf.FloorToInt((float)actualCnt / maxCnt * 100);
                }
            }
            //討伐数・収集数・アチーブ
            else
            {
                int actualCnt = 0;
                int maxCnt = 0;
                // Defeat and item counts add into the same counters, so a quest with both monster
                // and item targets gets one combined ratio.
                GetSubdueProgress(_questElement, _acceptQuestInfo, ref actualCnt, ref maxCnt);
                GetCollectProgress(_questElement, ref _bag, _eqinfo, ref actualCnt, ref maxCnt);
                if (isAchieve(_questElement))
                {
                    GetAchieveProgress(_questElement, ref achieveList, ref actualCnt, ref maxCnt);
                }

                if (maxCnt > 0)
                {
                    // Flooring rounds down, so 7 of 9 (77.7…) gives 77, and 100 is reached only
                    // when every capped count is met.
                    progress = Mathf.FloorToInt((float)actualCnt / maxCnt * 100);
                }
            }
        }

        // The final clamp keeps the result in 0..100 on every path, including a raw
        // graid_quest_progress value outside that range.
        return Mathf.Clamp(progress, 0, 100);
    }

    /// <summary>
    /// 討伐数進捗取得
    /// </summary>
    /// <param name="targetQuestInto">判定対象クエスト</param>
    /// <param name="targetQuestAcceptInfo">クエスト受注情報</param>
    /// <param name="subdueCnt">現在アイテム数</param>
    /// <param name="maxCnt">目標アイテム数</param>
    private static void GetSubdueProgress(QuestElement targetQuestInto, QuestAcceptInfo? targetQuestAcceptInfo, ref int subdueCnt, ref int maxCnt)
    {
        // Defeat counts come from the acceptance info's mob1..mob3 fields and are 0 when no info
        // is given.
        QuestUtil.ProgressInfo[] subdueInfo = new QuestUtil.ProgressInfo[]
        {
            new QuestUtil.ProgressInfo(targetQuestInto.targetMob1, targetQuestAcceptInfo.HasValue? targetQuestAcceptInfo.Value.mob1_defeat : 0),
            new QuestUtil.ProgressInfo(targetQuestInto.targetMob2, targetQuestAcceptInfo.HasValue? targetQuestAcceptInfo.Value.mob2_defeat : 0),
            new QuestUtil.ProgressInfo(targetQuestInto.targetMob3, targetQuestAcceptInfo.HasValue? targetQuestAcceptInfo.Value.mob3_defeat : 0),
        };

        foreach (QuestUtil.ProgressInfo _itemProgressInfo in subdueInfo)
        {
            // A slot whose ID has no monster entry adds nothing to either counter.
            Monster _monster = GlobalResources.GLOBAL_RESOURCES.monsterData.getInfo(_itemProgressInfo.target.id);
            if (_monster != null)
            {
                maxCnt += _itemProgressInfo.target.num;
                // Capping at the target number keeps extra defeats of one monster from raising
                // progress toward another.
                subdueCnt += Mathf.Clamp(_itemProgressInfo.cnt, 0, _itemProgressInfo.target.num);
            }
        }
    }

    /// <summary>
    /// 納品数進捗取得
    /// </summary>
    /// <param name="targetQuestInto">判定対象クエスト</param>
    /// <param name="bag">所持アイテム</param>
    /// <param name="equipPacket">装備品</param>
    /// <param name="collectCnt">現在アイテム数</param>
    /// <param name="maxCnt">目標アイテム数</param>
    private static void GetCollectProgress(QuestElement targetQuestInto, ref InventoryListResponsePacket.Bag[] bag, EquipListResponsePacket equipPacket, ref int collectCnt, ref int maxCnt)
    {
        // Unlike the world-collect path, these counts come from GetCollectItemCnt over the current
        // bag and equipment, so progress can fall when items leave the bag or equipment.
        QuestUtil.ProgressInfo[] collectInfo = new QuestUtil.ProgressInfo[]
        {
            new QuestUtil.ProgressInfo(targetQuestInto.targetItem1, QuestUtil.GetCollectItemCnt(targetQuestInto.targetItem1, bag, equipPacket)),
            new QuestUtil.ProgressInfo(targetQuestInto.targetItem2,QuestUtil.GetCollectItemCnt(targetQuestInto.targetItem2, bag, equipPacket)),
            new QuestUtil.ProgressInfo(targetQuestInto.targetItem3, QuestUtil.GetCollectItemCnt(targetQuestInto.targetItem3, bag, equipPacket)),
        };

        foreach (QuestUtil.ProgressInfo _itemProgressInfo in collectInfo)
        {
            ItemElement _item = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(_itemProgressInfo.target.id);
            if (_item != null)
            {
                maxCnt += _itemProgressInfo.target.num;
                collectCnt += Mathf.Clamp(_itemProgressInfo.cnt, 0, _itemProgressInfo.target.num);
            }
        }
    }

    /// <summary>
    /// アチーブ進捗率取得
    /// </summary>
    /// <param name="targetQuest"></param>
    /// <param name="achieveList"></param>
    /// <returns></returns>
    public static int GetAchieveQuestProgress(QuestElement targetQuest,ref int[] achieveList)
    {
        // Returns progress floored like GetQuestProgress but without its final clamp.
        int maxCnt = 0;
        int achieveCnt = 0;

        GetAchieveProgress(targetQuest, ref achieveList, ref achieveCnt, ref maxCnt);

        if (maxCnt > 0)
        {
            // For example, 2 matches of 3 targets give 66.
            return Mathf.FloorToInt((float)achieveCnt / maxCnt * 100);
        }
        else
        {
            //目標アイテム無しは0扱い
            return 0;
        }
    }

    /// <summary>
    /// アチーブ進捗取得を開放
    /// </summary>
    /// <param name="targetQuest"></param>
    /// <param name="achieveList"></param>
    private static void GetAchieveProgress(QuestElement targetQuest, ref int[] achieveList, ref int cnt, ref int maxCnt)
    {
        // The nonzero mob target IDs are matched directly against achievement IDs, with no
        // monster-table lookup.
        List<int> targetList = new List<int>();

        if (targetQuest.targetMob1.id != 0)
            targetList.Add(targetQuest.targetMob1.id);
        if (targetQuest.targetMob2.id != 0)
            targetList.Add(targetQuest.targetMob2.id);
        if (targetQuest.targetMob3.id != 0)
            targetList.Add(targetQuest.targetMob3.id);

        // This assigns maxCnt rather than adding to it, so afterwards maxCnt is the number of
        // nonzero mob IDs.
        maxCnt = targetList.Count;

        //全アチーブ検索
        for (int i = 0; i < achieveList.Length; i++)
        {
            //targetリスト内検索
            for (int j = 0; j < targetList.Count; j++)
            {
                // Every pair of equal values counts, so a repeated ID in achieveList or among the
                // targets raises cnt more than once and can push it above maxCnt.
                if (achieveList[i] == targetList[j])
                    cnt++;
            }//targetリスト内検索
        }//全アチーブ検索
    }
    #endregion 進捗率

    /// <summary>
    /// 収集系クエスト判定
    /// </summary>
    /// <param name="_questElement"></param>
    /// <returns></returns>
    public static bool IsCollectQuest(QuestElement _questElement)
    {
        // A null quest counts as not a collection quest.
        if (_questElement == null)
        {
            return false;
        }
        return isCollect(_questElement) || isDeliver(_questElement);
    }

    #region 納品
    /// <summary>
    /// 納品　ユニークIDリスト作成
    /// </summary>
    /// <param name="_questElement"></param>
    /// <param name="_bag"></param>
    /// <param name="_eqinfo"></param>
    /// <returns></returns>
    public static long[] CreateFinishItemUniqueID(QuestElement _questElement, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo)
    {
        // One entry per target slot, in target order. An entry stays 0 when its item ID is not in
        // the item table or no usable bag slot holds it.
        long[] _idlist = new long[3];
        QuestTargetInfo[] _trglist = new QuestTargetInfo[] { _questElement.targetItem1, _questElement.targetItem2, _questElement.targetItem3 };

        int _tblCnt = 0;
        for (int i = 0; i < _trglist.Length; i++)
        {
            QuestTargetInfo questTargetInfo = _trglist[i];
            ItemElement _itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(questTargetInfo.id);

            if (_itemElement != null)
            {
                for (int j = 0; j < _bag.Length; j++)
                {
                    InventoryListResponsePacket.Bag _bagInfo = _bag[j];
                    if (_bagInfo.itemNo != questTargetInfo.id)
                        continue; //アイテムIDが一致しない

                    if (!isFinishItemEnable(_bagInfo, _eqinfo))
                        continue;

                    // Only the first usable matching slot is taken per target, whatever the
                    // target's required number.
                    _idlist[_tblCnt] = _bagInfo.itemUniqueNo;
                    break;
                }
            }
            // The index advances for skipped targets too, so entry i always belongs to target i +
            // 1.
            _tblCnt++;
        }

        return _idlist;
    }

    /// <summary>
    /// 納品　複数スロット系アイテム判定
    /// </summary>
    /// <param name="_questElement"></param>
    /// <param name="_bag"></param>
    /// <param name="_eqinfo"></param>
    /// <returns></returns>
    public static bool isFinishItemMultiSlot(QuestElement _questElement, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo)
    {
        bool isItemMultiSlot = false;
        QuestTargetInfo[] _trglist = new QuestTargetInfo[] { _questElement.targetItem1, _questElement.targetItem2, _questElement.targetItem3 };

        for (int i = 0; i < _trglist.Length; i++)
        {
            QuestTargetInfo targetInfo = _trglist[i];
            ItemElement _itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(_trglist[i].id);

            // Counts the usable bag slots holding this target item.
            int subCnt = 0;
            if (_itemElement == null)
                continue;

            for (int j = 0; j < _bag.Length; j++)
            {
                InventoryListResponsePacket.Bag _bagInfo = _bag[j];
                if (_bagInfo.itemNo != targetInfo.id)
                    continue; //アイテムIDが一致しない

                if (!isFinishItemEnable(_bagInfo, _eqinfo))
                    continue;

                subCnt++;
            }

            // The flag is set when usable slots outnumber the required number: 3 slots against a
            // target of 2 leaves 1, which sets it. It is not cleared by later targets.
            subCnt -= targetInfo.num;
            if (subCnt > 0)
                isItemMultiSlot = true;
        }
        return isItemMultiSlot;
    }

    /// <summary>
    /// 納品　指定アイテム取得
    /// </summary>
    /// <param name="_quest_item"></param>
    /// <param name="_bag"></param>
    /// <param name="_garage"></param>
    /// <param name="_eqinfo"></param>
    /// <returns></returns>
    public static QuestUtilInfo.FinishItemMultiSlotInfo GetFinishItemMultiSlot(QuestTargetInfo _quest_item, InventoryListResponsePacket.Bag[] _bag, InventoryListResponsePacket.Bag[] _garage, EquipListResponsePacket _eqinfo)
    {
        // Returns null when the target ID has no entry in the item table.
        QuestUtilInfo.FinishItemMultiSlotInfo itemInfo = null;
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.getInfo(_quest_item.id);
        if (item == null)
            return itemInfo;

        //保管
        List<InventoryListResponsePacket.Bag> useSlotList = new List<InventoryListResponsePacket.Bag>();
        for (int j = 0; j < _bag.Length; j++)
        {
            InventoryListResponsePacket.Bag _bagInfo = _bag[j];
            if (_bagInfo.itemNo != _quest_item.id)
                continue; //アイテムIDが一致しない

            if (!isFinishItemEnable(_bagInfo, _eqinfo))
                continue;

            // Slots are kept in bag order, and each must pass the same usability check as in the
            // other delivery helpers.
            useSlotList.Add(_bagInfo);
        }

        //倉庫
        List<InventoryListResponsePacket.Bag> garageSlotList = new List<InventoryListResponsePacket.Bag>();
        // A null garage gives an empty garage list rather than an error.
        if (_garage != null)
        {
            for (int j = 0; j < _garage.Length; j++)
            {
                InventoryListResponsePacket.Bag _bagInfo = _garage[j];
                if (_bagInfo.itemNo != _quest_item.id)
                    continue; //アイテムIDが一致しない

                if (!isFinishItemEnable(_bagInfo, _eqinfo))
                    continue;

                garageSlotList.Add(_bagInfo);
            }

        }

        // The result pairs the target and its item entry with both slot lists, and either list may
        // be empty.
        itemInfo = new QuestUtilInfo.FinishItemMultiSlotInfo(_quest_item, item, useSlotList, garageSlotList);
        return itemInfo;
    }
    #endregion 納品
}
