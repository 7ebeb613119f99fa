using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomHouseRecipeData: rows of GuildRoomHouseRecipeElement, found by the first column of the file.</summary>
public class GuildRoomHouseRecipeData : MasterTable<GuildRoomHouseRecipeData, GuildRoomHouseRecipeElement>
{
	/// <summary>The recipes of a category that the GP put in can make (gp within the recipe's range).</summary>
	public List<GuildRoomHouseRecipeElement> GetMadePossibleList(int category, int gp)
	{
		return FindAll(r => r.category == category && r.gp_min <= gp && gp <= r.gp_max);
	}

	/// <summary>The GP a category takes at a house level: from the lowest minimum to the highest maximum of its recipes open at that level; left as they are when none is.</summary>
	public void GetGPRange(int category, int housing_level, ref int min, ref int max)
	{
		bool found = false;
		foreach (GuildRoomHouseRecipeElement r in elements)
		{
			if (r.category != category || r.housing_level > housing_level)
			{
				continue;
			}
			min = found ? Math.Min(min, r.gp_min) : r.gp_min;
			max = found ? Math.Max(max, r.gp_max) : r.gp_max;
			found = true;
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomHouseRecipeElement
{
	/// <summary>Furniture the recipe makes.</summary>
	public int create_furniture_id;
	public int category;
	public int create_time;
	/// <summary>GP range that makes this furniture, and the house level from which the recipe is open.</summary>
	public int gp_min;
	public int gp_max;
	public int housing_level;
}
