using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class FacilityData
{
	public int charactor_no;
	public int exp_long;
	public int facility_no;

	/// <summary>A copy of the list of the reply (empty when it has none).</summary>
	public static FacilityData[] Create(FacilityData[] list)
	{
		return (list != null) ? (FacilityData[])list.Clone() : new FacilityData[0];
	}
}
