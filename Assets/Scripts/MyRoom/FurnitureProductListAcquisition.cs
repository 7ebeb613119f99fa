/*
 * Fills the product list right away from locally loaded shop data for category_id, with one
 * FurnitureBuyBar.BarMetaData per matching shop item id. No request is made, so dst runs before
 * UpdateStart returns and the returned Coroutine is null.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace MyRoom
{
  public class FurnitureProductListAcquisition : IFurnitureProductListAcquisition
  {
    private int m_category_id;
    private FurnitureBuyBar.BarMetaData[] m_prducts = new FurnitureBuyBar.BarMetaData[0];

    public int category_id
    {
      get { return this.m_category_id; }
      set { this.m_category_id = value; }
    }

    public FurnitureBuyBar.BarMetaData[] prducts
    {
      get { return this.m_prducts; }
    }

    public Coroutine UpdateStart(Action dst)
    {
      MyRoomShopItemElement[] all = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemData.FindAll(this.m_category_id);
      int length = all.Length;
      // The array is replaced as a whole on each call, so products from an earlier category do not
      // stay in it.
      this.m_prducts = new FurnitureBuyBar.BarMetaData[length];
      for (int index = 0; index < length; ++index)
      {
        MyRoomShopItemElement roomShopItemElement = all[index];
        this.m_prducts[index] = new FurnitureBuyBar.BarMetaData(roomShopItemElement.id);
      }
      dst();
      return null;
    }
  }
}
