using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomRecipeCategoryData: rows of MyRoomRecipeCategoryElement, found by the first column of the file.</summary>
public class MyRoomRecipeCategoryData : MasterTable<MyRoomRecipeCategoryData, MyRoomRecipeCategoryElement>
{
	/// <summary>
	/// The categories of a kind open to the player: reached by the housing level, within their
	/// period, and, for one that needs a key item, with that item held.
	/// </summary>
	public MyRoomRecipeCategoryElement[] FindAll(int housing_level, DateTime now, int[] owned_item_ids, MyRoomRecipeCategoryElement.CATEGORY category)
	{
		return Array.FindAll(elements, c => c.category == category && c.release_level <= housing_level
			&& MasterPeriod.Contains(c.start_date, c.end_date, now)
			&& (c.key_item_id == 0 || Array.IndexOf(owned_item_ids, c.key_item_id) >= 0));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomRecipeCategoryElement
{
	public string name;
	public enum CATEGORY
	{
		GOLD,
		MATERIAL,
	}

	public int id;
	/// <summary>What the recipes of this category make.</summary>
	public CATEGORY category;
	/// <summary>Housing level from which the category is open, its period (no value: no limit), and the item it needs held (0: none).</summary>
	public int release_level;
	public DateTime? start_date;
	public DateTime? end_date;
	public int key_item_id;
}
