using System;
using System.Collections.Generic;

/// <summary>GlobalResources.equipmentData: rows of EquipElementData, found by the first column of the file.</summary>
public class EquipmentData : MasterTable<EquipmentData, EquipElementData>
{
	public EquipElementData GetData(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class EquipElementData
{
	public ItemElement equipElement;
	public ItemInfo itemInfo;
	public long uniqueID;
}
