/*
 * Builds a graph of the maps reachable from the current map through usable portals, then finds
 * routes over it. Init waits for the server's quest-clear list, and CreateMapList then walks
 * portals depth-first, dropping those blocked by locale, display window or uncleared unlock
 * quests. Route searches go through CheckMap and share checkMapVisited. CreateRoute must run
 * before NextMap reads the stored route.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoQuestMapManager
{
	/// <summary>
	/// A graph node holding a map number and the maps its usable portals lead to. Struct copies
	/// share the same List, so adding to mapInfoList[i].portalToField changes the stored node.
	/// </summary>
	private struct MapInfo
	{
		public int mapNo;

		public List<int> portalToField;

		public MapInfo(int mapNo)
		{
			this.mapNo = mapNo;
			portalToField = new List<int>();
		}
	}

	private AutoQuestManager manager;

	private List<MapInfo> possibleTramsitionMapList = new List<MapInfo>();

	private List<int> _possibleTramsitionMapNoList = new List<int>();

	private List<int> targetMapRoute = new List<int>();

	/// <summary>
	/// -1 means nothing is cached; NextMap stores the last queried map and its route index here.
	/// </summary>
	private int cacheCurMapNo = -1;

	private int cacheCurMapIdx = -1;

	/// <summary>
	/// Maps already entered by the running CheckMap search; callers clear it before each search.
	/// </summary>
	private List<int> checkMapVisited = new List<int>();

	public List<int> possibleTramsitionMapNoList => _possibleTramsitionMapNoList;

	public AutoQuestMapManager(AutoQuestManager manager)
	{
		this.manager = manager;
	}

	public IEnumerator Init(int curMapNo)
	{
		List<QuestClearInfo> questClearInfo = new List<QuestClearInfo>();
		QuestClearListResponse clearListRes = null;
		object current = CommonApi.QuestClearListStart(delegate(QuestClearListResponse res)
		{
			clearListRes = res;
		});
		yield return current;
		// On any other result no quests count as cleared, so portals needing an unlock quest are
		// skipped.
		if (clearListRes.result == ServerApiResult.OK)
		{
			questClearInfo.AddRange(clearListRes.infoS);
		}
		clearListRes = null;
		possibleTramsitionMapList.Clear();
		_possibleTramsitionMapNoList.Clear();
		possibleTramsitionMapList = CreatePossibleTramsitionMapList(curMapNo, questClearInfo);
		for (int i = 0; i < possibleTramsitionMapList.Count; i++)
		{
			_possibleTramsitionMapNoList.Add(possibleTramsitionMapList[i].mapNo);
		}
	}

	private List<MapInfo> CreatePossibleTramsitionMapList(int currentMapNo, List<QuestClearInfo> questClearList)
	{
		List<MapInfo> mapInfoList = new List<MapInfo>();
		CreateMapList(currentMapNo, -1, questClearList, mapInfoList);
		return mapInfoList;
	}

	private void CreateMapList(int checkMapNo, int prevMapNo, List<QuestClearInfo> questClearList, List<MapInfo> mapInfoList)
	{
		MapInfo mapInfo = new MapInfo(checkMapNo);
		mapInfoList.Add(mapInfo);
		List<FieldPortalElement> portalList = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(checkMapNo);
		for (int portal_idx = 0; portal_idx < portalList.Count; portal_idx++)
		{
			if (!portalList[portal_idx].isPermitLocale)
			{
				continue;
			}
			if (portalList[portal_idx].isDispTimeLimit && (portalList[portal_idx].dispStartDate > manager.judgeTime || manager.judgeTime > portalList[portal_idx].dispEndDate))
			{
				continue;
			}
			// A portal back to the previous map is recorded but not followed, and its unlock
			// quests are not checked; prevMapNo is -1 at the root.
			if (prevMapNo > 0 && portalList[portal_idx].to_field_no == prevMapNo)
			{
				if (!mapInfo.portalToField.Contains(portalList[portal_idx].to_field_no))
				{
					mapInfo.portalToField.Add(portalList[portal_idx].to_field_no);
				}
				continue;
			}
			if (portalList[portal_idx].unlock_quest_id1 > 0)
			{
				if (questClearList.FindIndex((QuestClearInfo check) => check.quest_id == portalList[portal_idx].unlock_quest_id1) < 0)
				{
					continue;
				}
				if (portalList[portal_idx].unlock_quest_id2 > 0 && questClearList.FindIndex((QuestClearInfo check) => check.quest_id == portalList[portal_idx].unlock_quest_id2) < 0)
				{
					continue;
				}
			}
			mapInfo.portalToField.Add(portalList[portal_idx].to_field_no);
			// An unseen target is explored recursively with this map as its previous one. A listed
			// target instead gets the reverse edge to this map if it lacks one, so later searches
			// can go both ways.
			int toMapIdx = mapInfoList.FindIndex((MapInfo check) => check.mapNo == portalList[portal_idx].to_field_no);
			if (toMapIdx < 0)
			{
				CreateMapList(portalList[portal_idx].to_field_no, checkMapNo, questClearList, mapInfoList);
			}
			else if (!mapInfoList[toMapIdx].portalToField.Contains(checkMapNo))
			{
				mapInfoList[toMapIdx].portalToField.Add(checkMapNo);
			}
		}
	}

	/// <summary>
	/// True when neither unlock id is positive; otherwise unlock_quest_id1 must be cleared and,
	/// once it is found and unlock_quest_id2 is not negative, unlock_quest_id2 as well.
	/// </summary>
	private bool CheckClearQuest(MainTowerTransportElement transportInfo, List<QuestClearInfo> questClearInfo)
	{
		if (transportInfo.unlock_quest_id1 <= 0 && transportInfo.unlock_quest_id2 <= 0)
		{
			return true;
		}
		int clearIdx = questClearInfo.FindIndex((QuestClearInfo check) => check.quest_id == transportInfo.unlock_quest_id1);
		if (clearIdx >= 0 && transportInfo.unlock_quest_id2 >= 0)
		{
			clearIdx = questClearInfo.FindIndex((QuestClearInfo check) => check.quest_id == transportInfo.unlock_quest_id2);
		}
		return clearIdx >= 0;
	}

	public bool CheckTransportMap(int mapId)
	{
		return possibleTramsitionMapList.FindIndex((MapInfo check) => check.mapNo == mapId) >= 0;
	}

	public int TargetMapMoveStepNum(int currMapNo, int targetMapNo)
	{
		List<int> route = new List<int>();
		MapInfo curMap = possibleTramsitionMapList.Find((MapInfo check) => check.mapNo == currMapNo);
		int targetIdx = possibleTramsitionMapList.FindIndex((MapInfo check) => check.mapNo == targetMapNo);
		if (targetIdx < 0)
		{
			return -1;
		}
		checkMapVisited.Clear();
		// The count includes both ends: for A to C via B the route holds C, B, A, giving 3, and a
		// start equal to the target gives 1. This is the first path found depth-first, not
		// necessarily the shortest.
		if (CheckMap(curMap, -1, ref targetMapNo, route))
		{
			return route.Count;
		}
		return -1;
	}

	public void CreateRoute(int currentMapNo, int destinateMapNo)
	{
		targetMapRoute.Clear();
		cacheCurMapNo = -1;
		cacheCurMapIdx = -1;
		MapInfo mapInfo = possibleTramsitionMapList.Find((MapInfo check) => check.mapNo == currentMapNo);
		// Find returns a default struct with mapNo 0 for an unlisted map, so then no route is
		// built and targetMapRoute stays empty.
		if (mapInfo.mapNo > 0)
		{
			checkMapVisited.Clear();
			CheckMap(mapInfo, -1, ref destinateMapNo, targetMapRoute);
			// CheckMap appends the destination first, so reversing turns C, B, A into A, B, C.
			targetMapRoute.Reverse();
		}
	}

	/// <summary>
	/// Returns true once destinateMapNo is reached, appending maps while unwinding: the destination
	/// first, the starting map last. Maps already visited in this search are skipped.
	/// </summary>
	private bool CheckMap(MapInfo curMap, int prevMapNo, ref int destinateMapNo, List<int> addList)
	{
		if (curMap.mapNo == destinateMapNo)
		{
			addList.Add(destinateMapNo);
			return true;
		}
		if (checkMapVisited.Contains(curMap.mapNo))
		{
			return false;
		}
		checkMapVisited.Add(curMap.mapNo);
		if (curMap.portalToField != null && curMap.portalToField.Count > 0)
		{
			for (int i = 0; i < curMap.portalToField.Count; i++)
			{
				if (curMap.portalToField[i] == prevMapNo)
				{
					continue;
				}
				int nextMapNo = curMap.portalToField[i];
				int nextIdx = possibleTramsitionMapList.FindIndex((MapInfo check) => check.mapNo == nextMapNo);
				if (nextIdx < 0)
				{
					continue;
				}
				MapInfo nextMap = possibleTramsitionMapList[nextIdx];
				if (CheckMap(nextMap, curMap.mapNo, ref destinateMapNo, addList))
				{
					addList.Add(curMap.mapNo);
					return true;
				}
			}
		}
		return false;
	}

	public int NextMap(int curMapNo)
	{
		if (cacheCurMapNo == curMapNo)
		{
			return targetMapRoute[cacheCurMapIdx + 1];
		}
		// If curMapNo is not on the route, curIdx is -1 and the first entry is returned. curMapNo
		// must not be the last entry, because curIdx + 1 would then pass the end of the list.
		int curIdx = targetMapRoute.FindIndex((int check) => check == curMapNo);
		cacheCurMapNo = curMapNo;
		cacheCurMapIdx = curIdx;
		return targetMapRoute[curIdx + 1];
	}
}
