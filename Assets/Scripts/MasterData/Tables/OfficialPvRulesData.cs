using System;
using System.Collections.Generic;

/// <summary>GlobalResources.officialPvRuleData: rows of OfficialPvRulesElement, found by the first column of the file.</summary>
public class OfficialPvRulesData : MasterTable<OfficialPvRulesData, OfficialPvRulesElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class OfficialPvRulesElement
{
	public int game_end_time;
	public int game_start_time;
	public UnityEngine.Vector3 portal1_pop_pos;
	public UnityEngine.Vector3 portal2_pop_pos;
	public int team_max_num;
}
