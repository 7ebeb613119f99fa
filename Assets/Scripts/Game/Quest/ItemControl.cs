using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Quest items on the client: which quests have had their first-clear flag set (GetQuestFlag /
/// SetQuestFlag), and refetching what the player owns after a campaign code was used.
/// </summary>
public static class ItemControl
{
	private static readonly HashSet<int> questFlags = new HashSet<int>();

	/// <summary>Set when a campaign code has been used and what the player owns must be fetched again.</summary>
	public static bool CampaignCodeFlag { get; set; }

	public static bool GetQuestFlag(int questCode)
	{
		return questFlags.Contains(questCode);
	}

	public static void SetQuestFlag(int questCode, bool flag)
	{
		if (flag)
		{
			questFlags.Add(questCode);
		}
		else
		{
			questFlags.Remove(questCode);
		}
	}

	/// <summary>Fetches the bag again (and storage when withGarage) into the quest menu, then clears CampaignCodeFlag.</summary>
	public static IEnumerator FetchPossessionStatus(bool withGarage)
	{
		QuestOrderCategoryMenu menu = QuestOrderCategoryMenu.instance;
		if (menu != null)
		{
			yield return menu.GetBagInfo(delegate(InventoryListResponsePacket.Bag[] bag)
			{
				menu.Bag = bag;
			});
			if (withGarage)
			{
				yield return menu.GetGarageInfo(delegate(InventoryListResponsePacket.Bag[] garage)
				{
					menu.Garage = garage;
				});
			}
		}
		CampaignCodeFlag = false;
	}
}
