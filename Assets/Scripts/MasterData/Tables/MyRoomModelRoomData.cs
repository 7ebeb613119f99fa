using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomModelRoomData: rows of MyRoomModelRoomElement, found by the first column of the file.</summary>
public class MyRoomModelRoomData : MasterTable<MyRoomModelRoomData, MyRoomModelRoomElement>
{
	/// <summary>The shop product of a model room (rows are keyed by field_no); 0 when none.</summary>
	public int GetACShopProductID(long fieldNo)
	{
		MyRoomModelRoomElement row = find(fieldNo);
		return row != null ? row.acshop_product_id : 0;
	}

	/// <summary>The model rooms offered at the time, in table order.</summary>
	public MyRoomModelRoomElement[] FindAll(DateTime now)
	{
		return Array.FindAll(elements, r => MasterPeriod.Contains(r.start_date, r.end_date, now));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomModelRoomElement
{
	/// <summary>Field of the model room (the key of the row).</summary>
	public int field_no;
	public int acshop_product_id;
	/// <summary>Period the room is shown in (no value: no limit).</summary>
	public DateTime? start_date;
	public DateTime? end_date;
}
