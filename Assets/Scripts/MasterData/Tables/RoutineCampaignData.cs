using System;
using System.Collections.Generic;

/// <summary>GlobalResources.routineCampaignData: rows of RoutineCampaignElement, found by the first column of the file.</summary>
public class RoutineCampaignData : MasterTable<RoutineCampaignData, RoutineCampaignElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class RoutineCampaignElement
{
	/// <summary>The campaign's number (campaignId), as rooms and reports name the campaign.</summary>
	public int UniqueID
	{
		get { return campaignId; }
	}

	public int campaignId;
	public System.DateTime dispEndDate;
	public System.DateTime dispStartDate;
	public bool disp_flg;
	public int dpMagnification;
	public System.DateTime endDate;
	public System.DateTime endDateTime;
	public int expMagnification;
	public int id;
	public bool isDailyQuest;
	public bool isGuerrillaRaidQuest;
	public bool isPermitLocale;
	public bool isTimeLimitSet;
	public bool isWorldBossQuest;
	public bool isWorldQuest;
	public int jexpMagnification;
	public int moneyMagnification;
	public int shop_no;
	public int special_trigger;
	public System.DateTime startDate;
	public System.DateTime startDateTime;
}
