using System;
using System.Collections.Generic;

/// <summary>GlobalResources.clientRecipesData: rows of ClientRecipesElement, found by the first column of the file.</summary>
public class ClientRecipesData : MasterTable<ClientRecipesData, ClientRecipesElement>
{
	/// <summary>Category names in the order the create screens list them: those of the FLOAT_SKILL recipes, and those of the other recipes, each in row order.</summary>
	public List<string> skill_category_name_list = new List<string>();
	public List<string> npc_category_name_list = new List<string>();

	public override bool create(byte[] bytes, int length)
	{
		if (!base.create(bytes, length))
		{
			return false;
		}
		skill_category_name_list.Clear();
		npc_category_name_list.Clear();
		foreach (ClientRecipesElement element in elements)
		{
			List<string> names = element.recipeType == ClientRecipesElement.RecipeType.FLOAT_SKILL ? skill_category_name_list : npc_category_name_list;
			if (!string.IsNullOrEmpty(element.category_name) && !names.Contains(element.category_name))
			{
				names.Add(element.category_name);
			}
		}
		return true;
	}

	/// <summary>The recipes whose first material (the item that is made over) is itemNo.</summary>
	public ClientRecipesElement[] FindAll(int itemNo)
	{
		return Array.FindAll(elements, e => e.createMaterialInfos != null && e.createMaterialInfos.Length > 0 && e.createMaterialInfos[0].item_no == itemNo);
	}

	/// <summary>The first recipe whose first material is itemNo (null when none).</summary>
	public ClientRecipesElement findByMatZero(int itemNo)
	{
		return find(e => e.createMaterialInfos != null && e.createMaterialInfos.Length > 0 && e.createMaterialInfos[0].item_no == itemNo);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ClientRecipesElement
{
	/// <summary>A material of the recipe: need_count of item_no, at item_level or above.</summary>
	public class CreateMaterialInfo
	{
		public int item_no;
		public byte item_level;
		public int need_count;
	}

	/// <summary>A product of the recipe: min_num to max_num of item_no, made with probability percent.</summary>
	public class CreateProductInfo
	{
		public int item_no;
		public int min_num;
		public int max_num;
		public int probability;
	}

	public enum RecipeType
	{
		EVOLUTION,
		FLOAT_SKILL,
		IS_CUSTOM,
	}

	public string category_name;
	public CreateMaterialInfo[] createMaterialInfos;
	public CreateProductInfo[] createProductInfos;
	public int create_cost;
	public int generalValue1;
	public bool isPermitLocale;
	public bool is_origin_check;
	public int itemsubKind;
	/// <summary>The recipe's key material; item_no 0: none.</summary>
	public CreateMaterialInfo key_material_info = new CreateMaterialInfo();
	public ClientRecipesElement.RecipeType recipeType;
	public string recipe_name;
	public int recipe_no;
	public int releas_level_min;
	public int shop_no;
	public bool taking;
	public int usable_skill;
	/// <summary>Shown only from 2 up (the create category screen).</summary>
	public int hide;
	/// <summary>Player level window of a FLOAT_SKILL recipe (releas_level_min to this, inclusive).</summary>
	public int releas_level_max;
	/// <summary>The period the recipe is open (no value: no limit).</summary>
	public DateTime? start_date;
	public DateTime? end_date;

	public bool isPeriod(DateTime now)
	{
		return MasterPeriod.Contains(start_date, end_date, now);
	}

	/// <summary>
	/// Whether an item is listed more than once among the materials; itemNo and needCount get the
	/// first such item and its combined need.
	/// </summary>
	public bool isMaterialDuplicate(ref int itemNo, ref int needCount)
	{
		if (createMaterialInfos == null)
		{
			return false;
		}
		for (int i = 0; i < createMaterialInfos.Length; i++)
		{
			int no = createMaterialInfos[i].item_no;
			if (no == 0)
			{
				continue;
			}
			int total = createMaterialInfos[i].need_count;
			bool duplicate = false;
			for (int j = i + 1; j < createMaterialInfos.Length; j++)
			{
				if (createMaterialInfos[j].item_no == no)
				{
					total += createMaterialInfos[j].need_count;
					duplicate = true;
				}
			}
			if (duplicate)
			{
				itemNo = no;
				needCount = total;
				return true;
			}
		}
		return false;
	}
}
