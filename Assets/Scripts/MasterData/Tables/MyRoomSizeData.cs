using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomSizeData: rows of MyRoomSizeElement, found by the first column of the file.</summary>
public class MyRoomSizeData : MasterTable<MyRoomSizeData, MyRoomSizeElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomSizeElement
{
	public int first_grid_position;
	public int grid_count_x;
	public int grid_count_y;
	public int grid_size;
}
