using System;
using System.Collections.Generic;

/// <summary>GlobalResources.pickupEventData: rows of PickupEventElement, found by the first column of the file.</summary>
public class PickupEventData : MasterTable<PickupEventData, PickupEventElement>
{
	public List<PickupEventElement> eventLists { get { return FindAll(); } }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PickupEventElement
{
	public string bannerImageURL;
	public string description;
	public string detailsWebURL;
	public string dispEndDate;
	public int dispMaxLv;
	public int dispMinLv;
	public string dispStartDate;
	public string endDate;
	public int eventNo;
	public string locale;
	public int npcNo;
	public string startDate;
	public string title;
	public string titleSize;
}
