using System;
using System.Collections.Generic;

/// <summary>GlobalResources.campaignData: rows of CampaignElement, found by the first column of the file.</summary>
public class CampaignData : MasterTable<CampaignData, CampaignElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class CampaignElement
{
	public string description;
	public System.DateTime endDate;
	public string endTutorialCleardDate;
	public int id;
	public string name;
	public System.DateTime startDate;
	public string startTutorialCleardDate;
	public string url;
}
