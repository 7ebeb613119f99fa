using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public struct OfficialPvPteamMemberData
{
	public string charName;
	public int char_no;
	public int featureNo;
	public int final_flg;
	public int level;
	public int rec;
	public string team_name;

	public static OfficialPvPteamMemberData[] Create(OfficialPvPteamMemberData[] members)
	{
		return (members != null) ? (OfficialPvPteamMemberData[])members.Clone() : new OfficialPvPteamMemberData[0];
	}
}
