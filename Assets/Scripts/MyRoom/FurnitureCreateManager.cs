/*
 * Starts crafting the recipe stored in recipe_id. CreateTask first asks the server for room create
 * info and takes the first empty slot, then asks the server to start the recipe in that slot. dst
 * gets (Error, false) when no slot is free; otherwise it gets the server result with true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;

namespace MyRoom
{
  public class FurnitureCreateManager : IFurnitureCreateManager
  {
    private int m_recipe_id;

    public int recipe_id
    {
      get { return this.m_recipe_id; }
      set { this.m_recipe_id = value; }
    }

    public Coroutine CreateStart(Action<ServerApiResult, bool> dst) { return CommonUtilBase.StartCoroutine(this.CreateTask(dst)); }

    public IEnumerator CreateTask(Action<ServerApiResult, bool> dst)
    {
      int empty_slot_count = 0;
      int slot_id = 0;
      ConnectCounter.GetInstance().PlusCount();
      yield return CommonApi.GetMyRoomCreateInfo((MyRoomGetCreateInfoResponsePacket response) =>
      {
        ConnectCounter.GetInstance().MinusCount();
        int[] empty_slots = response.EmptySlotIndexArray;
        empty_slot_count = empty_slots.Length;
        if (empty_slot_count >= 1)
          slot_id = empty_slots[0];
        else
          dst(ServerApiResult.Error, false);
      });
      // Stops before the second request when no slot was found, because dst was already called
      // with Error inside the first callback.
      if (empty_slot_count < 1)
        yield break;
      ConnectCounter.GetInstance().PlusCount();
      yield return CommonApi.CreateStartMyRoomRecipe((ServerApiResult result) =>
      {
        ConnectCounter.GetInstance().MinusCount();
        dst(result, true);
      }, this.m_recipe_id, slot_id);
    }
  }
}
