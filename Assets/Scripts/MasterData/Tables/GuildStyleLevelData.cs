using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildStyleLevelData: rows of GuildStyleLevelElement, found by the first column of the file.</summary>
public class GuildStyleLevelData : MasterTable<GuildStyleLevelData, GuildStyleLevelElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildStyleLevelElement
{
	public int effect_bonus1;
	public int effect_bonus2;
	public int style_lv;
}
