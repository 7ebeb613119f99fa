using System;
using System.Collections.Generic;

/// <summary>GlobalResources.sheatheSettingsData: rows of SheatheSettingsElement, found by the first column of the file.</summary>
public class SheatheSettingsData : MasterTable<SheatheSettingsData, SheatheSettingsElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SheatheSettingsElement
{
	/// <summary>A weapon's sheathing: the seconds after which it is hidden, and the object it is stored on (empty: none).</summary>
	public class SheatheData
	{
		public float set_start_time;
		public string storage_name = string.Empty;
	}

	/// <summary>Right weapon first, then left.</summary>
	public SheatheData[] sheath_datas = new SheatheData[0];
}
