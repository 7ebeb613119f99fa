// Enums that the project's files reach through a namespace they import.

namespace MovieSystem
{
	/// <summary>Event in the game that can start a movie.</summary>
	public enum Phenomenon
	{
		None = 0,
		LevelUp = 1,
		LEVER_UP = LevelUp,
		MapIn = 2,
		NpcTalk = 3,
		QuestTransfer = 4,
		Achieve = 5,
		BagFull = 6,
	}

	/// <summary>Condition of a movie's data that is matched against the event.</summary>
	public enum Expression
	{
		GameStart = 0,
		Level = 1,
		LevelForStart = 2,
		Area = 3,
		NpcTalk = 4,
		Quest = 5,
		Achievement = 6,
		GetItem = 7,
		Engage = 8,
		Marriage = 9,
		BeforePlay = 10,
		AfterPlay = 11,
	}
}

namespace Constant
{
	/// <summary>Badge of a map boss on the quest detail.</summary>
	public enum MapBossBadge
	{
		none = 0,
		defeaated = 1,
	}
}

namespace StatusType
{
	/// <summary>Clear state of a quest as the quest screens record it.</summary>
	public enum QUEST_CLEAR_STATUS
	{
		NONE = 0,
		SUCCESS = 1,
	}
}
