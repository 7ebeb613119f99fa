using System;
using System.Collections.Generic;

/// <summary>GlobalResources.furnitureData: rows of FurnitureElement, found by the first column of the file.</summary>
public class FurnitureData : MasterTable<FurnitureData, FurnitureElement>
{
	/// <summary>Placement categories as bits of FurnitureElement.placement_category: 1 ceiling, 2 wall, 4 the third (floor-side) screen.</summary>
	public enum PlacementCategory
	{
		CEILING = 1,
		Ceiling = 1,
		WALL = 2,
		Wall = 2,
		POSTER = 4,
	}

	/// <summary>A placement category with the title its screens show.</summary>
	public class PlacementInfo
	{
		public PlacementCategory category;
		/// <summary>String table id of the title.</summary>
		public int name_id;

		public string name
		{
			get { return StringTable.GetStringTable(name_id); }
		}
	}

	/// <summary>The categories in the order the pull-downs list them (titles as the picker windows use them).</summary>
	public static PlacementInfo[] placements =
	{
		new PlacementInfo { category = PlacementCategory.Ceiling, name_id = 4635 },
		new PlacementInfo { category = PlacementCategory.Wall, name_id = 4636 },
		new PlacementInfo { category = PlacementCategory.POSTER, name_id = 4637 },
	};

	/// <summary>The entry of a category; null for one not listed.</summary>
	public static PlacementInfo GetPlacementInfo(PlacementCategory category)
	{
		return Array.Find(placements, p => p.category == category);
	}

	/// <summary>Grid images still being loaded (GridLoader counts them up and down).</summary>
	public int grid_loading_count;

	public bool is_grid_load_finished
	{
		get { return grid_loading_count == 0; }
	}

	/// <summary>Grid image paths, each with the furniture that take their grid from it.</summary>
	public Dictionary<string, List<FurnitureElement>> grid_paths
	{
		get
		{
			var paths = new Dictionary<string, List<FurnitureElement>>();
			foreach (FurnitureElement furniture in elements)
			{
				if (string.IsNullOrEmpty(furniture.grid_path))
				{
					continue;
				}
				List<FurnitureElement> users;
				if (!paths.TryGetValue(furniture.grid_path, out users))
				{
					users = new List<FurnitureElement>();
					paths.Add(furniture.grid_path, users);
				}
				users.Add(furniture);
			}
			return paths;
		}
	}

	/// <summary>
	/// Gives every furniture whose grid_path is path its grid from the loaded image: one cell per
	/// pixel, rows from the image height. The engine stand-in keeps no pixel values, so each
	/// cell of the image rectangle counts as occupied.
	/// </summary>
	public void SetGridFromTexture2D(string path, UnityEngine.Texture2D texture)
	{
		foreach (FurnitureElement furniture in elements)
		{
			if (furniture.grid_path != path)
			{
				continue;
			}
			bool[][] grid = new bool[texture.height][];
			for (int i = 0; i < grid.Length; i++)
			{
				grid[i] = new bool[texture.width];
				for (int j = 0; j < texture.width; j++)
				{
					grid[i][j] = true;
				}
			}
			furniture.grid = grid;
			furniture.grid_height = texture.height;
			furniture.grid_width = texture.width;
		}
	}

}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FurnitureElement
{
	/// <summary>The furniture stands on a pedestal.</summary>
	public bool on_pedestal;
	public string description;
	public bool[][] grid;
	/// <summary>Image the grid is read from (empty: the grid comes with the row).</summary>
	public string grid_path;
	/// <summary>Box collider of the placed piece.</summary>
	public UnityEngine.Vector3 collider_size;
	public UnityEngine.Vector3 collider_center;
	public byte grid_category;
	public int grid_height;
	public int grid_width;
	public string icon_name;
	public int id;
	public bool is_pattern;
	public UnityEngine.Vector3 marker_position;
	public string name;
	public float name_height;
	public byte placement_category;
	public PreviewSettingElement preview_element;
	public string resource_path;
	public int sale_gp;
	public int type_category;
}
