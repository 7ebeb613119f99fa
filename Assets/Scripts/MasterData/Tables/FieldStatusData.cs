using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldStatusData: rows of FieldStatusElement, found by the first column of the file.</summary>
public class FieldStatusData : MasterTable<FieldStatusData, FieldStatusElement>
{
	/// <summary>Whether the field adjusts the players' status (it has a row).</summary>
	public bool IsAdjustStatusField(long fieldNo) { return find(fieldNo) != null; }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FieldStatusElement
{
}
