using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomTypeData: rows of MyRoomTypeElement, found by the first column of the file.</summary>
public class MyRoomTypeData : MasterTable<MyRoomTypeData, MyRoomTypeElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomTypeElement
{
	public int cost_level;
	public int cost_money;
	public string description;
	public int myroom_type_id;
	public string type_name;
	/// <summary>Field of the room, field used while editing its layout, and the room size (MyRoomSizeData).</summary>
	public int field_id;
	public int edit_field_id;
	public int room_size_id;
}
