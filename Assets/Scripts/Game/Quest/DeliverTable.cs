using System.Collections.Generic;

/// <summary>
/// One item a deliver quest asks to be handed over: the quest, the item and how many. The rows
/// come from the target items of the deliver quests in the quest master data.
/// </summary>
public class DeliverTable
{
	public int quest_id;
	public int item_no;
	public int num;

	/// <summary>Every deliver row of the quest master data, in quest order.</summary>
	public static List<DeliverTable> GetTableData()
	{
		List<DeliverTable> rows = new List<DeliverTable>();
		QuestData questData = GlobalResources.GLOBAL_RESOURCES.questData;
		if (questData == null)
		{
			return rows;
		}
		foreach (QuestElement quest in questData.elements)
		{
			if ((QuestElement.QUEST_KIND)quest.quest_kind != QuestElement.QUEST_KIND.DELIVER)
			{
				continue;
			}
			foreach (QuestTargetInfo target in new QuestTargetInfo[] { quest.targetItem1, quest.targetItem2, quest.targetItem3 })
			{
				if (target != null && target.id > 0)
				{
					rows.Add(new DeliverTable { quest_id = quest.quest_id, item_no = target.id, num = target.num });
				}
			}
		}
		return rows;
	}
}
