using System;
using System.Collections;

/// <summary>Joins the map of a guerrilla quest opened at once (makes the quest's instance map).</summary>
public static class GuerrillaPeriodInstance
{
	/// <summary>Makes the instance map of the quest; mapCode is the quest's map, which the quest itself names.</summary>
	public static void JoinGuerrillaRequest(int questCode, int mapCode)
	{
		QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(questCode);
		if (quest != null)
		{
			CommonUtilBase.StartCoroutine(Join(quest));
		}
	}

	/// <summary>Makes the map; a failure shows the server's error message.</summary>
	private static IEnumerator Join(QuestElement quest)
	{
		ServerApiResult result = ServerApiResult.None;
		yield return QuestUtil.MakeInstanceMap(delegate(ServerApiResult r)
		{
			result = r;
		}, quest);
		yield return UIUtility.AlertIfFailed(result);
	}
}

/// <summary>Joins the map of a guerrilla quest an NPC opens at set periods.</summary>
public static class ModuleGuerrillaPeriod
{
	public static void JoinGuerrillaRequest(int questCode, int mapCode)
	{
		GuerrillaPeriodInstance.JoinGuerrillaRequest(questCode, mapCode);
	}
}

/// <summary>Joins the boss map of a time-limited quest.</summary>
public static class ModuleQuestLimit
{
	public static void JoinQuestLimitRequest(int questCode, int mapCode)
	{
		QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(questCode);
		if (quest != null)
		{
			CommonUtilBase.StartCoroutine(Join(quest));
		}
	}

	/// <summary>Makes the world boss map and, when it was made, enters it and closes the quest menus.</summary>
	private static IEnumerator Join(QuestElement quest)
	{
		bool success = false;
		yield return QuestUtil.MakeInstanceWorldBossMap(delegate(ServerApiResult serverResult, MapApiResult mapResult)
		{
			success = serverResult == ServerApiResult.RESULT_OK;
		}, quest);
		if (success)
		{
			yield return QuestUtil.EnterInstanceWorldBossMap(0L);
			QuestUtil.ForceAllDeleteQuestMenu();
		}
	}
}

/// <summary>The time limit of the boss of the limited quest the player is joining.</summary>
public static class QuestLimitScheduleData
{
	/// <summary>The limited quest and the end of its time (null: none set).</summary>
	public static int LimitQuestCode { get; private set; }
	public static DateTime? BossLimitTime { get; private set; }

	/// <summary>Sets the limit to the end of the quest's time.</summary>
	public static void SetBossLimitTime(int questCode)
	{
		QuestElement quest = GlobalResources.GLOBAL_RESOURCES.questData.find(questCode);
		LimitQuestCode = questCode;
		BossLimitTime = quest != null ? quest.endDateTime : (DateTime?)null;
	}

	public static void ClearBossLimitTime()
	{
		LimitQuestCode = 0;
		BossLimitTime = null;
	}
}
