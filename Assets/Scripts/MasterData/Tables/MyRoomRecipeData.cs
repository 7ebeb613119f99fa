using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomRecipeData: rows of MyRoomRecipeElement, found by the first column of the file.</summary>
public class MyRoomRecipeData : MasterTable<MyRoomRecipeData, MyRoomRecipeElement>
{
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
	}

	public int category;
	public int cost;
	public int create_item;
	public string create_item_name;
	public int create_time;
	public int id;
	public int material_item_count;
	public int material_items;
}
