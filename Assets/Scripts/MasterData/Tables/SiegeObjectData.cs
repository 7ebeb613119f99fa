using System;
using System.Collections.Generic;

/// <summary>GlobalResources.siegeObjectData: rows of SiegeObjectElement, found by the first column of the file.</summary>
public class SiegeObjectData : MasterTable<SiegeObjectData, SiegeObjectElement>
{
	public SiegeObjectElement FindByID(long key) { return find(key); }
	/// <summary>The rows whose portalNo is the value.</summary>
	public List<SiegeObjectElement> FindByPortalNo(long value) { return new List<SiegeObjectElement>(FindByColumn("portalNo", value)); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SiegeObjectElement
{
	public int fieldNo;
	public int id;
	public int portalNo;
	public UnityEngine.Vector3 pos;
	public int rot;
	public string var_name;
}
