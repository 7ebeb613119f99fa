using System;
using System.Collections.Generic;

/// <summary>GlobalResources.siegeFortsData: rows of SiegeFortsElement, found by the first column of the file.</summary>
public class SiegeFortsData : MasterTable<SiegeFortsData, SiegeFortsElement>
{
	public SiegeFortsElement FindFort(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SiegeFortsElement
{
	public int[] fort_field_no;
	public string fort_name;
	public int fort_no;
	public string owner_icon_path;
	public int[] released_field_no;
}
