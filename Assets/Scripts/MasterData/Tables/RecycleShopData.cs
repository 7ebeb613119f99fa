using System;
using System.Collections.Generic;

/// <summary>GlobalResources.recycleShopData: rows of RecycleShopElement, found by the first column of the file.</summary>
public class RecycleShopData : MasterTable<RecycleShopData, RecycleShopElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public RecycleShopElement[] findArray(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class RecycleShopElement
{
	public System.DateTime endDateTime;
	public bool isLimitedTime;
	public bool isSale;
	public int itemID;
	public int needPoint;
	public int productID;
}
