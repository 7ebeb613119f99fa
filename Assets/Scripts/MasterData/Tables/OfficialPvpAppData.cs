using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class OfficialPvpAppData
{
	public int char_no;

	/// <summary>A copy of the list of the reply (empty when it has none).</summary>
	public static OfficialPvpAppData[] Create(OfficialPvpAppData[] list)
	{
		return (list != null) ? (OfficialPvpAppData[])list.Clone() : new OfficialPvpAppData[0];
	}
}
