using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class OfficialPvPAppRecData
{
	public string charName;
	public int possTimes;
	public int rec;
}
