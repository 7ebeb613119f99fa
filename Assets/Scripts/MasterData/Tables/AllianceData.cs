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
}
