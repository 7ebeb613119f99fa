using System;
using System.Collections.Generic;

/// <summary>GlobalResources.helpBookData: rows of HelpBookElement, found by the first column of the file.</summary>
public class HelpBookData : MasterTable<HelpBookData, HelpBookElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HelpBookElement
{
	public string helpItemName;
	public string contentText;
	public byte helpNo;
	public bool isPriorityURL;
	public bool released;
	public string url;
}
