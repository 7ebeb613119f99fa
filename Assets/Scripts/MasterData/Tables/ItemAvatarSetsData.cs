using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemAvatarSetsData: rows of ItemAvatarSetsElement, found by the first column of the file.</summary>
public class ItemAvatarSetsData : MasterTable<ItemAvatarSetsData, ItemAvatarSetsElement>
{
	/// <summary>The sets that hold the item; null when none does.</summary>
	public ItemAvatarSetsElement[] FindFromItemNoArray(long itemNo)
	{
		ItemAvatarSetsElement[] sets = Array.FindAll(elements, set => set.item_nos != null && Array.IndexOf(set.item_nos, (int)itemNo) >= 0);
		return sets.Length == 0 ? null : sets;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ItemAvatarSetsElement
{
	/// <summary>Order of the set in lists, and its name.</summary>
	public int index;
	public string setName;
	public const int ITEM_NO_MAX = 10;

	public int[] item_nos;
	public int id;
	public int images;
	public int[] itemNo;
}
