/*
 * Builds the display strings for a quest's completion conditions and rewards, plus a field-shift
 * helper. Each condition builder reads the three fixed target slots of a QuestElement and looks
 * each id up in the GlobalResources item, monster or achievement table. It appends one formatted
 * piece per slot whose lookup succeeds, so slots with no table entry add nothing and a null quest
 * yields an empty string. Reward builders handle items the same way and use RoutineCampaignUtil to
 * turn EXP, JEXP and money bounds into values. CheckEnableReportmapChange resolves an NPC whose
 * field also exists, and QuestReportMapChange sends a map-change command that places the player in
 * front of a given NPC.
 */
using UnityEngine;

/// <summary>クエスト用のユーティリティクラス</summary>
public sealed partial class QuestUtil : QuestUtilBase
{
    #region クエスト完了条件の取得

    /// <summary>クエストのレポート条件を収集のレポートを返却する</summary>
    public static string GetCollectItemText(
        QuestElement      _questElement,
        InventoryListResponsePacket.Bag[] _bag,
        EquipListResponsePacket _eqinfo)
    {
        // Public entry point that forwards its arguments unchanged to GetCollectItemString.
        return GetCollectItemString(_questElement, _bag, _eqinfo);
    }

    /// <summary>クエスト収集アイテムのレポート条件を返却する</summary>
    static string GetCollectItemString(
        QuestElement      _questElement,
        InventoryListResponsePacket.Bag[] _bag,
        EquipListResponsePacket _eqinfo)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // Pairs each of the three item targets with the count GetCollectItemCnt derives from
            // the bag and equipment data, so the format below gets a held count alongside the
            // required target.num.
            ProgressInfo[] progressInfos = new ProgressInfo[]
            {
                new ProgressInfo(_questElement.targetItem1, GetCollectItemCnt(_questElement.targetItem1, _bag, _eqinfo)),
                new ProgressInfo(_questElement.targetItem2, GetCollectItemCnt(_questElement.targetItem2, _bag, _eqinfo)),
                new ProgressInfo(_questElement.targetItem3, GetCollectItemCnt(_questElement.targetItem3, _bag, _eqinfo)),
            };

            for (int i = 0, max = progressInfos.Length; i < max; ++i)
            {
                ProgressInfo _info = progressInfos[i];
                // The lookup result decides inclusion: an id with no item entry is skipped rather
                // than producing a blank piece.
                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.Load(_info.target.id);

                if (item != null)
                {
                    // The count is passed unclamped here, so a player holding more than target.num
                    // passes the larger number, unlike the clamped world-item version.
                    retString += string.Format("クエスト用不足土台テキスト",
                        item.jpName,
                        StringTable.Get(STRING_CATEGORY.COMMON, 2752),
                        _info.cnt,
                        _info.target.num);
                }
            }
        }

        return retString;
    }

    // 実績の文字列を生成
    static string GetAchievementString(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // The counts are fixed at 0 and never read by the format below; ProgressInfo only
            // carries the mob targets' ids.
            var progressInfos = new ProgressInfo[]
            {
                new ProgressInfo(_questElement.targetMob1, 0),
                new ProgressInfo(_questElement.targetMob2, 0),
                new ProgressInfo(_questElement.targetMob3, 0),
            };

            for (int i = 0, max = progressInfos.Length; i < max; ++i)
            {
                ProgressInfo _info = progressInfos[i];
                // The mob target ids are looked up in the achievement table here, not the monster
                // table.
                var data = GlobalResources.GLOBAL_RESOURCES.achievementData.Load(_info.target.id);
                if (data != null)
                    retString += string.Format("クエスト用実績の進捗テキスト", data.name, StringTable.Get(STRING_CATEGORY.COMMON, 2785));
            }
        }

        return retString;
    }

    /// <summary>クエスト失せ物探しのレポート条件を返却する</summary>
    static string GetCollectWorldItemString(QuestElement _questElement, QuestAcceptInfo? _acceptQuestInfo)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // World-item progress comes from the accepted-quest info's per-slot totals; when
            // HasValue is false, every slot's count is 0.
            ProgressInfo[] progressInfos = new ProgressInfo[]
            {
                new ProgressInfo(
                    _questElement.targetItem1,
                    _acceptQuestInfo.HasValue ? _acceptQuestInfo.Value.world_item1_total_col : 0),
                new ProgressInfo(
                    _questElement.targetItem2,
                    _acceptQuestInfo.HasValue ? _acceptQuestInfo.Value.world_item2_total_col : 0),
                new ProgressInfo(
                    _questElement.targetItem3,
                    _acceptQuestInfo.HasValue ? _acceptQuestInfo.Value.world_item3_total_col : 0),
            };

            for (int i = 0, max = progressInfos.Length; i < max; ++i)
            {
                ProgressInfo _info = progressInfos[i];
                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.Load(_info.target.id);

                if (item != null)
                {
                    // The count is clamped to 0..target.num, so a total of 5 against num 3 formats
                    // as 3, and a negative total formats as 0.
                    retString += string.Format("クエスト用失せ物探しのアイテムのテキスト",
                        item.jpName,
                        StringTable.Get(STRING_CATEGORY.COMMON, 2752),
                        Mathf.Clamp(_info.cnt, 0, _info.target.num),
                        _info.target.num);
                }
            }
        }

        return retString;
    }

    /// <summary>クエスト討伐のレポート条件を返却する</summary>
    static string GetQuestCompleteString(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // The same three mob slots serve two meanings, chosen by IsQuestStep1 below.
            var target = new QuestTargetInfo[]
            {
                _questElement.targetMob1,
                _questElement.targetMob2,
                _questElement.targetMob3,
            };

            // When IsQuestStep1 returns false, the ids are treated as monster ids and each found
            // monster is formatted with its required num; otherwise the same ids are looked up as
            // achievement ids.
            if (!IsQuestStep1(_questElement))
            {
                var _progressInfo = target;

                for (int i = 0, max = _progressInfo.Length; i < max; ++i)
                {
                    QuestTargetInfo _info = _progressInfo[i];

                    var data = GlobalResources.GLOBAL_RESOURCES.monsterData.Load(_info.id);
                    // _info.num is passed twice, as both the current and the required count, so
                    // the two numbers shown are always equal.
                    if (data != null)
                        retString += string.Format("クエストの討伐対象を${0}体倒す", data.monster_jname, StringTable.Get(STRING_CATEGORY.COMMON, 2751), _info.num, _info.num);
                }
            }
            else
            {
                for (int i = 0, max = target.Length; i < max; ++i)
                {
                    QuestTargetInfo _info = target[i];
                    var achievement = GlobalResources.GLOBAL_RESOURCES.achievementData.Load(_info.id);
                    if (achievement != null)
                        retString += string.Format("クエスト用実績進捗条件テキスト", achievement.name, StringTable.Get(STRING_CATEGORY.COMMON, 2785));
                }
            }

            // Item targets are appended after the mob or achievement pieces whichever branch ran,
            // again with num as both counts.
            var items = new QuestTargetInfo[]
            {
                _questElement.targetItem1,
                _questElement.targetItem2,
                _questElement.targetItem3,
            };

            for (int i = 0, max = items.Length; i < max; ++i)
            {
                QuestTargetInfo _info = items[i];
                var item = GlobalResources.GLOBAL_RESOURCES.itemData.Load(_info.id);
                if (item != null)
                    retString += string.Format("クエスト用不足土台テキスト", item.jpName, StringTable.Get(STRING_CATEGORY.COMMON, 2752), _info.num, _info.num);
            }
        }

        return retString;
    }

    #endregion

    #region クエスト報酬の取得

    /// <summary>経験値報酬テキストの取得</summary>
    static string GetRewardEXPString(int _min, int _max, RoutineCampaignElement element)
    {
        string retString = string.Empty;

        // If neither bound is positive there is no EXP reward and the result is empty, e.g. min 0
        // and max 0 give "".
        if (_min > 0 || _max > 0)
        {
            // Unequal bounds, e.g. 50 and 100, use the two-argument GetEXPValue for a range; equal
            // bounds, e.g. 100 and 100, use the single-value overload.
            if (_min != _max)
            {
                // 2個
                retString = string.Concat("クエスト報酬の経験値_ちがう",
                    RoutineCampaignUtil.GetEXPValue(_min, _max, element),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1735));
            }
            else
            {
                // 1個
                retString = string.Concat("クエスト報酬の経験値",
                    RoutineCampaignUtil.GetEXPValue(_min, element),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1735));
            }
        }

        return retString;
    }

    /// <summary>融和報酬テキストの取得</summary>
    static string GetRewardJEXPString(int _min, int _max, RoutineCampaignElement element)
    {
        string retString = string.Empty;

        // This follows the EXP text's rule: no text when neither bound is positive, a range value
        // for unequal bounds and a single value otherwise.
        if (_min > 0 || _max > 0)
        {
            if (_min != _max)
            {
                // 2個
                retString = string.Concat("クエスト報酬の融和ちがう",
                    RoutineCampaignUtil.GetJEXPValue(_min, _max, element),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1737));
            }
            else
            {
                // 1個
                retString = string.Concat("クエスト報酬の融和",
                    RoutineCampaignUtil.GetJEXPValue(_min, element),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1737));
            }
        }

        return retString;
    }

    /// <summary>お金報酬テキストの取得</summary>
    static string GetRewardMoneyString(int _min, int _max, RoutineCampaignElement element)
    {
        string retString = string.Empty;

        if (_min > 0 || _max > 0)
        {
            // Unequal bounds use table entry 1870 with the range value; equal bounds call the
            // single-value overload with false and use entry 1871, so the suffix differs between
            // the two cases.
            if (_min != _max)
            {
                // 2個
                retString = string.Concat("クエスト報酬のゼニー",
                    RoutineCampaignUtil.GetMoneyValue(_min, _max, element),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1870));
            }
            else
            {
                // 1個
                retString = string.Concat("クエスト報酬のゼニー",
                    RoutineCampaignUtil.GetMoneyValue(_min, element, false),
                    StringTable.Get(STRING_CATEGORY.COMMON, 1871));
            }
        }

        return retString;
    }

    /// <summary>アイテム報酬テキストの取得</summary>
    static string GetRewardItemString(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // The three reward slots are read in order, and slots without an item entry are
            // skipped.
            var items = new QuestRewardItemInfo[]
            {
                _questElement.rewardItem1,
                _questElement.rewardItem2,
                _questElement.rewardItem3,
            };

            var _progressInfo = items;

            for (int i = 0, max = _progressInfo.Length; i < max; ++i)
            {
                QuestRewardItemInfo _info = _progressInfo[i];
                ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.Load(_info.id);

                if (item != null)
                {
                    // Rates of 100 or more, e.g. 100 or 150, use the template without a rate
                    // argument; lower rates such as 30 pass the rate as the third argument.
                    if (_info.rate >= 100)
                    {
                        retString += string.Format("クエスト報酬のアイテム100パーセント", item.jpName, _info.num);
                    }
                    else
                    {
                        retString += string.Format("クエスト報酬のアイテム", item.jpName, _info.num, _info.rate);

                    }
                }
            }
        }

        return retString;
    }

    /// <summary>デバッグかどうかで通貨とガチャチケットの取得</summary>
    static string GetRewardCurrencyForDebug(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // The prefix piece is added only when the quest grants shop coins or gacha tickets and
            // IsFirstRewardCurrency returns false; e.g. coin 0, ticket 2 and not first give the
            // prefix, after which GetRewardCurrency adds nothing because coin is 0.
            if (_questElement.rewardShopCoin > 0 || _questElement.rewardGachaTicket > 0)
            {
                if (!IsFirstRewardCurrency(_questElement))
                {
                    retString += string.Format("クエスト報酬の特別");
                }
            }

            // This is appended whether or not the prefix condition held, and it adds text only
            // when rewardShopCoin is positive.
            retString += GetRewardCurrency(_questElement);
        }

        return retString;
    }

    /// <summary>通貨の取得</summary>
    static string GetRewardCurrency(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            if (_questElement.rewardShopCoin > 0)
            {
                retString += string.Format("クエスト報酬のクレージュシルバー", StringTable.Get(STRING_CATEGORY.COMMON, 2836), _questElement.rewardShopCoin);
            }
        }

        return retString;
    }

    /// <summary>デバッグかどうかでガチャチケットの取得</summary>
    static string GetRewardGachaTicketForDebug(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // This uses the same prefix rule as GetRewardCurrencyForDebug, checking both the coin
            // and ticket counts, but the ticket text follows instead of the coin text.
            if (_questElement.rewardShopCoin > 0 || _questElement.rewardGachaTicket > 0)
            {
                if (!IsFirstRewardCurrency(_questElement))
                {
                    retString += string.Format("クエスト報酬の特別");
                }
            }

            retString += GetRewardGachaTicket(_questElement);
        }

        return retString;
    }

    /// <summary>クエスト報酬でガチャチケットの取得</summary>
    static string GetRewardGachaTicket(QuestElement _questElement)
    {
        string retString = string.Empty;

        if (_questElement != null)
        {
            // A zero or negative ticket count gives an empty string.
            if (_questElement.rewardGachaTicket > 0)
            {
                retString += string.Format("クエスト報酬のガチャチケット", StringTable.Get(STRING_CATEGORY.COMMON, 2837), _questElement.rewardGachaTicket);
            }
        }

        return retString;
    }

    /// <summary>世界クエストの報酬の数を取得</summary>
    static string GetWorldRewardNumString(WorldQuestTotalRewardInfo _reward)
    {
        string retString = string.Empty;

        // There is no null check on _reward, and exp, jexp and money are formatted even when they
        // are zero.
        retString += string.Format("世界クエスト報酬の経験値融和ゼニー", _reward.exp, _reward.jexp, _reward.money);

        return retString;
    }


    /// <summary>世界クエストのランキング報酬の取得</summary>
    static string GetWorldRankingRewardString(WorldQuestRankingRewardInfo _reward)
    {
        string retString = string.Empty;

        // An item id with no entry gives an empty string rather than a rank line without a name.
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.Load(_reward.itemID);

        if (item != null)
        {
            retString += string.Format("世界クエスト報酬の順位アイテム", _reward.rank, item.jpName, _reward.num);
        }

        return retString;
    }

    #endregion

    #region クエスト・フィールドシフトのレポート

    public static void QuestReportMapChange(NPCElement acceptNPCInfo)
    {
        // The value is directionY turned around by 180 and reduced modulo 360, e.g. 90 gives 270
        // and 270 gives 90; C# % keeps the sign, so -270 gives -90.
        float toRadian = (acceptNPCInfo.directionY + 180) % 360;

        // NPCから見て正面に置く.
        Vector3 offset = Vector3.forward * 2;
        // Rotating forward*2 by the NPC's yaw gives a point 2 units ahead of it, e.g. directionY
        // 90 gives about (2, 0, 0), which is added to the NPC position below.
        Vector3 position = Quaternion.Euler(0, acceptNPCInfo.directionY, 0) * offset;

        // acceptNPCInfo must be non-null, since its fields are read without a check;
        // CheckEnableReportmapChange returns either null or an NPC whose field entry exists.
        GameCommandApi.RequestCommand(
            "/map-change-to-quest-field-no-venter",
            acceptNPCInfo.fieldNo, acceptNPCInfo.position.x + position.x, acceptNPCInfo.position.y + position.y, acceptNPCInfo.position.z + position.z, toRadian);
    }

    /// <summary>フィールドシフトに必要な担当NPCを返す</summary>
    public static NPCElement CheckEnableReportmapChange(int reportNpcNo)
    {
        // Non-positive numbers return null before any table lookup.
        if (reportNpcNo <= 0)
        {
            return null;
        }
        NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.Load(reportNpcNo);
        if (npcElement == null)
        {
            return null;
        }
        // The NPC is returned only when its fieldNo also resolves to a field entry; a missing NPC
        // or a missing field both give null.
        FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.Load(npcElement.fieldNo);
        if (fieldElement == null)
        {
            return null;
        }
        return npcElement;
    }
    #endregion
}
