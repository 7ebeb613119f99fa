using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwTransportData: rows of WvWTransportElement, found by the first column of the file.</summary>
public class WvWTransportData : MasterTable<WvWTransportData, WvWTransportElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public WvWTransportElement[] find_list(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWTransportElement
{
	public int cost;
	public int trans_field;
	public bool transport_menu_enable;
}
