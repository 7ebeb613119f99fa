/*
 * Supplies navigation targets for automatic questing. SetMap loads the given field's portal
 * positions as a looping route. GetNextPosition walks that route by index as the caller moves,
 * NextPortalPos finds the portal that leads to a given next field and caches the answer per field
 * pair, and End clears the route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutoQuestTargetPointManager
{
	public AutoQuestTargetPointManager(AutoQuestManager manager)
	{
		this.manager = manager;
	}

	public void SetMap(int fieldNo, List<Vector3> routeList)
	{
		this.routePointList.Clear();
		List<FieldPortalElement> portals = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(fieldNo);
		for (int i = 0; i < portals.Count; i++)
		{
			this.routePointList.Add(portals[i].position);
		}
	}

	public Vector3 NextPortalPos(int curMapNo, int nextMapNo)
	{
		// Only the latest (current, next) pair is remembered, so alternating between two pairs
		// repeats the lookup each time.
		if (this.cacheCurMapNo != curMapNo || this.cacheNextMapNo != nextMapNo)
		{
			List<FieldPortalElement> portals = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(curMapNo);
			// Find returns null when no portal leads to nextMapNo, so the next line throws before the
			// pair is cached.
			FieldPortalElement fieldPortalElement = portals.Find((FieldPortalElement check) => check.to_field_no == nextMapNo);
			this.nextPortalPos = fieldPortalElement.position;
			this.cacheCurMapNo = curMapNo;
			this.cacheNextMapNo = nextMapNo;
		}
		return this.nextPortalPos;
	}

	public int GetNextPosition(int nowIdx, Vector3 nowPos, out Vector3 nextPos)
	{
		// A negative index means no route point is chosen yet; the index returned is the point
		// nearest the player, and the caller passes it back on later calls.
		if (nowIdx < 0)
		{
			int nearestIdx = this.FindNearestRoutePointIdx(ref nowPos);
			nextPos = this.routePointList[0];
			return nearestIdx;
		}
		Vector3 toPoint = this.routePointList[nowIdx] - nowPos;
		float sqrMagnitude = toPoint.sqrMagnitude;
		// Squared distances avoid a square root: with length 10, a point 9 units away gives 81 <
		// 100, so the index advances, wrapping from the last point back to 0.
		if (sqrMagnitude < this.length * this.length)
		{
			nowIdx++;
			if (nowIdx >= this.routePointList.Count)
			{
				nowIdx = 0;
			}
		}
		nextPos = this.routePointList[nowIdx];
		return nowIdx;
	}

	private int FindNearestRoutePointIdx(ref Vector3 nowPos)
	{
		float minSqrDistance = float.MaxValue;
		// Stays -1 when the route is empty.
		int result = -1;
		Vector3 playerPos = this.manager.GetPlayerPos();
		for (int i = 0; i < this.routePointList.Count; i++)
		{
			Vector3 toPoint = this.routePointList[i] - playerPos;
			float sqrMagnitude = toPoint.sqrMagnitude;
			if (sqrMagnitude < minSqrDistance)
			{
				minSqrDistance = sqrMagnitude;
				result = i;
			}
		}
		return result;
	}

	public void End()
	{
		this.routePointList.Clear();
	}

	private AutoQuestManager manager;

	private int nowRoutePointIdx;

	private List<Vector3> routePointList = new List<Vector3>();

	private float length = 10f;

	private int cacheCurMapNo = -1;

	private int cacheNextMapNo = -1;

	private Vector3 nextPortalPos = Vector3.zero;
}
