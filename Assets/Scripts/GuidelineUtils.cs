/*
 * Estimates the walking cost between fields joined by portals and can list the portal waypoints of
 * the cheapest route. FindPath fills a cost map keyed by the field a portal leads into. It seeds
 * the map from the start field's configured portals and, when the start is the current field, from
 * the portal controllers in the scene. CalculateFieldPathCost then relaxes the map depth first.
 * Each entry keeps the portal that entered its field, so the route is rebuilt by walking back from
 * the target. The NPC lookup uses this cost to rank NPCs outside the scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GuidelineUtils
{
  /// <summary>
  /// A cost-map entry holds the cheapest known cost into a field and the portal that enters it on
  /// that route. A null portal marks the start field.
  /// </summary>
  private class LinkedPortalCost
  {
    public float TotalCost;
    public FieldPortalElement LinkedPortal;
  }

  //この2つのメソッドはかなり再帰的に呼ばれるため、新しくオブジェクトを生成するのは好ましくないと思われます
  public class TargetFieldPosition
  {
    /// <summary>
    /// Serves as the search target, where only the field number and optional position are set, and
    /// as one path step, holding a portal's id, the field it stands in and its position.
    /// </summary>
    public int TargetPortalId;
    public int TargetFieldNo;
    public Vector3? TargetPosition;
  }

  /// <summary>
  /// Relaxes each portal of the field that enteredPortal leads into. A portal costs that field's
  /// entry cost plus the walk from the arrival point to the portal. For portals into the target
  /// field, it adds the walk from their arrival point to the target position. Example: entry cost
  /// 5, arrival at (0,0,0) and a portal at (0,6,8) into a target field with no position gives 15.
  /// </summary>
  private static void CalculateFieldPathCost(ref Dictionary<int, LinkedPortalCost> costMap, FieldPortalElement enteredPortal,
    TargetFieldPosition target)
  {
    // The target field is an end point, so routes are never extended through it.
    if (enteredPortal.to_field_no == target.TargetFieldNo)
    {
      return;
    }

    var previousPos = ArrivalPosition(enteredPortal);

    // The caller must store an entry for enteredPortal's destination before calling.
    var enteredCost = costMap[enteredPortal.to_field_no].TotalCost;
    var conf = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(enteredPortal.to_field_no);

    for (int i = 0; i < conf.Count; i++)
    {
      var linked = conf[i];
      var linkedFieldNo = linked.to_field_no;
      // A field without an entry counts as unreachable, so any finite cost replaces it.
      var length = float.MaxValue;
      if (costMap.ContainsKey(linkedFieldNo))
      {
        var linkedPortalCost = costMap[linkedFieldNo];
        length = linkedPortalCost.TotalCost;
      }

      float cost = enteredCost + (linked.position - previousPos).magnitude;
      if (target.TargetFieldNo == linkedFieldNo)
      {
        Vector3 currentPos = linked.to_position;
        if (linked.to_spwan_no >= 0)
        {
          var fieldEntranceData =
            GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(linked.to_field_no, (byte) linked.to_spwan_no);
          currentPos = new Vector3(fieldEntranceData.position_x, fieldEntranceData.position_y, fieldEntranceData.position_z);
        }

        if (target.TargetPosition.HasValue)
          cost += (target.TargetPosition.Value - currentPos).magnitude;
      }

      // Strictly less means an equal-cost route does not recurse again. A loop back into a field
      // already on the route only adds distance, so the recursion ends.
      if (cost < length)
      {
        costMap[linkedFieldNo] = new LinkedPortalCost() {TotalCost = cost, LinkedPortal = conf[i]};
        CalculateFieldPathCost(ref costMap, conf[i], target);
      }
    }
  }

  /// <summary>
  /// Where a portal puts the player: its spawn entrance when it names one that exists, else its
  /// to_position.
  /// </summary>
  private static Vector3 ArrivalPosition(FieldPortalElement portal)
  {
    if (portal.to_spwan_no >= 0)
    {
      var entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(portal.to_field_no,
        (byte) portal.to_spwan_no);
      if (entrance != null)
        return new Vector3(entrance.position_x, entrance.position_y, entrance.position_z);
    }
    return portal.to_position;
  }

  /// <summary>
  /// Returns the walk from the start position to a start-field portal. When the portal leads
  /// straight into the target field and a target position is given, it adds the walk from the
  /// arrival point to that position.
  /// </summary>
  private static float StartPortalCost(FieldPortalElement portal, Vector3 fromPosition, TargetFieldPosition target)
  {
    float cost = (portal.position - fromPosition).magnitude;
    if (portal.to_field_no == target.TargetFieldNo && target.TargetPosition.HasValue)
      cost += (target.TargetPosition.Value - ArrivalPosition(portal)).magnitude;

    return cost;
  }

  /// <summary>
  /// Runs the same search without collecting the route.
  /// </summary>
  public static float FindPath(int fromFieldNo, Vector3 fromPosition, int toFieldNo, Vector3? toPosition)
  {
    List<TargetFieldPosition> pathList = null;
    return FindPath(fromFieldNo, fromPosition, toFieldNo, toPosition, ref pathList);
  }

  /// <summary>
  /// Returns the cheapest cost into toFieldNo, or -1 when no portal route reaches it. A non-null
  /// pathList also receives the route.
  /// </summary>
  public static float FindPath(int fromFieldNo, Vector3 fromPosition, int toFieldNo, Vector3? toPosition,
    ref List<TargetFieldPosition> pathList)
  {
    var target = new TargetFieldPosition();
    target.TargetFieldNo = toFieldNo;
    target.TargetPosition = toPosition;
    var costMap = new Dictionary<int, LinkedPortalCost>();
    var conf = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFieldIDList(fromFieldNo);
    for (int i = 0; i < conf.Count; i++)
    {
      var startCost = StartPortalCost(conf[i], fromPosition, target);
      // When two start portals lead into the same field, the cheaper one is kept; on a tie, the
      // first one seen is kept.
      if (costMap.ContainsKey(conf[i].to_field_no) && costMap[conf[i].to_field_no].TotalCost <= startCost)
        continue;
      costMap[conf[i].to_field_no] = new LinkedPortalCost()
        {TotalCost = startCost, LinkedPortal = conf[i]};
      CalculateFieldPathCost(ref costMap, conf[i], target);
    }

    //開始フィールドにポータルがない場合もある
    if (fromFieldNo == SceneManager.currentField?.field_no)
    {
      // Sets the start field to cost 0 with no portal. Costs are never negative, so no route can
      // replace this entry; it ends the walk back below and makes scene portals into this field
      // get skipped.
      costMap[fromFieldNo] = new LinkedPortalCost() {LinkedPortal = null, TotalCost = 0};
      
      var portals = SceneManager.portalManager.Portal;
      for (int i = 0; i < SceneManager.portalManager.Portal.Count; i++)
      {
        var portalController = portals[i];
        // A destroyed Unity object compares as false, so stale controllers are skipped.
        if (!portalController)
          continue;
        var fieldNo = portalController.toFieldNo;
        // Scene portals only add fields that the configured portals did not already reach.
        if (costMap.ContainsKey(fieldNo))
          continue;
        var portal = new FieldPortalElement();
        portal.portal_id = portalController.portal_id;
        portal.field_no = fromFieldNo;
        portal.to_field_no = portalController.toFieldNo;
        portal.position = portalController.transform.position;
        // A negative spawn number makes ArrivalPosition use to_position, which is the origin when
        // the controller has no send position.
        portal.to_position = portalController.sendPosition ?? Vector3.zero;
        portal.to_spwan_no = -1;//ここでマジックナンバーを使用してます
        costMap[fieldNo] = new LinkedPortalCost()
          {TotalCost = StartPortalCost(portal, fromPosition, target), LinkedPortal = portal};
        CalculateFieldPathCost(ref costMap, portal, target);
      }
    }

    if (costMap.ContainsKey(toFieldNo))
    {
      var map = costMap[toFieldNo];
      if (pathList != null)
      {
        // The target goes in last and portal steps are inserted before it, so the list reads from
        // the start field onward.
        pathList.Add(target);
        while (true)
        {
          // Example: target field 3 was entered from a portal in field 2, and field 2 from a
          // portal in start field 1. This yields [portal in 1, portal in 2, target].
          if (map.LinkedPortal != null)
          {
            pathList.Insert(0,
              new TargetFieldPosition()
              {
                TargetPortalId = map.LinkedPortal.portal_id, 
                TargetFieldNo = map.LinkedPortal.field_no,
                TargetPosition = map.LinkedPortal.position
              });

            if (map.LinkedPortal.field_no == fromFieldNo)
            {
              break;
            }

            // The walk also stops when the portal's own field has no entry.
            if (costMap.ContainsKey(map.LinkedPortal.field_no))
            {
              map = costMap[map.LinkedPortal.field_no];
            }
            else
              break;
          }
          else
            break;
        }
      }
      
      // Once a path list was filled, map is no longer the target entry. What comes back is the
      // cost of the target entry, the full route.
      return costMap[toFieldNo].TotalCost;
    }
    return -1;
  }

  /// <summary>
  /// True when fieldNo is the current field or a portal in the scene's list leads straight to it.
  /// Fields reachable only over more portals give false.
  /// </summary>
  public static bool isWalkableDistance(int fieldNo)
  {
    var result = fieldNo == SceneManager.currentField.field_no;

    if (!result)
    {
      foreach (var portalController in SceneManager.portalManager.Portal)
      {
        if (portalController.toFieldNo == fieldNo)
        {
          result = true;
          break;
        }
      }
    }

    return result;
  }
  
  #region NPC

  /// <summary>
  /// 指定したshopNoまたはnpcTypeを含んだNPCを探索し、探索エリア内でプレイヤーから最短ルートでの距離が最も近いNPC情報を返却
  /// </summary>
  /// <param name="currentFieldOnly">falseの場合、現在のフィールドフィールドにいない場合他エリアのNPCの情報も取得する</param>
  public static NPCElement GetNearestNPCByShopNo(int shopNo, NPCType npcType, bool currentFieldOnly = false)
  {
    NPCElement npcData = null;
    var distance = float.MaxValue;
    foreach (NPCController npcController in SceneManager.npcManager)
    {
      // Only NPCs whose shop list contains shopNo and whose type matches are considered.
      if(System.Array.IndexOf(npcController.NpcElement.shopNos, shopNo) < 0)
        continue;
      if(npcController.NpcElement.npcType != (int)npcType)
        continue;
      var npcDist = (npcController.transform.position - PlayerController.inst.transform.position).magnitude;
      // In-scene NPCs are ranked by straight-line distance to the player. On equal distance, the
      // later NPC wins.
      if (distance < npcDist)
        continue;
      npcData = npcController.NpcElement;
      distance = npcDist;
    }

    // The global table is searched only when no in-scene NPC matched, so distance is still
    // float.MaxValue here. Those NPCs are ranked by route cost from the player's field and
    // position.
    if (npcData == null && !currentFieldOnly)
    {
      var list = GlobalResources.GLOBAL_RESOURCES.npcData.find(shopNo, npcType);
      var playerPos = PlayerController.inst.transform.position;
      foreach (NPCElement npc in list)
      {
        var dist = FindPath(SceneManager.currentField.field_no, playerPos, npc.fieldNo, npc.position);
        // FindPath returns -1 for unreachable fields, so those NPCs are skipped.
        if (dist>=0 && distance > dist)
        {
          npcData = npc;
          distance = dist;
        }
      }
    }

    return npcData;
  }
  #endregion
}
