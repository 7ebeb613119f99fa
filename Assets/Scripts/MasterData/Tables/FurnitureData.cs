using System;
using System.Collections.Generic;

/// <summary>GlobalResources.furnitureData: rows of FurnitureElement, found by the first column of the file.</summary>
public class FurnitureData : MasterTable<FurnitureData, FurnitureElement>
{
	public enum PlacementCategory
	{
		CEILING,
		Ceiling,
		POSTER,
		WALL,
		Wall,
	}

	public class PlacementInfo
	{
	}

}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FurnitureElement
{
	/// <summary>The furniture stands on a pedestal.</summary>
	public bool on_pedestal;
	public string description;
	public int grid;
	public int grid_category;
	public int grid_height;
	public int grid_width;
	public string icon_name;
	public int id;
	public bool is_pattern;
	public int marker_position;
	public string name;
	public string name_height;
	public int placement_category;
	public int preview_element;
	public string resource_path;
	public int sale_gp;
	public int type_category;
}
