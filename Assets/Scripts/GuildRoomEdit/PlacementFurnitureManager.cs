/*
 * Fetches the guild room house layout from the server and converts it into PlacementData. Each
 * layout entry is resolved through item data to a furniture element; entries of type category 1, 4
 * or 32 replace the ceiling, wall or floor pattern, which otherwise keep the defaults from the
 * injected pattern manager. Other entries become furniture placed on the ceiling, wall or floor by
 * placement category, or accessories hung on a parent furniture by unique id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomEdit
{
	public class PlacementFurnitureManager : IPlacementFurnitureManager
	{
		private IDefaultPatternManager m_default_pattern_manager;

		public PlacementFurnitureManager(IDefaultPatternManager default_pattern_manager)
		{
			this.m_default_pattern_manager = default_pattern_manager;
		}

		public UnityEngine.Coroutine GetPlacementFurniture(Action<PlacementData> dst)
		{
			// Paired with MinusCount in OnHouseLayoutGet, which runs when the response callback
			// fires.
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GuildRoomHouseLayoutGet(delegate(GuildRoomHouseLayoutGetResponsePacket response)
			{
				this.OnHouseLayoutGet(response, dst);
			});
		}

		private void OnHouseLayoutGet(GuildRoomHouseLayoutGetResponsePacket response, Action<PlacementData> dst)
		{
			ConnectCounter.GetInstance().MinusCount();
			GuildRoom.Furniture ceiling_pattern = new GuildRoom.Furniture();
			ceiling_pattern.id = this.m_default_pattern_manager.ceiling;
			// Default patterns get uid 0; a layout entry of the matching category replaces both id
			// and uid.
			ceiling_pattern.uid = 0L;
			GuildRoom.Furniture wall_pattern = new GuildRoom.Furniture();
			wall_pattern.id = this.m_default_pattern_manager.wall;
			wall_pattern.uid = 0L;
			GuildRoom.Furniture floor_pattern = new GuildRoom.Furniture();
			floor_pattern.id = this.m_default_pattern_manager.floor;
			floor_pattern.uid = 0L;
			List<GuildRoom.Furniture> furnitures = new List<GuildRoom.Furniture>();
			List<GuildRoom.Accessory> accessories = new List<GuildRoom.Accessory>();
			List<CeilingWallPlaceInfo> ceilings = new List<CeilingWallPlaceInfo>();
			List<CeilingWallPlaceInfo> walls = new List<CeilingWallPlaceInfo>();
			List<FloorPlaceInfo> floors = new List<FloorPlaceInfo>();
			GuildRoomLayoutInfo[] info = response.info;
			int i = 0;
			while (i < info.Length)
			{
				GuildRoomLayoutInfo layout = info[i];
				// The index is advanced before the checks so each continue moves on to the next
				// entry.
				i++;
				ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(layout.item_no);
				if (item == null)
				{
					continue;
				}
				FurnitureElement furnitureElement = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(((ItemElementBase)item).generalValue1);
				if (furnitureElement == null)
				{
					continue;
				}
				// If several entries share a pattern category, the last one in the response wins.
				if (furnitureElement.type_category == 1)
				{
					ceiling_pattern.id = layout.item_no;
					ceiling_pattern.uid = layout.item_unique_id;
				}
				else if (furnitureElement.type_category == 4)
				{
					wall_pattern.id = layout.item_no;
					wall_pattern.uid = layout.item_unique_id;
				}
				else if (furnitureElement.type_category == 32)
				{
					floor_pattern.id = layout.item_no;
					floor_pattern.uid = layout.item_unique_id;
				}
				else
				{
					GuildRoom.Furniture furniture = new GuildRoom.Furniture();
					furniture.id = layout.item_no;
					furniture.uid = layout.item_unique_id;
					// Every non-pattern furniture is listed, accessories included, so an accessory
					// can itself be found as a parent by the uid lookup below.
					furnitures.Add(furniture);
					// A positive parent id takes precedence over placement_category, so such
					// entries reach the room only through their parent; entries with none of
					// placement categories 1, 2 or 4 stay in furnitures but are not placed.
					if (layout.parent_item_id > 0L)
					{
						GuildRoom.Accessory accessory = new GuildRoom.Accessory();
						accessory.placement_no = layout.attach_point;
						accessory.parent_uid = layout.parent_item_id;
						accessory.angle = layout.direction;
						accessory.furniture = furniture;
						accessories.Add(accessory);
					}
					else if (furnitureElement.placement_category == 1)
					{
						CeilingWallPlaceInfo ceilingWallPlaceInfo = new CeilingWallPlaceInfo();
						ceilingWallPlaceInfo.furniture = furniture;
						ceilingWallPlaceInfo.placement_no = layout.client_position_1;
						ceilings.Add(ceilingWallPlaceInfo);
					}
					else if (furnitureElement.placement_category == 2)
					{
						CeilingWallPlaceInfo wallPlaceInfo = new CeilingWallPlaceInfo();
						wallPlaceInfo.furniture = furniture;
						wallPlaceInfo.placement_no = layout.client_position_1;
						walls.Add(wallPlaceInfo);
					}
					else if (furnitureElement.placement_category == 4)
					{
						FloorPlaceInfo floorPlaceInfo = new FloorPlaceInfo();
						floorPlaceInfo.furniture = furniture;
						floorPlaceInfo.placement_x = layout.client_position_1;
						floorPlaceInfo.placement_z = layout.client_position_2;
						floorPlaceInfo.angle = layout.direction;
						floors.Add(floorPlaceInfo);
					}
				}
			}
			// Parents are matched after the loop, so a parent may come after its accessory in the
			// response; an accessory whose parent uid matches no furniture is dropped.
			foreach (GuildRoom.Accessory accessory in accessories)
			{
				GuildRoom.Accessory current = accessory;
				int index = furnitures.FindIndex((GuildRoom.Furniture furniture) => furniture.uid == current.parent_uid);
				if (index >= 0)
				{
					furnitures[index].accessorys.Add(current);
				}
			}
			PlacementData result = new PlacementData();
			result.ceiling_pattern = ceiling_pattern;
			result.wall_pattern = wall_pattern;
			result.ceilings = ceilings.ToArray();
			result.floor_pattern = floor_pattern;
			result.walls = walls.ToArray();
			result.floors = floors.ToArray();
			dst(result);
		}
	}
}
