using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRankUpData: rows of GuildRankUpElement, found by the first column of the file.</summary>
public class GuildRankUpData : MasterTable<GuildRankUpData, GuildRankUpElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRankUpElement
{
}
