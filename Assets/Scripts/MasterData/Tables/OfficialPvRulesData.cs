using System;
using System.Collections.Generic;

/// <summary>GlobalResources.officialPvRuleData: rows of OfficialPvRulesElement, found by the first column of the file.</summary>
public class OfficialPvRulesData : MasterTable<OfficialPvRulesData, OfficialPvRulesElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class OfficialPvRulesElement
{
	/// <summary>Daily start and end of play, as "HH:mm" (TimeSpan.Parse).</summary>
	public string game_end_time;
	public string game_start_time;
	public UnityEngine.Vector3 portal1_pop_pos;
	public UnityEngine.Vector3 portal2_pop_pos;
	public int team_max_num;
}
