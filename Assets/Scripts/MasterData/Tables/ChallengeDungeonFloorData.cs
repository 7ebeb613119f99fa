using System;
using System.Collections.Generic;

/// <summary>GlobalResources.challeDungeonFloorData: rows of ChallengeDungeonFloorElement, found by the first column of the file.</summary>
public class ChallengeDungeonFloorData : MasterTable<ChallengeDungeonFloorData, ChallengeDungeonFloorElement>
{
	/// <summary>Floor floor_id of a challenge dungeon (null when there is none).</summary>
	public ChallengeDungeonFloorElement Find(long dungeon_no, long floor_id)
	{
		return Array.Find(elements, r => r.dungeon_no == dungeon_no && r.floor_id == floor_id);
	}

	/// <summary>Every floor of a challenge dungeon, in file order (empty when there is none).</summary>
	public new ChallengeDungeonFloorElement[] Find(long dungeon_no)
	{
		return Array.FindAll(elements, r => r.dungeon_no == dungeon_no);
	}

}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ChallengeDungeonFloorElement
{
	public int dungeon_no;
	/// <summary>A floor the floor's portals lead to, and the seconds into the floor's time it opens.</summary>
	public class DestFloor
	{
		public int floor_id;
		public int enable_sec;
	}

	public DestFloor[] dest_floors = new DestFloor[0];
	public int field_no;
	public int floor_id;
	public int level;
	public int limit_time;
}
