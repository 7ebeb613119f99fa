using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemTypeEnhanceData: rows of ItemTypeEnhanceElement, found by the first column of the file.</summary>
public class ItemTypeEnhanceData : MasterTable<ItemTypeEnhanceData, ItemTypeEnhanceElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ItemTypeEnhanceElement
{
	public int EquipParts;
	public TypeEnhanceCostItemInfo cost_item1 = new TypeEnhanceCostItemInfo();
	public TypeEnhanceCostItemInfo cost_item2 = new TypeEnhanceCostItemInfo();
	public TypeEnhanceCostItemInfo cost_item3 = new TypeEnhanceCostItemInfo();
	public int id;
	public int inHaveMoney;
	public int itemCount;
	public int itemNo;
	public int itemUniqueNo;
	public int type;
}
