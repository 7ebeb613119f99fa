using System;

/// <summary>Limits of the reincarnation system shared by the room and party settings.</summary>
public class ReincarnationUtilBase
{
	/// <summary>Used when the master data holds no REINCARNATION_COUNT_MAX (as TechBattleManager and PvRoomCreateLimitLevel do).</summary>
	private const int DEFAULT_REINCARNATION_COUNT_MAX = 8;

	/// <summary>Used when the master data holds no reincarnation levels (PartyInfoWindow's first upper limit).</summary>
	private const int DEFAULT_MAX_LEVEL = 100;

	/// <summary>The most times a character can reincarnate.</summary>
	public static int GetReincarnationCountMax()
	{
		ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REINCARNATION_COUNT_MAX);
		return (element != null) ? int.Parse(element.value[0]) : DEFAULT_REINCARNATION_COUNT_MAX;
	}

	/// <summary>
	/// The highest level a character can have: the level a reincarnation needs at the most
	/// reincarnations (its row of reincarnationTriggerData, keyed by reincarnation count), or the
	/// highest such level when that count has no row.
	/// </summary>
	public static int GetMaxLevelFromReinCountMax()
	{
		ReincarnationTriggerElement atMax = GlobalResources.GLOBAL_RESOURCES.reincarnationTriggerData.find(GetReincarnationCountMax());
		if (atMax != null && atMax.lower_limit_lv > 0)
		{
			return atMax.lower_limit_lv;
		}
		int max = 0;
		foreach (ReincarnationTriggerElement element in GlobalResources.GLOBAL_RESOURCES.reincarnationTriggerData.elements)
		{
			max = Math.Max(max, element.lower_limit_lv);
		}
		return (max > 0) ? max : DEFAULT_MAX_LEVEL;
	}
}
