using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemArousalData: rows of ItemArousalsElement, found by the first column of the file.</summary>
public class ItemArousalData : MasterTable<ItemArousalData, ItemArousalsElement>
{
	public ItemArousalsElement FindFromItem(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ItemArousalsElement
{
	public int type;
	/// <summary>Lowest equipment rank the orb awakens (6 plus the awakenings already made).</summary>
	public int rank;
}
