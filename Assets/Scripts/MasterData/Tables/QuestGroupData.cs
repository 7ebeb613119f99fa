using System;
using System.Collections.Generic;

/// <summary>GlobalResources.questGroupData: rows of QuestGroupElement, found by the first column of the file.</summary>
public class QuestGroupData : MasterTable<QuestGroupData, QuestGroupElement>
{
	/// <summary>The rows of the group the quest belongs to (rows are keyed by quest_id); null when it has none.</summary>
	public QuestGroupElement[] findSameGroupListFromQuestID(long questId)
	{
		QuestGroupElement row = find(questId);
		return row == null ? null : FindByColumn("group_id", row.group_id);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class QuestGroupElement
{
	public int quest_id;
	public int group_id;
	public int questID;
}
