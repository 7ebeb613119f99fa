using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmPlacementData: rows of GuildRoomFarmPlacementElement, found by the first column of the file.</summary>
public class GuildRoomFarmPlacementData : MasterTable<GuildRoomFarmPlacementData, GuildRoomFarmPlacementElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmPlacementElement
{
}
