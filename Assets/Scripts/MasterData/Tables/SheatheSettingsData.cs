using System;
using System.Collections.Generic;

/// <summary>GlobalResources.sheatheSettingsData: rows of SheatheSettingsElement, found by the first column of the file.</summary>
public class SheatheSettingsData : MasterTable<SheatheSettingsData, SheatheSettingsElement>
{
	/// <summary>The sheathing of a weapon pairing (right, left and dual weapon types); null when the table has none.</summary>
	public SheatheSettingsElement this[int right_weapon_type, int left_weapon_type, int dual_weapon_type]
	{
		get
		{
			return Array.Find(elements, e => e.right_weapon_type == right_weapon_type && e.left_weapon_type == left_weapon_type && e.dual_weapon_type == dual_weapon_type);
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SheatheSettingsElement
{
	/// <summary>A weapon's sheathing: the seconds after which it is hidden, and the object it is stored on (empty: none).</summary>
	public class SheatheData
	{
		public float set_start_time;
		public string storage_name = string.Empty;
		/// <summary>Local place and rotation (Euler angles) of the weapon on the storage object.</summary>
		public UnityEngine.Vector3 set_position;
		public UnityEngine.Vector3 set_rotation;
	}

	/// <summary>The weapon pairing the row is for.</summary>
	public int right_weapon_type;
	public int left_weapon_type;
	public int dual_weapon_type;

	/// <summary>Right weapon first, then left.</summary>
	public SheatheData[] sheath_datas = new SheatheData[0];
}
