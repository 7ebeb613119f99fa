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
	/// <summary>The event runs from startDate (inclusive) to endDate.</summary>
	public System.DateTime startDate;
	public System.DateTime endDate;
	/// <summary>Items whose holders get more points from the event's rooms.</summary>
	public BonusItemData[] bonusItemDataList = new BonusItemData[0];

	/// <summary>An item that multiplies the points won by bonusRate (1.5: half again) while held.</summary>
	public class BonusItemData
	{
		public int itemNo;
		public float bonusRate;
	}

}
