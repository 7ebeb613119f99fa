using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guideLineData: rows of GuideLineElement, found by the first column of the file.</summary>
public class GuideLineData : MasterTable<GuideLineData, GuideLineElement>
{
	public bool ContainsTargetQuest(long questId) { return Array.Exists(elements, row => row.quest_id == questId); }

	/// <summary>Puts every step into queue in the order of the file (the order they are walked), after any it holds.</summary>
	public void GetElementToQueue(ref Queue<GuideLineElement> queue)
	{
		if (queue == null)
		{
			queue = new Queue<GuideLineElement>();
		}
		foreach (GuideLineElement row in elements)
		{
			queue.Enqueue(row);
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuideLineElement
{
	public enum ConditionType
	{
		ACHIEVEMENT_CLEAR,
		ClearOrNoAcceptQuest,
		ClearedQuest,
		NPC,
		NotAccepted,
		ObjectName,
		QUEST,
		QUEST_ACCEPT,
		QUEST_CLEAR,
		QUEST_PROGRESS,
	}

	/// <summary>What a step of the guide line points at: type, its number (NPC, field, portal, menu) and place.</summary>
	public struct TargetInfo
	{
		public TargetType type;
		public UnityEngine.Vector3 pos;
		/// <summary>NPCType of a shop target.</summary>
		public int npcType;
		public int collectionItemID;
		public int id;
		public bool isCollectionKind;
		public bool isComplete;
		public bool isDefeatKind;
		public int mapNo;
		public List<int> mobIDList;
		public int num;
		public int requiredNum;
	}

	public enum TargetType
	{
		AUTO_GUIDE_BUTTON,
		DEFAULT_MENU,
		DEFAULT_MENU_SUB,
		ENTERNCE,
		FIELD,
		INFORM_TEXT,
		MENU_MASK,
		NPC,
		PORTAL,
		SHOP,
		SHORT_CUT_BUTTON,
		SHORT_CUT_MASK,
		SUB_MENU_MASK,
		field,
		npc,
		portal,
		position,
		quest,
		shop,
	}

	public int quest_id;
	/// <summary>Quests the step waits for: any one group whose quests are all cleared.</summary>
	public int[][] conditionIdList = new int[0][];
	public ConditionType conditionType;
	public int guideID;
	public UnityEngine.Color lineColor;
	public string makerEffectName;
	public string missionDescText;
	public int[] showFieldsNo;
	public int skipTriggerId;
	public TargetInfo targetInfo;
	public bool via_transport;

	/// <summary>Whether a quest is one of the step's conditions.</summary>
	public bool ContainsConditionId(int questId)
	{
		foreach (int[] group in conditionIdList)
		{
			if (group != null && Array.IndexOf(group, questId) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
