using System;
using System.Collections.Generic;

/// <summary>GlobalResources.equipmentData: rows of an equipment's unique id, found by the first column of the file.</summary>
public class EquipmentData : MasterTable<EquipmentData, EquipmentData.Row>
{
	/// <summary>A row of master data (tools/masterdata writes the columns).</summary>
	public class Row
	{
		public long uniqueID;
	}

	public Row GetData(long key) { return find(key); }
}

/// <summary>What an equipment slot holds as the windows keep it (a value, one per slot): the item, its master data and unique number.</summary>
public struct EquipElementData
{
	public ItemElement equipElement;
	public ItemInfo itemInfo;
	public long uniqueID;
}
