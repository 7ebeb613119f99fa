/*
 * Builds one furniture list from two server calls: placed items from the player's room layout,
 * then stored items from the garage. Each item becomes a BarMetaData carrying the item number and
 * unique id. Placed items are flagged is_arranged true and stored items false, and placed entries
 * come first in the list. The connect counter goes up once before both requests and down once
 * after them, then dst is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;

namespace MyRoom
{
  public class FurnitureListAcquisition : IFurnitureListAcquisition
  {
    private List<FurnitureBar.BarMetaData> m_furnitures = new List<FurnitureBar.BarMetaData>();

    public FurnitureBar.BarMetaData[] furnitures
    {
      // ToArray returns a new array on each call, so callers who edit the result do not change the
      // internal list.
      get { return this.m_furnitures.ToArray(); }
    }

    public Coroutine UpdaetStart(Action dst) { return CommonUtilBase.StartCoroutine(this.UpdateTask(dst)); }

    public IEnumerator UpdateTask(Action dst)
    {
      ConnectCounter.GetInstance().PlusCount();
      yield return CommonApi.GetMyRoomLayoutInfos((ServerApiResult result, MyRoomLayoutInfo[] layout_infos) =>
      {
        int length = layout_infos.Length;
        // Clearing inside the first callback drops the previous list before it is filled again, so
        // repeated updates do not pile up entries. The garage step then appends to this list
        // instead of replacing it.
        this.m_furnitures.Clear();
        for (int index = 0; index < length; ++index)
        {
          MyRoomLayoutInfo layout_info = layout_infos[index];
          FurnitureBar.BarMetaData meta_data = new FurnitureBar.BarMetaData();
          meta_data.furniture = new Furniture();
          meta_data.furniture.id = layout_info.ItemNo;
          meta_data.furniture.uid = layout_info.ItemUniqueId;
          meta_data.is_arranged = true;
          this.m_furnitures.Add(meta_data);
        }
      }, PlayerController.inst.fieldPlayer.playerNo);
      yield return CommonApi.GetMyRoomGarage((MyRoomGetHouseGarageResponsePacket response) =>
      {
        int length = response.BagItems.Length;
        // Stored entries are collected in a separate array and added in one AddRange, after the
        // layout entries.
        FurnitureBar.BarMetaData[] stored = new FurnitureBar.BarMetaData[length];
        for (int index = 0; index < length; ++index)
        {
          InventoryListResponsePacket.Bag bag = response.BagItems[index];
          FurnitureBar.BarMetaData meta_data = new FurnitureBar.BarMetaData();
          stored[index] = meta_data;
          meta_data.furniture = new Furniture();
          meta_data.furniture.id = bag.itemNo;
          meta_data.furniture.uid = bag.itemUniqueNo;
          meta_data.is_arranged = false;
        }
        this.m_furnitures.AddRange(stored);
      });
      // This single decrement matches the one increment at the top, covering both requests.
      ConnectCounter.GetInstance().MinusCount();
      dst();
    }
  }
}
