using System;
using System.Collections.Generic;

/// <summary>GlobalResources.avatarRecycle2Data: rows of AvatarRecycle2Element, found by the first column of the file.</summary>
public class AvatarRecycle2Data : MasterTable<AvatarRecycle2Data, AvatarRecycle2Element>
{
	public enum SearchType
	{
		BASE_ITEM,
		TargetItemNo,
		eBASE_ITEM_ID,
		eRECIPE_ID,
	}

	/// <summary>The recipe whose base item (BASE_ITEM, eBASE_ITEM_ID), item (TargetItemNo) or own id (eRECIPE_ID) is key.</summary>
	public AvatarRecycle2Element find(long key, SearchType type)
	{
		switch (type)
		{
			case SearchType.BASE_ITEM:
			case SearchType.eBASE_ITEM_ID:
				return RowData("base_item", key);
			case SearchType.TargetItemNo:
				return RowData("itemNo", key);
			default:
				return find(key);
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AvatarRecycle2Element
{
	public int base_item;
	public int cost_amount;
	public int create_item;
	public int id;
	public bool isRecycle;
	public int isTrade;
	public int itemKind;
	public int itemNo;
	public int itemsubKind;
	public int material_category;
	public int material_sub_category;
}
