using System;
using UnityEngine;

public sealed partial class QuestUtil
{
	private static QuestElement.QUEST_KIND KindOf(QuestElement q)
	{
		return (QuestElement.QUEST_KIND)q.quest_kind;
	}

	/// <summary>Whether the quest asks for a trigger item (trig_item_id) to be taken.</summary>
	public static bool CheckTrigItemQuest(QuestElement q)
	{
		return q != null && q.trig_item_id > 0;
	}

	/// <summary>An option quest: one that needs a trigger item.</summary>
	private static bool isQuestOption(QuestElement q)
	{
		return CheckTrigItemQuest(q);
	}

	/// <summary>Whether the quest is a guerrilla (group) raid quest.</summary>
	public static bool CheckGraidQuest(QuestElement q)
	{
		return q != null && (q.isGuerrillaRaidQuest || q.isGuerrillaRaidLimitQuest);
	}

	private static bool isArrive(QuestElement q)
	{
		return KindOf(q) == QuestElement.QUEST_KIND.ARRIVE;
	}

	private static bool isDeliver(QuestElement q)
	{
		return KindOf(q) == QuestElement.QUEST_KIND.DELIVER;
	}

	private static bool isCollect(QuestElement q)
	{
		return KindOf(q) == QuestElement.QUEST_KIND.COLLECT || KindOf(q) == QuestElement.QUEST_KIND.DEFEAT_COLLECT;
	}

	private static bool isAchieve(QuestElement q)
	{
		return KindOf(q) == QuestElement.QUEST_KIND.ACHIEVEMENT;
	}

	private static bool isGraidArrive(QuestElement q)
	{
		return CheckGraidQuest(q) && isArrive(q);
	}

	private static bool isGraidSubdue(QuestElement q)
	{
		return CheckGraidQuest(q) && KindOf(q) == QuestElement.QUEST_KIND.DEFEAT;
	}

	private static bool isGraidCollect(QuestElement q)
	{
		return CheckGraidQuest(q) && isCollect(q);
	}

	private static bool isWorldCollect(QuestElement q)
	{
		return q.isWorldQuest && isCollect(q);
	}

	/// <summary>Step 1 of a quest reads its mob slots as achievement ids (achievement quests).</summary>
	private static bool IsQuestStep1(QuestElement q)
	{
		return isAchieve(q);
	}

	/// <summary>Whether the coin and ticket rewards are the once-only reward of a quest done once (interval 0).</summary>
	private static bool IsFirstRewardCurrency(QuestElement q)
	{
		return q.interval == 0;
	}

	private static string AddLine(string text, string line)
	{
		if (string.IsNullOrEmpty(line))
		{
			return text;
		}
		return text.Length == 0 ? line : text + "\n" + line;
	}

	/// <summary>The clear conditions of a quest: monsters to defeat, items to collect and achievements.</summary>
	public static string ConvertClearInfoString(QuestElement _questElement, QuestUtilInfo.OrderCategory _category, QuestAcceptInfo? _acceptQuestInfo, InventoryListResponsePacket.Bag[] _bag, EquipListResponsePacket _eqinfo)
	{
		if (_questElement == null)
		{
			return string.Empty;
		}
		string text = GetDefeatMobString(_questElement, _acceptQuestInfo);
		text = AddLine(text, isWorldCollect(_questElement) ? GetCollectWorldItemString(_questElement, _acceptQuestInfo) : GetCollectItemText(_questElement, _bag, _eqinfo));
		if (isAchieve(_questElement))
		{
			text = AddLine(text, GetAchievementString(_questElement));
		}
		return text;
	}

	/// <summary>The rewards of a quest, with the campaign's bonus when one is given.</summary>
	public static string ConvertQuestRewardString(QuestElement _questElement, RoutineCampaignElement _campaignElement)
	{
		if (_questElement == null)
		{
			return string.Empty;
		}
		string text = GetRewardEXPString(_questElement.rewardExpMin, _questElement.rewardExpMax, _campaignElement);
		text = AddLine(text, GetRewardJEXPString(_questElement.rewardJexpMin, _questElement.rewardJexpMax, _campaignElement));
		text = AddLine(text, GetRewardMoneyString(_questElement.rewardMoneyMin, _questElement.rewardMoneyMax, _campaignElement));
		text = AddLine(text, GetRewardItemString(_questElement));
		text = AddLine(text, GetRewardCurrencyForDebug(_questElement));
		text = AddLine(text, GetRewardGachaTicketForDebug(_questElement));
		return text;
	}

	/// <summary>The rewards of a finished quest (the quest's own rewards, no campaign).</summary>
	public static string ConvertQuestRewardString(QuestElement _questElement, QuestRewardInfo _rewardInfo)
	{
		return ConvertQuestRewardString(_questElement, (RoutineCampaignElement)null);
	}

	/// <summary>Notes on a quest: its recommended level and, for a time-limited quest, its period.</summary>
	public static string ConvertQuestFeatureString(QuestElement _questElement)
	{
		if (_questElement == null)
		{
			return string.Empty;
		}
		string text = _questElement.recommend_Level ?? string.Empty;
		if (_questElement.isTimeLimitSet)
		{
			text = AddLine(text, string.Format("{0:yyyy/MM/dd HH:mm} - {1:yyyy/MM/dd HH:mm}", _questElement.startDateTime, _questElement.endDateTime));
		}
		return text;
	}
}
