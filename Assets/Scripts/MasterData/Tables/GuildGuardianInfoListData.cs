using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildGuardianInfoListData: rows of GuildGuardianInfoListElement, found by the first column of the file.</summary>
public class GuildGuardianInfoListData : MasterTable<GuildGuardianInfoListData, GuildGuardianInfoListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildGuardianInfoListElement
{
	public int atk;
	public int cost_gp;
	public int cri;
	public int def;
	public int hp;
	public int matk;
	public int mdef;
	public int scale;
	public int type;
	public string[] value;
	public int y_correction;
}
