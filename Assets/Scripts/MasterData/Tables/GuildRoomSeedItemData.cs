using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomSeedItemData: rows of GuildRoomSeedItemElement, found by the first column of the file.</summary>
public class GuildRoomSeedItemData : MasterTable<GuildRoomSeedItemData, GuildRoomSeedItemElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomSeedItemElement
{
	public string grow_text_id;
	public string name;
}
