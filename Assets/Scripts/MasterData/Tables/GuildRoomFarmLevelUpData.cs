using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmLevelUpData: rows of GuildRoomFarmLevelUpElement, found by the first column of the file.</summary>
public class GuildRoomFarmLevelUpData : MasterTable<GuildRoomFarmLevelUpData, GuildRoomFarmLevelUpElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmLevelUpElement
{
	/// <summary>Level-up table the row belongs to (GuildRoomFacilityElement.level_up_table); exp is what the level needs.</summary>
	public int table_no;
	public int exp;
	public int level;
}
