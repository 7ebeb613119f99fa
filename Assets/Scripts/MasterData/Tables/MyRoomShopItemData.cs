using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomShopItemData: rows of MyRoomShopItemElement, found by the first column of the file.</summary>
public class MyRoomShopItemData : MasterTable<MyRoomShopItemData, MyRoomShopItemElement>
{
	/// <summary>The shop items of a category.</summary>
	public MyRoomShopItemElement[] FindAll(long category_id) { return FindByColumn("category_id", category_id); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomShopItemElement
{
	public int item_id;
	public int category_id;
	public int purchase_price;

	/// <summary>The item row of item_id (null when there is none).</summary>
	public ItemElement item_element
	{
		get { return GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id); }
	}

	public int id;
}
