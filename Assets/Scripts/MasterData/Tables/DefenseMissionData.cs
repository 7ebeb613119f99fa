using System;
using System.Collections.Generic;

/// <summary>GlobalResources.defenseMissionData: rows of DefenseMissionElement, found by the first column of the file.</summary>
public class DefenseMissionData : MasterTable<DefenseMissionData, DefenseMissionElement>
{
	/// <summary>The rows whose defense_id is the value.</summary>
	public DefenseMissionElement[] findArrayFromDefenseID(long value) { return FindByColumn("defense_id", value); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class DefenseMissionElement
{
	public int defense_id;
	public bool isAlwaysDispType;
	public bool isDisableDispType;
	public bool isMustMissionType;
	public string name;
}
