using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public struct AllianceData
{
	public int alli_no;
	public int alliance_cnt;
	public int delete_flg;
	public string guild_name;
	public int guild_no;
	public int join_time;

	/// <summary>A copy of the list of the reply (empty when it has none).</summary>
	public static AllianceData[] Create(AllianceData[] list)
	{
		return (list != null) ? (AllianceData[])list.Clone() : new AllianceData[0];
	}

	public static AllianceData Create(SiegeGetAllianceInfoResponse response)
	{
		return response.info;
	}
}
