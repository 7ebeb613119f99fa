using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomShopItemCategoryData: rows of MyRoomShopItemCategoryElement, found by the first column of the file.</summary>
public class MyRoomShopItemCategoryData : MasterTable<MyRoomShopItemCategoryData, MyRoomShopItemCategoryElement>
{
	/// <summary>The categories on sale to a room of the housing level at the time now (see IsOnSale).</summary>
	public MyRoomShopItemCategoryElement[] FindAll(int housing_level, DateTime now)
	{
		return Array.FindAll(elements, element => element.IsOnSale(housing_level, now));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomShopItemCategoryElement
{
	public int id;
	public string name;
	/// <summary>Housing level the room needs for the category.</summary>
	public int housing_level;
	/// <summary>Sale window; a default (unset) time leaves that side open.</summary>
	public DateTime start_time;
	public DateTime end_time;

	public bool IsOnSale(int level, DateTime now)
	{
		return level >= housing_level
			&& (start_time == default(DateTime) || now >= start_time)
			&& (end_time == default(DateTime) || now < end_time);
	}
}
