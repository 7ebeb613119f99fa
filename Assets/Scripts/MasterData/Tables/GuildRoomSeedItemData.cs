using System.Linq;
using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomSeedItemData: rows of GuildRoomSeedItemElement, found by the first column of the file.</summary>
public class GuildRoomSeedItemData : MasterTable<GuildRoomSeedItemData, GuildRoomSeedItemElement>
{
	/// <summary>Ids of the seeds a plot kind (Farm_Kind) may take at a farm level at the time, in table order.</summary>
	public int[] FindAll(int farm_kind, int level, DateTime now)
	{
		return Array.FindAll(elements, e => e.farm_kind == farm_kind && e.release_level <= level && e.IsInPeriod(now)).Select(e => e.id).ToArray();
	}

	/// <summary>The seed every tree plot grows (the first of the tree kind; 0 when there is none).</summary>
	public int GetTreeSeedID()
	{
		return FirstSeedOf((int)Farm_Kind.Tree);
	}

	/// <summary>The seed every ore plot grows (the first of the mine kind; 0 when there is none).</summary>
	public int GetMineSeedID()
	{
		return FirstSeedOf((int)Farm_Kind.Mine);
	}

	private int FirstSeedOf(int farm_kind)
	{
		GuildRoomSeedItemElement seed = Array.Find(elements, e => e.farm_kind == farm_kind);
		return seed != null ? seed.id : 0;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomSeedItemElement
{
	public int id;
	public string grow_text_id;
	public string name;
	public string description;
	/// <summary>Price of the seed.</summary>
	public int cost;
	/// <summary>Kind of the seed as the shop shows it (2: fish, whose time comes from a lottery).</summary>
	public int kind;
	/// <summary>Plot kind (Farm_Kind) the seed grows on.</summary>
	public int farm_kind;
	/// <summary>Farm level from which the seed is offered.</summary>
	public int release_level;
	public int lottery_id_field_fish;
	/// <summary>Time from sowing to harvest.</summary>
	public TimeSpan harvest_time;
	/// <summary>Period in which the seed is offered (no value: no limit).</summary>
	public DateTime? start_date;
	public DateTime? end_date;

	public TimeSpan GetHarvestTime()
	{
		return harvest_time;
	}

	public bool IsInPeriod(DateTime now)
	{
		return MasterPeriod.Contains(start_date, end_date, now);
	}
}
