using System;
using System.Collections.Generic;

/// <summary>GlobalResources.clientRecipesData: rows of ClientRecipesElement, found by the first column of the file.</summary>
public class ClientRecipesData : MasterTable<ClientRecipesData, ClientRecipesElement>
{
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
	public int recipeType;
	public string recipe_name;
	public int recipe_no;
	public int releas_level_min;
	public int shop_no;
	public bool taking;
	public int usable_skill;
}
