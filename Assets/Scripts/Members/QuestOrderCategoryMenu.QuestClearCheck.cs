using System;

public partial class QuestOrderCategoryMenu
{
	/// <summary>Cost limit of the party that takes a quest (QuestUtil.CanJoin); 0: no limit.</summary>
	public int maxPartyCost;

	/// <summary>Whether the clear list the menu fetched shows the quest cleared.</summary>
	public bool IsQuestClear(int questId)
	{
		return m_questClearInfo != null && Array.Exists(m_questClearInfo, (QuestClearInfo clear) => clear.quest_id == questId && clear.crear_flag != 0);
	}

	/// <summary>Drops the quest mark the menu icon shows for the NPC's quest, with the quest and field it points at.</summary>
	public void NPCQuestStoryFlagDelete()
	{
		if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.Quest))
		{
			MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Quest);
			GameSystem.inst.menuIconDatas.questNo = 0;
			GameSystem.inst.menuIconDatas.fieldNo = 0;
		}
	}
}
