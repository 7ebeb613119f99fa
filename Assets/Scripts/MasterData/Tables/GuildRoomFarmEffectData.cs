using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmEffectData: rows of GuildRoomFarmEffectElement, found by the first column of the file.</summary>
public class GuildRoomFarmEffectData : MasterTable<GuildRoomFarmEffectData, GuildRoomFarmEffectElement>
{
	/// <summary>The effect of a plot kind in a state with a bonus value; null when there is none.</summary>
	public GuildRoomFarmEffectElement Find(int farm_kind, int state, int bonus_value)
	{
		return Array.Find(elements, e => e.farm_kind == farm_kind && e.state == state && e.bonus_value == bonus_value);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmEffectElement
{
	public int farm_kind;
	public int state;
	public int bonus_value;
	/// <summary>Effect (EffectData) shown over the plot.</summary>
	public string effect_id;
}
