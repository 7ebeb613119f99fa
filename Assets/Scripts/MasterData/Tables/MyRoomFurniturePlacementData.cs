using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomFurniturePlacementData: rows of MyRoomFurniturePlacementElement, found by the first column of the file.</summary>
public class MyRoomFurniturePlacementData : MasterTable<MyRoomFurniturePlacementData, MyRoomFurniturePlacementElement>
{
	/// <summary>How many furnitures of the category a room size may hold; 0 when none.</summary>
	public int GetNumberPlaced(long roomSizeId, long category)
	{
		MyRoomFurniturePlacementElement row = Array.Find(elements, r => r.room_size_id == roomSizeId && r.category == category);
		return row != null ? row.number_placed : 0;
	}

	/// <summary>Place placement_no of a category in a room size (null when there is none).</summary>
	public MyRoomFurniturePlacementElement Find(long roomSizeId, long placement_no, long category)
	{
		return Array.Find(elements, r => r.room_size_id == roomSizeId && r.placement_no == placement_no && r.category == category);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomFurniturePlacementElement
{
	public int placement_no;
	public int room_size_id;
	public int category;
	public int number_placed;
	public int angle;
	public UnityEngine.Vector3 camera_position;
	public int camera_rotate_x;
	public UnityEngine.Vector3 position;
}
