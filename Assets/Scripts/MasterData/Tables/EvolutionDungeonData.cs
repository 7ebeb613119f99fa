using System;
using System.Collections.Generic;

/// <summary>GlobalResources.evoDungeonData: rows of EvolutionDungeonElement, found by the first column of the file.</summary>
public class EvolutionDungeonData : MasterTable<EvolutionDungeonData, EvolutionDungeonElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public EvolutionDungeonElement[] findList(long key) { return FindKeyArray(key); }

	/// <summary>Every row for which match holds.</summary>
	public EvolutionDungeonElement[] findList(Predicate<EvolutionDungeonElement> match) { return Array.FindAll(elements, match); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class EvolutionDungeonElement
{
	public enum ConsumeType
	{
		NONE,
		miracle_key,
	}

	public enum Tag
	{
		EVENT,
		MAIN_QUEST,
		TOWER,
		none,
	}

	public enum Week
	{
		None,
	}

	public bool OfflineOnly;
	public ConsumeType consumeType;
	public int dungeon_id;
	public string dungeon_name;
	public string end_time;
	public string end_time_hm;
	public int field_no;
	public int hide;
	public bool isPermitLocale;
	/// <summary>Dungeons (mission numbers) that must be cleared first; 0 entries are empty.</summary>
	public int[] key_dungeon_id;
	public int key_item_no;
	public int limit_reincarnation_count_min;
	public int limit_time;
	public int person_num;
	public bool pet_box_check;
	public int shop_no;
	public string start_time;
	public string start_time_hm;
	public string supposition_inspection;
	public Tag tag;
	public int use_dp;
	public Week week;
}
