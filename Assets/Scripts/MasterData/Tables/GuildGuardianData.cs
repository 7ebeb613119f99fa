using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildGuardianData: rows of GuildGuardianElement, found by the first column of the file.</summary>
public class GuildGuardianData : MasterTable<GuildGuardianData, GuildGuardianElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildGuardianElement
{
	/// <summary>An item hiring the guardian takes: amount of item no (no 0: an empty slot).</summary>
	public struct Item
	{
		public int no;
		public int amount;
	}

	public int id;
	public Item[] items = new Item[0];
	public int mob_no;
	public string name;
	public bool rare;
}
