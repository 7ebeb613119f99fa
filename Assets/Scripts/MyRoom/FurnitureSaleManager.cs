/*
 * Sells the items in furnitures one at a time by unique id and waits for each server reply before
 * it sends the next. The loop stops at the first result that is not Success, and dst gets the last
 * result seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;

namespace MyRoom
{
  public class FurnitureSaleManager : IFurnitureSaleManager
  {
    private Furniture[] m_furnitures = new Furniture[0];

    public Furniture[] furnitures
    {
      get { return this.m_furnitures; }
      set { this.m_furnitures = value; }
    }

    public Coroutine Sell(Action<ServerApiResult> dst) { return CommonUtilBase.StartCoroutine(this.SellTask(dst)); }

    public IEnumerator SellTask(Action<ServerApiResult> dst)
    {
      // When furnitures is empty, no reply ever overwrites this value, so an empty sale reports
      // Error.
      ServerApiResult result = ServerApiResult.Error;
      ConnectCounter.GetInstance().PlusCount();
      Furniture[] targets = this.m_furnitures;
      for (int index = 0; index < targets.Length; ++index)
      {
        Furniture furniture = targets[index];
        yield return CommonApi.SellMyRoomItem((MyRoomSellFurniureResponsePacket response) =>
        {
          result = response.Result;
        }, furniture.uid);
        if (result != ServerApiResult.Success)
          break;
      }
      ConnectCounter.GetInstance().MinusCount();
      dst(result);
    }
  }
}
