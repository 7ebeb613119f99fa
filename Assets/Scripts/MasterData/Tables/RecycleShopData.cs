using System;
using System.Collections.Generic;

/// <summary>GlobalResources.recycleShopData: rows of RecycleShopElement, found by the first column of the file.</summary>
public class RecycleShopData : MasterTable<RecycleShopData, RecycleShopElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public RecycleShopElement[] findArray(long key) { return FindKeyArray(key); }

	/// <summary>The products that can be bought at the time now (see CheckBuy).</summary>
	public RecycleShopElement[] findArray(DateTime now)
	{
		return Array.FindAll(elements, element => element.CheckBuy(ref now));
	}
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

	/// <summary>The product can be bought at the time: always, or until endDateTime when it is sold for a limited time.</summary>
	public bool CheckBuy(ref System.DateTime now)
	{
		return !isLimitedTime || now <= endDateTime;
	}
}
