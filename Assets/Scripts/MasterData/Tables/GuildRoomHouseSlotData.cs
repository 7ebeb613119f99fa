using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomHouseSlotData: rows of GuildRoomHouseSlotElement, found by the first column of the file.</summary>
public class GuildRoomHouseSlotData : MasterTable<GuildRoomHouseSlotData, GuildRoomHouseSlotElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomHouseSlotElement
{
	/// <summary>Guild points the slot costs.</summary>
	public int guild_point;
}
