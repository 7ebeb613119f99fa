/*
 * Tracks the goals of one automatically played quest: up to three defeat goals and three
 * collection goals become TargetInfo entries, each with a required count, a current count,
 * candidate monster numbers and a chosen map. SetQuestData must run first, because it builds the
 * list from the quest definition, accept progress and inventory and equipment packets, then points
 * targetIdx at the first unfinished goal. targetMobNoList and targetMobMapNo read the goal at
 * targetIdx, so they throw an out-of-range error while the index is -1 or TARGET_COMPLETE.
 * UpdateQuestProgress overwrites counts by slot and recomputes the index, and End clears
 * everything.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoQuestTargetManager
{
	AutoQuestManager manager;
	QuestElement activeQuest;
	List<TargetInfo> targetInfoList = new List<TargetInfo>();
	/// <summary>
	/// -1 means no quest is set (initially and after End), TARGET_COMPLETE means every goal is met,
	/// and any other value indexes targetInfoList.
	/// </summary>
	int targetIdx = -1;
	readonly int TARGET_COMPLETE = -2;

	public AutoQuestTargetManager(AutoQuestManager manager)
	{
		this.manager = manager;
	}

	public QuestElement selectQuestInfo
	{
		get {
			return activeQuest;
		}
	}

	/// <summary>
	/// Has no bounds check, so it is valid only after SetQuestData or UpdateQuestProgress has found
	/// an unfinished goal.
	/// </summary>
	TargetInfo nowTargetInfo
	{
		get {
			return targetInfoList[targetIdx];
		}
	}

	public List<int> targetMobNoList
	{
		get {
			return nowTargetInfo.mobIDList;
		}
	}

	public int targetMobMapNo
	{
		get {
			return nowTargetInfo.mapNo;
		}
	}

	public bool isTargetComplete
	{
		get {
			return targetIdx == TARGET_COMPLETE;
		}
	}

	public void SetQuestData(QuestElement setQuest, QuestAcceptInfo acceptInfo, ref InventoryListResponsePacket.Bag[] bag, EquipListResponsePacket equipPacket)
	{
		// activeQuest is assigned before CreateTargetList because that method reads the quest's
		// target slots from it.
		activeQuest = setQuest;
		targetInfoList = CreateTargetList(acceptInfo, ref bag, equipPacket);
		targetIdx = GetTargetIdx();
	}

	public void End()
	{
		activeQuest = null;
		targetInfoList.Clear();
		targetIdx = -1;
	}

	/// <summary>
	/// Returns the first unfinished goal in list order, so defeat goals are pursued before
	/// collection goals. An empty list yields TARGET_COMPLETE, so a quest with no goals reads as
	/// complete.
	/// </summary>
	int GetTargetIdx()
	{
		for (int i = 0; i < targetInfoList.Count; i++) {
			if (targetInfoList[i].isComplete == false) {
				return i;
			}
		}
		return TARGET_COMPLETE;
	}

	//クエスト情報から目的情報リストを作成
	List<TargetInfo> CreateTargetList(QuestAcceptInfo acceptInfo, ref InventoryListResponsePacket.Bag[] bag, EquipListResponsePacket equipPacket)
	{
		List<TargetInfo> infoList = new List<TargetInfo>();
		//討伐クエスト
		QuestTargetInfo[] targetMob = new QuestTargetInfo[] {
			activeQuest.targetMob1
			, activeQuest.targetMob2
			, activeQuest.targetMob3
		};

		int[] acceptMob = new int[] {
			acceptInfo.mob1_defeat
			, acceptInfo.mob2_defeat
			, acceptInfo.mob3_defeat
		};

		for (int i = 0; i < targetMob.Length; i++) {
			// Slots with an id of zero or less are skipped, and slotIdx keeps the original slot (0
			// to 2). For example, if only targetMob2 is set, one entry with slotIdx 1 is added,
			// which UpdateQuestProgress later matches against position 1 of its array.
			if (targetMob[i].id <= 0) {
				continue;
			}

			infoList.Add(SetDefeatTargetInfo(targetMob[i], acceptMob[i]));
			infoList[infoList.Count - 1].slotIdx = i;
		}

		//回収クエスト
		QuestTargetInfo[] targetItem = new QuestTargetInfo[] {
			activeQuest.targetItem1
			, activeQuest.targetItem2
			, activeQuest.targetItem3
		};

		for (int i = 0; i < targetItem.Length; i++) {
			if (targetItem[i].id <= 0) {
				continue;
			}

			infoList.Add(SetCollectTargetInfo(targetItem[i], ref bag, equipPacket));
			infoList[infoList.Count - 1].slotIdx = i;
		}
		return infoList;
	}

	TargetInfo SetCollectTargetInfo(QuestTargetInfo questTargetInfo, ref InventoryListResponsePacket.Bag[] bag, EquipListResponsePacket equipPacket)
	{
		TargetInfo info = new TargetInfo();
		info.requiredNum = questTargetInfo.num;
		// The current count comes from held items rather than accept info. mobIDList is null and
		// mapNo is -1 when no map with a dropping monster is found.
		info.num = QuestUtil.GetCollectItemCnt(questTargetInfo, bag, equipPacket);
		info.mobIDList = GetTargetItemDropMobList(questTargetInfo, out info.mapNo);
		info.collectionItemID = questTargetInfo.id;
		return info;
	}

	/// <summary>
	/// Searches the quest-giving NPC's map first, then each map in
	/// manager.possibleTramsitionMapNoList in order. The first map with at least one monster that
	/// drops the item wins.
	/// </summary>
	List<int> GetTargetItemDropMobList(QuestTargetInfo questTargetInfo, out int targetMapNo)
	{
		List<int> resultMobNoList = null;
		if (activeQuest.accept_npc > 0) {//クエスト発行NPCMAP
			NPCElement npc = GlobalResources.GLOBAL_RESOURCES.npcData.find(activeQuest.accept_npc);
			//クエスト発行NPC MAP
			if (npc != null) {
				resultMobNoList = GetTargetItemDropMobList(npc.fieldNo, questTargetInfo.id);
				if (resultMobNoList != null && resultMobNoList.Count > 0) {
					targetMapNo = npc.fieldNo;
					return resultMobNoList;
				}
			}
		}
		//拠点街→次可能なMAP
		List<int> nextCandidateList = manager.possibleTramsitionMapNoList;
		for (int i = 0; i < nextCandidateList.Count; i++) {
			resultMobNoList = GetTargetItemDropMobList(nextCandidateList[i], questTargetInfo.id);
			if (resultMobNoList != null && resultMobNoList.Count > 0) {
				targetMapNo = nextCandidateList[i];
				return resultMobNoList;
			}
		}
		targetMapNo = -1;
		return null;
	}

	/// <summary>
	/// Returns null when the map has no monsters, but an empty list when monsters exist and none
	/// drop the item. The caller treats both as no match.
	/// </summary>
	List<int> GetTargetItemDropMobList(int checkMapNo, int targetItemNo)
	{
		List<int> resultList = new List<int>();
		List<int> monsterNoList = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobNoListInField(checkMapNo);
		if (monsterNoList.Count <= 0) {
			return null;
		}

		for (int i = 0; i < monsterNoList.Count; i++) {
			MonsterDropElement dropInfo = GlobalResources.GLOBAL_RESOURCES.monsterDropData.Find(monsterNoList[i]);
			if (dropInfo == null) {
				continue;
			}

			if (dropInfo.itemList.Contains(targetItemNo) == false) {
				continue;
			}

			resultList.Add(monsterNoList[i]);
		}
		return resultList;
	}

	/// <summary>
	/// Prefers the first monster in the NPC's field list that is also in monsterNoList. Otherwise
	/// it picks the monster whose nearest field needs the fewest steps, and a tie keeps the earlier
	/// monster. Both outputs stay -1 when nothing is under 100 steps.
	/// </summary>
	void TargetMapNo(int acceptNpc, List<int> monsterNoList, out int targetMobNo, out int targetMapNo)
	{
		targetMobNo = -1;
		targetMapNo = -1;
		if (acceptNpc > 0) {
			NPCElement npc = GlobalResources.GLOBAL_RESOURCES.npcData.find(acceptNpc);
			if (npc != null) {
				List<int> targetMonsterList = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetMobNoListInField(npc.fieldNo);
				int findMobIndex = targetMonsterList.FindIndex((check) => monsterNoList.Contains(check));
				if (findMobIndex >= 0) {
					targetMobNo = targetMonsterList[findMobIndex];
					targetMapNo = npc.fieldNo;
					return;
				}
			}
		}
		//近い方優先
		const int MAX_STEPNUM = 100;
		int nearestStepNum = MAX_STEPNUM;
		for (int i = 0; i < monsterNoList.Count; i++) {
			List<int> targetMonsterList = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetFieldListInMobNo(monsterNoList[i]);
			int nearestMapNo = -1;
			int stepNum = -1;
			GetNearestMapInfo(targetMonsterList, out nearestMapNo, out stepNum);
			if (nearestMapNo <= 0) {
				continue;
			}
			if (stepNum < 0) {
				continue;
			}
			if (stepNum >= nearestStepNum) {
				continue;
			}
			nearestStepNum = stepNum;
			targetMobNo = monsterNoList[i];
			targetMapNo = nearestMapNo;
		}
	}

	TargetInfo SetDefeatTargetInfo(QuestTargetInfo questTargetInfo, int defeatNum)
	{
		TargetInfo info = new TargetInfo();
		info.collectionItemID = -1;
		info.mobIDList.Add(questTargetInfo.id);
		info.requiredNum = questTargetInfo.num;
		List<int> possibleMapNo = GetTargetMobMap(questTargetInfo.id);
		int stepNum;
		GetNearestMapInfo(possibleMapNo, out info.mapNo, out stepNum);
		// defeatNum is the defeat count from the accept info for this slot. mapNo is the nearest
		// reachable map, or -1 if none is reachable.
		info.num = defeatNum;
		return info;
	}

	//候補の中から一番近いステップ数が近いMAPを取得
	void GetNearestMapInfo(List<int> mapNoList, out int nearestMapNo, out int stepNum)
	{
		nearestMapNo = -1;
		stepNum = -1;
		const int MAX_STEPNUM = 100;
		int nearestStepNum = MAX_STEPNUM;
		// The strict less-than keeps the first map on a tie and ignores anything at 100 steps or
		// more. For example, steps [3, 1, 1] pick the second map with stepNum 1. If no map is
		// below 100, both outputs stay -1.
		for (int i = 0; i < mapNoList.Count; i++) {
			int step = manager.GetTargetMapToStepNum(mapNoList[i]);
			if (step < nearestStepNum) {
				nearestStepNum = step;
				nearestMapNo = mapNoList[i];
				stepNum = nearestStepNum;
			}
		}
	}

	List<int> GetTargetMobMap(int mobNo)
	{
		// Keeps only fields that the manager reports as possible transitions, preserving the
		// original field order.
		List<int> fieldList = GlobalResources.GLOBAL_RESOURCES.fieldMonsterData.GetFieldListInMobNo(mobNo);
		List<int> resultList = new List<int>();
		for (int i = 0; i < fieldList.Count; i++)
		{
			if (manager.CheckPossibleTransitinoMap(fieldList[i]) == false)
			{
				continue;
			}
			resultList.Add(fieldList[i]);
		}
		return resultList;

	}

	/// <summary>
	/// Each positive value in targetArray is written to the goal of the matching kind in the same slot; zero or
	/// negative entries leave progress unchanged. The index is recomputed afterwards, so completion
	/// shows up on the next isTargetComplete read.
	/// </summary>
	public void UpdateQuestProgress(AutoQuestManager.QuestTargetKind kind, ref int[] targetArray)
	{
		System.Func<TargetInfo, bool> QuestKindCheck = null;
		for (int i = 0; i < targetArray.Length; i++) {
			for (int j = 0; j < targetInfoList.Count; j++) {
				if (kind == AutoQuestManager.QuestTargetKind.COLLECTION) {
					QuestKindCheck = (info) => info.isCollectionKind;
				} else {
					QuestKindCheck = (info) => info.isDefeatKind;
				}
				if (QuestKindCheck(targetInfoList[j]) == false) {
					continue;
				}
				// For example, kind COLLECTION with targetArray {0, 5, 0} sets num to 5 on the
				// collection goal whose slotIdx is 1 and leaves the rest alone.
				if (targetArray[i] <= 0) {
					continue;
				}
				if (targetInfoList[j].slotIdx != i) {
					continue;
				}

				targetInfoList[j].num = targetArray[i];
			}
		}
		targetIdx = GetTargetIdx();
	}

	delegate bool QuestKindCheck(ref TargetInfo info);

	/// <summary>
	/// The kind is derived from collectionItemID: a positive id marks a collection goal, and defeat
	/// goals store -1.
	/// </summary>
	class TargetInfo
	{
		public List<int> mobIDList = new List<int>();
		public int requiredNum;
		public int slotIdx;

		public int collectionItemID;
		public int num;
		public int mapNo;

		public bool isCollectionKind
		{
			get {
				return this.collectionItemID > 0;
			}
		}

		public bool isDefeatKind
		{
			get {
				return !isCollectionKind;
			}
		}

		public bool isComplete
		{
			get {
				// A goal whose requiredNum is zero or less is complete immediately, and a count
				// above the requirement still counts as complete.
				return this.requiredNum <= this.num;
			}
		}
	}
}
