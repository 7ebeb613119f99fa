using System;
using System.Collections.Generic;

/// <summary>A row of the event table: an event and its counter (text, as the server sends it).</summary>
public class EventTable
{
	public int event_id;
	public string variable;
}

/// <summary>Data the client keeps about quests between screens: raid times, world boss times and the event rows.</summary>
public static class CacheDatabase
{
	/// <summary>The raid quests' times.</summary>
	public class QuestRaidJoinTable
	{
		/// <summary>Whether the quest's time has run out on the server's clock.</summary>
		public bool CheckRaidOverTime(int questId)
		{
			QuestElement quest = FindQuest(questId);
			return quest != null && quest.endDateTime != default(DateTime) && UpdateTime.CurrentTime >= quest.endDateTime;
		}
	}

	/// <summary>The world boss quests' times on the server.</summary>
	public class ServerTable
	{
		/// <summary>Whether the quest is a world boss quest within its time on the server's clock.</summary>
		public bool CheckWorldBossActive(int questId)
		{
			QuestElement quest = FindQuest(questId);
			if (quest == null || !quest.isWorldBossQuest)
			{
				return false;
			}
			DateTime now = UpdateTime.CurrentTime;
			return now >= quest.startDateTime && (quest.endDateTime == default(DateTime) || now < quest.endDateTime);
		}
	}

	/// <summary>The event rows the server has sent (SetData).</summary>
	public class EventTableData
	{
		private List<EventTable> rows = new List<EventTable>();

		public List<EventTable> GetData()
		{
			return rows;
		}

		public void SetData(List<EventTable> data)
		{
			rows = data ?? new List<EventTable>();
		}
	}

	public static readonly QuestRaidJoinTable questRaidJoinTable = new QuestRaidJoinTable();
	public static readonly ServerTable serverTable = new ServerTable();
	public static readonly EventTableData eventTable = new EventTableData();

	/// <summary>The event of a quest: its campaign (0: none).</summary>
	public static int GetQuestEventId(int questId)
	{
		QuestElement quest = FindQuest(questId);
		return quest != null ? quest.campaignId : 0;
	}

	private static QuestElement FindQuest(int questId)
	{
		QuestData questData = GlobalResources.GLOBAL_RESOURCES.questData;
		return questData != null ? questData.find(questId) : null;
	}
}
