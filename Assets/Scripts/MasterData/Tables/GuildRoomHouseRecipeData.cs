using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomHouseRecipeData: rows of GuildRoomHouseRecipeElement, found by the first column of the file.</summary>
public class GuildRoomHouseRecipeData : MasterTable<GuildRoomHouseRecipeData, GuildRoomHouseRecipeElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomHouseRecipeElement
{
	/// <summary>Furniture the recipe makes.</summary>
	public int create_furniture_id;
	public int category;
	public int create_time;
}
