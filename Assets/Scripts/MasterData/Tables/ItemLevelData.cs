using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemLevelData: rows of ItemLevelElement, found by the first column of the file.</summary>
public class ItemLevelData : MasterTable<ItemLevelData, ItemLevelElement>
{
	public ItemLevelElement Get(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ItemLevelElement
{
	public int exp;
	public int needExp;
}
