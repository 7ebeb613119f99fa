/// <summary>The quest's evolution items, and whether the quest that unlocks them is cleared.</summary>
public partial class QuestBar
{
	public int evolution_id
	{
		get { return QuestElement.evolution_id; }
	}

	public int levolution_dungeon_id
	{
		get { return QuestElement.levolution_dungeon_id; }
	}

	/// <summary>The evolution item is unlocked once the quest is cleared.</summary>
	public bool IsEvolutionClear()
	{
		return evolution_id != 0 && QuestOrderCategoryMenu.instance != null && QuestOrderCategoryMenu.instance.IsQuestClear(QuestElement.quest_id);
	}

	/// <summary>The evolution dungeon's item is unlocked once the quest is cleared.</summary>
	public bool IsLEvolutionDungeonClear()
	{
		return levolution_dungeon_id != 0 && QuestOrderCategoryMenu.instance != null && QuestOrderCategoryMenu.instance.IsQuestClear(QuestElement.quest_id);
	}
}
