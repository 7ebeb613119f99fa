using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guardianLevelsData: rows of GuardianLevelsElement, found by the first column of the file.</summary>
public class GuardianLevelsData : MasterTable<GuardianLevelsData, GuardianLevelsElement>
{
	public GuardianLevelsElement findFromLevel(long level)
	{
		return Array.Find(elements, row => row.level == level);
	}

	/// <summary>The highest status point cap of all levels.</summary>
	public int getMaxStatusPoint()
	{
		int max = 0;
		foreach (GuardianLevelsElement row in elements)
		{
			max = Math.Max(max, row.max_status_point);
		}
		return max;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuardianLevelsElement
{
	public int max_status_point;
	public int exp;
	public int level;
	public string monster_jname;
	public int point;
	public int protector_magdef;
	public int protector_phydef;
	public int status_dex;
	public int status_mhp;
	public int weapon_min_atk;
	public int weapon_min_magatk;
}
