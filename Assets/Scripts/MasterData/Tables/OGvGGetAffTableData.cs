using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class OGvGGetAffTableData
{
	public string charName;
	public int final_flg;
	public int possTimes;
	public int rec;
	public string team_name;
}
