using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomHouseCategoryData: rows of GuildRoomHouseCategoryElement, found by the first column of the file.</summary>
public class GuildRoomHouseCategoryData : MasterTable<GuildRoomHouseCategoryData, GuildRoomHouseCategoryElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomHouseCategoryElement
{
	public int category;
	/// <summary>Period the category is offered in (no value: no limit).</summary>
	public System.DateTime? start_date;
	public System.DateTime? end_date;
	public int key_item_id;
	public int material_stone;
	public int material_wood;
	public string name;
}
