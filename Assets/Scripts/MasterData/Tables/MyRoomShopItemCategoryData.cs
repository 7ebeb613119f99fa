using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomShopItemCategoryData: rows of MyRoomShopItemCategoryElement, found by the first column of the file.</summary>
public class MyRoomShopItemCategoryData : MasterTable<MyRoomShopItemCategoryData, MyRoomShopItemCategoryElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomShopItemCategoryElement
{
	public int id;
	public string name;
}
