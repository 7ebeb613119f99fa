using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldEntranceData: rows of FieldEntranceElement, found by the first column of the file.</summary>
public class FieldEntranceData : MasterTable<FieldEntranceData, FieldEntranceElement>
{
	/// <summary>Entrance entranceNo of a field (rows are keyed by field_no * 256 + entrance_no).</summary>
	public FieldEntranceElement find(long fieldNo, long entranceNo)
	{
		return FindKey(fieldNo * 256 + entranceNo);
	}

	public FieldEntranceElement Find(long fieldNo, long entranceNo)
	{
		return find(fieldNo, entranceNo);
	}

	public FieldEntranceElement GetEntrance(long fieldNo, long entranceNo)
	{
		return find(fieldNo, entranceNo);
	}

	public override bool create(byte[] bytes, int length)
	{
		List<object> keys;
		FieldEntranceElement[] rows = MasterReader.Read<FieldEntranceElement>(bytes, length, out keys);
		if (rows == null)
		{
			return false;
		}
		keys = new List<object>();
		foreach (FieldEntranceElement row in rows)
		{
			keys.Add((long)row.field_no * 256 + row.entrance_no);
		}
		SetElements(rows, keys);
		return true;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FieldEntranceElement
{
	public int entrance_no;
	public int angle;
	public int field_no;
	public int position_x;
	public int position_y;
	public int position_z;
}
