using System;
using System.Collections.Generic;

/// <summary>GlobalResources.monsterRaceData: rows of MonsterRaceElement, found by the first column of the file.</summary>
public class MonsterRaceData : MasterTable<MonsterRaceData, MonsterRaceElement>
{
	public MonsterRaceElement Get(long key) { return find(key); }

	public MonsterRaceElement[] GetDisplayMobBookElements() { return Array.FindAll(elements, row => row.is_display_mob_book); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MonsterRaceElement
{
	public bool is_display_mob_book;
	public byte id;
	public string name;
}
