using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwForceObjectData: rows of WvWForceObjectElement, found by the first column of the file.</summary>
public class WvWForceObjectData : MasterTable<WvWForceObjectData, WvWForceObjectElement>
{
	/// <summary>The force objects placed on a field.</summary>
	public WvWForceObjectElement[] FindAll(int field_no)
	{
		return FindByColumn("field_no", field_no);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWForceObjectElement
{
	public int field_no;
	public int force_type;
	public UnityEngine.Vector3 position;
	public string resource_path;
	public UnityEngine.Quaternion rotation;
}
