namespace QuestUtilInfo
{
	/// <summary>
	/// Which quests a list shows. The quest detail menu names the same categories a second way
	/// (ACCEPTED, ORDER, MAP, ORDER_CLEAR); those names share the values.
	/// </summary>
	public enum OrderCategory
	{
		/// <summary>Quests not accepted yet.</summary>
		NO_ORDER = 0,
		/// <summary>Quests accepted from an NPC, shown at that NPC.</summary>
		NPC_ACCEPT_ORDER = 1,
		ORDER = NPC_ACCEPT_ORDER,
		/// <summary>Quests the player has accepted (menu).</summary>
		PC_ACCEPT_ORDER = 2,
		ACCEPTED = PC_ACCEPT_ORDER,
		/// <summary>Quests ready to report at the NPC.</summary>
		NPC_REPORT_ORDER = 3,
		/// <summary>Quests ready to report (menu).</summary>
		PC_REPORT_OREDR = 4,
		/// <summary>Cleared quests.</summary>
		CLEAR_ORDER = 5,
		ORDER_CLEAR = CLEAR_ORDER,
		/// <summary>Recruitments of map quests to join.</summary>
		MAP_QUEST_JOIN = 6,
		MAP = MAP_QUEST_JOIN,
		/// <summary>World quests.</summary>
		WORLD = 7,
		/// <summary>Guerrilla (time-limited) raid quests.</summary>
		GUERRILLA = 8,
	}
}
