using System;
using System.Collections.Generic;

/// <summary>GlobalResources.collectBookItemData: rows of CollectBookItemElement, found by the first column of the file.</summary>
public class CollectBookItemData : MasterTable<CollectBookItemData, CollectBookItemElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class CollectBookItemElement
{
	public string cat1_name;
	public string cat2_name;
}
