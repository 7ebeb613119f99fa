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
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomModelRoomElement
{
	public int acshop_product_id;
}
