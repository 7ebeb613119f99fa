using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmEffectData: rows of GuildRoomFarmEffectElement, found by the first column of the file.</summary>
public class GuildRoomFarmEffectData : MasterTable<GuildRoomFarmEffectData, GuildRoomFarmEffectElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmEffectElement
{
}
