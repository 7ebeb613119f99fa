using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomSeedLotteryData: rows of GuildRoomSeedLotteryElement, found by the first column of the file.</summary>
public class GuildRoomSeedLotteryData : MasterTable<GuildRoomSeedLotteryData, GuildRoomSeedLotteryElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomSeedLotteryElement
{
}
