using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwTimeTableData: rows of WvWTimeTableElement, found by the first column of the file.</summary>
public class WvWTimeTableData : MasterTable<WvWTimeTableData, WvWTimeTableElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWTimeTableElement
{
	public System.DateTime EndDate;
	public System.DateTime StartDate;
}
