using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomSizeData: rows of MyRoomSizeElement, found by the first column of the file.</summary>
public class MyRoomSizeData : MasterTable<MyRoomSizeData, MyRoomSizeElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomSizeElement
{
	public UnityEngine.Vector3 first_grid_position;
	public int grid_count_x;
	public int grid_count_y;
	public int grid_size;
	/// <summary>Appended to the resource path of a pattern (ceiling, wall, floor) made for this room size.</summary>
	public string resource_suffix = string.Empty;
	/// <summary>Preview camera for a pattern in this room size.</summary>
	public PreviewSettingElement preview_setting;

	/// <summary>A pattern's resource in this room size's variant; other furniture keeps its own path.</summary>
	public string GetResourcePath(FurnitureElement furniture)
	{
		return furniture.is_pattern ? furniture.resource_path + resource_suffix : furniture.resource_path;
	}

	/// <summary>A pattern's preview in this room size (may be null); other furniture keeps its own.</summary>
	public PreviewSettingElement GetPreviewSetting(FurnitureElement furniture)
	{
		return furniture.is_pattern ? preview_setting : furniture.preview_element;
	}
}
