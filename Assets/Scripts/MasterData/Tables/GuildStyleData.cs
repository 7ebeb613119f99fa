using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildStyleData: rows of GuildStyleElement, found by the first column of the file.</summary>
public class GuildStyleData : MasterTable<GuildStyleData, GuildStyleElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildStyleElement
{
	public string style_name;
	/// <summary>Days the style can be bought for, and the cost of one day.</summary>
	public int min_day;
	public int max_day;
	public int base_cost;
	/// <summary>Effect rates of the style (0.05: 5%).</summary>
	public float effect_value1;
	public float effect_value2;
	public string style_description;
	public int style_no;
	/// <summary>The style and level that must be reached before this style can be used.</summary>
	public StyleUnlockInfo unlock_info;
}
