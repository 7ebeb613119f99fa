using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomHouseLevelUpData: rows of GuildRoomHouseLevelUpElement, found by the first column of the file.</summary>
public class GuildRoomHouseLevelUpData : MasterTable<GuildRoomHouseLevelUpData, GuildRoomHouseLevelUpElement>
{
	public GuildRoomHouseLevelUpElement FindInLevel(long level) { return Array.Find(elements, row => row.level == level); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomHouseLevelUpElement
{
	public int exp;
	/// <summary>Most furniture on the floor, and most stone and wood the house holds.</summary>
	public int floor_obj_max;
	public int stone_max;
	public int wood_max;
	public int level;
	public int use_gp_max;
}
