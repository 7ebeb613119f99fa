using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildGuardianFacilityData: rows of GuildGuardianFacilityElement, found by the first column of the file.</summary>
public class GuildGuardianFacilityData : MasterTable<GuildGuardianFacilityData, GuildGuardianFacilityElement>
{
	/// <summary>The facilities by type.</summary>
	public Dictionary<int, List<GuildGuardianFacilityElement>> elementsTypeDictionary
	{
		get
		{
			var byType = new Dictionary<int, List<GuildGuardianFacilityElement>>();
			foreach (GuildGuardianFacilityElement row in elements)
			{
				if (!byType.ContainsKey(row.type))
				{
					byType.Add(row.type, new List<GuildGuardianFacilityElement>());
				}
				byType[row.type].Add(row);
			}
			return byType;
		}
	}

	public List<GuildGuardianFacilityElement> GetListFromType(long type)
	{
		return FindAll(row => row.type == type);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildGuardianFacilityElement
{
	/// <summary>Description of the facility.</summary>
	public string text;
	public int atk;
	public int check_skill_lv;
	public int check_skill_type;
	public int cri;
	public int def;
	public int exp_long;
	public int hp;
	public int matk;
	public int mdef;
	public string name;
	public int no;
	public int rank;
	public int scale;
	public int type;
	public int value;
	public int y_correction;
}
