/*
 * Applies a saved room layout to an edit manager: the first overload asks the placement manager
 * for the layout and, once it arrives, applies it and then calls dst; the second sets the ceiling,
 * wall and floor patterns and places the furniture of each surface, in that order.
 */
using System;
using UnityEngine;

namespace GuildRoomEdit
{
	public class PlacementFurniture
	{
		public UnityEngine.Coroutine PlacementStart(Action dst, IPlacementFurnitureManager placement_manager, IEditManager edit_manager)
		{
			// The returned coroutine is the one from the layout request; dst runs only after the
			// received layout has been applied.
			return placement_manager.GetPlacementFurniture(delegate(PlacementData result)
			{
				this.PlacementStart(result, edit_manager);
				dst();
			});
		}

		public void PlacementStart(PlacementData placement_data, IEditManager edit_manager)
		{
			edit_manager.ceiling_pattern = placement_data.ceiling_pattern;
			CeilingWallPlaceInfo[] ceilings = placement_data.ceilings;
			int i = 0;
			while (i < ceilings.Length)
			{
				CeilingWallPlaceInfo ceilingWallPlaceInfo = ceilings[i];
				edit_manager.PlacementStartCeilingAndAccessoryFurniture(ceilingWallPlaceInfo.placement_no, ceilingWallPlaceInfo.furniture);
				i++;
			}
			edit_manager.wall_pattern = placement_data.wall_pattern;
			CeilingWallPlaceInfo[] walls = placement_data.walls;
			int j = 0;
			while (j < walls.Length)
			{
				CeilingWallPlaceInfo wallPlaceInfo = walls[j];
				edit_manager.PlacementStartWallAndAccessoryFurniture(wallPlaceInfo.placement_no, wallPlaceInfo.furniture);
				j++;
			}
			edit_manager.floor_pattern = placement_data.floor_pattern;
			FloorPlaceInfo[] floors = placement_data.floors;
			int k = 0;
			while (k < floors.Length)
			{
				FloorPlaceInfo floorPlaceInfo = floors[k];
				edit_manager.PlacementStartFloorAndAccessoryFurniture(floorPlaceInfo);
				k++;
			}
		}
	}
}
