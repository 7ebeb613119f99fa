using System;
using System.Collections.Generic;

/// <summary>GlobalResources.reincarnationBonusData: rows of ReincarnationBonusElement, found by the first column of the file.</summary>
public class ReincarnationBonusData : MasterTable<ReincarnationBonusData, ReincarnationBonusElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ReincarnationBonusElement
{
	public int status_add_point_max;
}
