/*
 * Declares the room edit operations: placing, finding, removing and clearing ceiling, wall, floor
 * and accessory furniture, along with the three surface patterns and the placed lists.
 * ceiling_wall_furnitures is a default interface member built from the two list properties, so
 * implementers need not provide it. As a default member, it can be reached only through an
 * IEditManager reference, not through a class-typed one.
 */
using GuildRoom;
using System;
using UnityEngine;

namespace GuildRoomEdit
{
	public interface IEditManager
	{
		void ClearCeilingFurniture();
		void ClearFloorFurniture();
		void ClearWallFurniture();
		GuildRoom.Furniture GetCeilingFurniture(int placement_no);
		FloorPlaceInfo GetFloorFurniture(long uid);
		GameObject GetFloorFurnitureObject(long uid);
		FurnitureObject GetFurnitureObject(long uid);
		int GetRestFloorFurniturePlacementCount(int floor_furniture_max);
		GuildRoom.Furniture GetWallFurniture(int placement_no);
		void PlacementAccessory(System.Action dst, Transform location, Accessory accessory);
		void PlacementCeilingFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture);
		void PlacementFloorFurniture(System.Action dst, FloorPlaceInfo info);
		void PlacementFloorFurniture(FloorPlaceInfo info, GameObject furniture_object);
		void PlacementStartCeilingAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture);
		void PlacementStartFloorAndAccessoryFurniture(FloorPlaceInfo info);
		void PlacementStartWallAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture);
		void PlacementWallFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture);
		void RemovalAccessoryFurniture(long uid);
		void RemovalCeilingFurniture(int placement_no);
		void RemovalFloorFurniture(long uid);
		void RemovalFurniture(GameObject furniture_object);
		void RemovalFurniture(long uid);
		void RemovalWallFurniture(int placement_no);
		/// <summary>
		/// EditManager's implementation skips any accessory whose parent has no FurnitureObject
		/// above it. It sets placement_no to 0 when that parent is not among the pedestal's
		/// locations, because IndexOf returns -1.
		/// </summary>
		GuildRoom.Accessory[] accessorys { get; }
		CeilingWallPlaceInfo[] ceiling_furnitures { get; }
		GuildRoom.Furniture ceiling_pattern { get; set; }
		Grid3DConverter converter { set; }
		FloorPlaceInfo[] floor_furnitures { get; }
		GuildRoom.Furniture floor_pattern { get; set; }
		CeilingWallPlaceInfo[] wall_furnitures { get; }
		GuildRoom.Furniture wall_pattern { get; set; }

		/// <summary>The ceiling pieces, then the wall pieces.</summary>
		CeilingWallPlaceInfo[] ceiling_wall_furnitures
		{
			get
			{
				// Ceiling entries come first. For example, 2 ceiling and 3 wall pieces give 5
				// entries, with ceiling at 0–1 and wall at 2–4. Both list properties are read
				// again and a new array is built on each read.
				var all = new System.Collections.Generic.List<CeilingWallPlaceInfo>(ceiling_furnitures);
				all.AddRange(wall_furnitures);
				return all.ToArray();
			}
		}
	}
}
