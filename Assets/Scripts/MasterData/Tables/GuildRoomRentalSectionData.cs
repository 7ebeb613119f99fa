using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomRentalSectionData: rows of GuildRoomRentalSectionElement, found by the first column of the file.</summary>
public class GuildRoomRentalSectionData : MasterTable<GuildRoomRentalSectionData, GuildRoomRentalSectionElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomRentalSectionElement
{
	/// <summary>Guild points the section costs.</summary>
	public int guild_point;
}
