using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomRecipeData: rows of MyRoomRecipeElement, found by the first column of the file.</summary>
public class MyRoomRecipeData : MasterTable<MyRoomRecipeData, MyRoomRecipeElement>
{
	/// <summary>
	/// The recipes of a category the player can make now: open at the housing level, and either
	/// already being delivered for or with the material the player holds enough of.
	/// </summary>
	public MyRoomRecipeElement[] FindAll(int category_id, int housing_level, MyRoomRecipeElement.MaterialInfo[] owned_items, int[] delivery_recipes)
	{
		return Array.FindAll(elements, r => r.category == category_id && r.release_level <= housing_level
			&& (Array.IndexOf(delivery_recipes, r.id) >= 0 || r.HasMaterial(owned_items)));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomRecipeElement
{
	public class MaterialInfo
	{
		public int bag;
		public int[] bag_items;
		public int item_count;
		public int item_no;
		public int materialInfos;
		public int materialItemElement;
		public int max_num;
		public int min_num;
		public int need_count;
		public int num;
		public int probability;
		public int stone_amount;
		public int uniqueID;
		public int[] warehouse_items;
		public int wood_amount;
		/// <summary>A material and how many of it a recipe needs (or the player has).</summary>
		public int item_id;
		public int item_amount;

		public MaterialInfo()
		{
		}

		public MaterialInfo(int item_id, int item_amount)
		{
			this.item_id = item_id;
			this.item_amount = item_amount;
		}
	}

	public int category;
	public int cost;
	public int create_item;
	public string create_item_name;
	public int create_time;
	public int id;
	public int material_item_count;
	/// <summary>Materials the recipe needs (item and amount); the first material_item_count are used.</summary>
	public MaterialInfo[] material_items = new MaterialInfo[0];
	/// <summary>Housing level from which the recipe is open.</summary>
	public int release_level;

	/// <summary>The player holds every material of the recipe in the amount it needs.</summary>
	public bool HasMaterial(MaterialInfo[] owned_items)
	{
		int count = Math.Min(material_item_count, material_items.Length);
		for (int i = 0; i < count; ++i)
		{
			MaterialInfo need = material_items[i];
			MaterialInfo owned = Array.Find(owned_items, m => m.item_id == need.item_id);
			if (owned == null || owned.item_amount < need.item_amount)
			{
				return false;
			}
		}
		return true;
	}
}
