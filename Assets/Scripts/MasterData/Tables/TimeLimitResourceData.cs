using System;
using System.Collections.Generic;

/// <summary>GlobalResources.timeLimitResourceData: rows of TimeLimitResourceElement, found by the first column of the file.</summary>
public class TimeLimitResourceData : MasterTable<TimeLimitResourceData, TimeLimitResourceElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TimeLimitResourceElement
{
	public enum ResourceType
	{
		GACHA,
		Gem,
	}

	/// <summary>The resource's id (the first column; GameGachasElement.timeLimitResourceId).</summary>
	public int id;
	public string name;
}
