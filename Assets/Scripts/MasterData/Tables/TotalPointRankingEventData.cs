using System;
using System.Collections.Generic;

/// <summary>GlobalResources.totalPointRankingEventData: rows of TotalPointRankingEventElement, found by the first column of the file.</summary>
public class TotalPointRankingEventData : MasterTable<TotalPointRankingEventData, TotalPointRankingEventElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TotalPointRankingEventElement
{
	public string eventName;
	public class BonusItemData
	{
	}

}
