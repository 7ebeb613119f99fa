using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFacilityLevelUpData: rows of GuildRoomFacilityLevelUpElement, found by the first column of the file.</summary>
public class GuildRoomFacilityLevelUpData : MasterTable<GuildRoomFacilityLevelUpData, GuildRoomFacilityLevelUpElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFacilityLevelUpElement
{
	public int section_count;
}
