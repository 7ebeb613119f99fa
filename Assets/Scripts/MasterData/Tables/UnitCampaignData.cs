using System;
using System.Collections.Generic;

/// <summary>GlobalResources.unitCampaignData: rows of UnitCampaignElement, found by the first column of the file.</summary>
public class UnitCampaignData : MasterTable<UnitCampaignData, UnitCampaignElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class UnitCampaignElement
{
	public int id;
	public string name;
	public string description;
	/// <summary>Text of the campaign period, shown as written.</summary>
	public string period;
	/// <summary>Item an entry takes, and how many of it.</summary>
	public int applyItemNo;
	public int itemAmount;
	public string url;
}
