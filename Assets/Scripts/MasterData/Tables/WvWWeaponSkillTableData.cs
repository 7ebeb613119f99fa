using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwWeaponSkillTableData: rows of WvWWeaponSkillTableElement, found by the first column of the file.</summary>
public class WvWWeaponSkillTableData : MasterTable<WvWWeaponSkillTableData, WvWWeaponSkillTableElement>
{
	/// <summary>The rows of a skill table (rows share its id) for the teams the filter takes.</summary>
	public WvWWeaponSkillTableElement[] FindTableList(long tableId, Func<int, bool> team)
	{
		return Array.FindAll(FindKeyArray(tableId), row => team(row.team));
	}

	/// <summary>The rows of a skill table as a list; with useTeamFilter false the team filter is not applied.</summary>
	public List<WvWWeaponSkillTableElement> FindTableList(long tableId, Func<int, bool> team, bool useTeamFilter)
	{
		return new List<WvWWeaponSkillTableElement>(useTeamFilter ? FindTableList(tableId, team) : FindKeyArray(tableId));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWWeaponSkillTableElement
{
	public List<int> skillIDList = new List<int>();
	public int team;
}
