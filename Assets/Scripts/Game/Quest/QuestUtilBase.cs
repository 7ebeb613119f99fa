using System;
using UnityEngine;

/// <summary>Base of QuestUtil: checks on a quest's master data that the quest screens share.</summary>
public class QuestUtilBase
{
	/// <summary>Whether the quest is given at one of the shops (the NPC's shop numbers).</summary>
	public static bool isEqualShopNo(QuestElement quest, int[] shopNos)
	{
		if (quest == null || shopNos == null)
		{
			return false;
		}
		return Array.IndexOf(shopNos, quest.shop_no) >= 0;
	}

	/// <summary>Whether only some jobs may take the quest (it lists the jobs in feature_nos).</summary>
	public static bool CheckTribeDependQuest(QuestElement quest)
	{
		return quest != null && quest.feature_nos != null && quest.feature_nos.Length > 0;
	}

	/// <summary>Forgets the guerrilla quest accept notice kept for a character (per player number, like UserRaidUtil's).</summary>
	public static void GuerrillaAcceptNotifyClear(int playerNo)
	{
		PlayerPrefs.DeleteKey("GuerrillaAcceptNotify_" + playerNo);
	}
}
