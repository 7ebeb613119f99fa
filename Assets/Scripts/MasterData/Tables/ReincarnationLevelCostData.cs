using System;
using System.Collections.Generic;

/// <summary>GlobalResources.reincarnationLevelCostData: rows of ReincarnationLevelCostElement, found by the first column of the file.</summary>
public class ReincarnationLevelCostData : MasterTable<ReincarnationLevelCostData, ReincarnationLevelCostElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ReincarnationLevelCostElement
{
	public int cost_item_num;
	public int cost_money;
}
