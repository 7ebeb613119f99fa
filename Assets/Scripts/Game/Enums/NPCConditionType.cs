/// <summary>Condition that shows or hides an NPC.</summary>
public enum NPCConditionType
{
	None = 0,
	QUEST_CHECK = 1,
	QuestAccept = 2,
	QuestClearPercent = 3,
	QuestAchieveClear = 4,
	QuestClear = 5,
	QUEST_CLEAR_CHECK = 6,
	ACCEPT_CHECK = 7,
	ACHIEVEMENT_CLEAR_CHECK = 8,
	FIRST = 9,
}
