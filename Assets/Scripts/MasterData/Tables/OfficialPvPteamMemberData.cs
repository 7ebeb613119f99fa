using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class OfficialPvPteamMemberData
{
	public string charName;
	public int char_no;
	public int featureNo;
	public int final_flg;
	public int level;
	public int rec;
	public string team_name;
}
