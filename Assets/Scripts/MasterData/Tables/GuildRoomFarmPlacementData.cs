using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildRoomFarmPlacementData: rows of GuildRoomFarmPlacementElement, found by the first column of the file.</summary>
public class GuildRoomFarmPlacementData : MasterTable<GuildRoomFarmPlacementData, GuildRoomFarmPlacementElement>
{
	/// <summary>The place of a plot (facility, plot kind, plot number); null when there is none.</summary>
	public GuildRoomFarmPlacementElement Find(int facility_id, int farm_kind, int frame_index)
	{
		return Array.Find(elements, e => e.facility_id == facility_id && e.farm_kind == farm_kind && e.frame_index == frame_index);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildRoomFarmPlacementElement
{
	public int facility_id;
	public int farm_kind;
	public int frame_index;
	/// <summary>NPC that stands for the plot.</summary>
	public int npc_id;
}
