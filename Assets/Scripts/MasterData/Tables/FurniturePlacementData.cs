using System;
using System.Collections.Generic;

/// <summary>GlobalResources.furniturePlacementData: rows of FurniturePlacementElement, found by the first column of the file.</summary>
public class FurniturePlacementData : MasterTable<FurniturePlacementData, FurniturePlacementElement>
{
	/// <summary>How many furnitures of the category may be placed (rows are keyed by category); 0 when none.</summary>
	public int GetNumberPlaced(long category)
	{
		FurniturePlacementElement row = find(category);
		return row != null ? row.number_placed : 0;
	}

	/// <summary>Place placement_no of a category (null when there is none).</summary>
	public FurniturePlacementElement Find(long placement_no, long category)
	{
		return Array.Find(elements, r => r.placement_no == placement_no && r.category == category);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FurniturePlacementElement
{
	public int placement_no;
	public int category;
	public int number_placed;
	public int angle;
	public UnityEngine.Vector3 position;
	/// <summary>Where the camera looks at the place from: its position and its pitch.</summary>
	public UnityEngine.Vector3 camera_position;
	public float camera_rotate_x;
}
