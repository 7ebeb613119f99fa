using System;
using System.Collections.Generic;

/// <summary>GlobalResources.itemAstraStockExpData: rows of ItemAstraStockExpElement, found by the first column of the file.</summary>
public class ItemAstraStockExpData : MasterTable<ItemAstraStockExpData, ItemAstraStockExpElement>
{
	/// <summary>Stocked exp as a whole percentage of the item level's exp_max, rounded down; 0 when the level has no row.</summary>
	public int GetStockExpPercent(int itemLv, float exp)
	{
		ItemAstraStockExpElement row = find(itemLv);
		if (row == null || row.exp_max <= 0)
		{
			return 0;
		}
		return (int)Math.Floor((double)exp / row.exp_max * 100);
	}

	/// <summary>Whether exp has reached the item level's exp_max (true when the level has no row).</summary>
	public bool IsExpMax(int itemLv, int exp)
	{
		ItemAstraStockExpElement row = find(itemLv);
		return row == null || exp >= row.exp_max;
	}

	public int GetExpPercent(int itemLv, float exp)
	{
		return GetStockExpPercent(itemLv, exp);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ItemAstraStockExpElement
{
	public int exp_max;
}
