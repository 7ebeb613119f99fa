using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fixedCameraSettingsData: rows of FixedCameraSettingsElement, found by the first column of the file.</summary>
public class FixedCameraSettingsData : MasterTable<FixedCameraSettingsData, FixedCameraSettingsElement>
{
	/// <summary>Whether the map has a fixed camera (it has a row).</summary>
	public bool IsFixedCameraMap(long fieldNo) { return find(fieldNo) != null; }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FixedCameraSettingsElement
{
}
