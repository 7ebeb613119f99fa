/*
 * Fetches the stored room layout for one character from the server and turns it into the
 * PlacementData the room editor uses. The ceiling, wall and floor patterns start with the default
 * pattern manager's ids and uid 0. A layout item whose type category marks it as a pattern
 * replaces that default. Other items become accessories when they have a parent uid, or ceiling,
 * wall or floor placements by placement category. Accessories are attached to their parent
 * furniture in a second pass, and dst receives the result from inside the server callback.
 */
using MyRoom;
using System;
using System.Collections.Generic;

namespace MyRoomEdit
{
    public class PlacementFurnitureManager : GuildRoomEdit.IPlacementFurnitureManager
    {
        GuildRoomEdit.IDefaultPatternManager m_default_pattern_manager;
        int m_character_no;

        /// <summary>
        /// character_no selects whose layout GetPlacementFurniture requests.
        /// </summary>
        public PlacementFurnitureManager(
            GuildRoomEdit.IDefaultPatternManager default_pattern_manager,
            int character_no)
        {
            m_default_pattern_manager = default_pattern_manager;
            m_character_no = character_no;
        }

        public UnityEngine.Coroutine GetPlacementFurniture(Action<GuildRoomEdit.PlacementData> dst)
        {
            // Raises the connection count before the request. The callback lowers it again, so
            // code that polls ConnectCounter can see this request as open until its reply is
            // handled.
            ConnectCounter.GetInstance().PlusCount();

            // The returned handle is the layout request's coroutine. dst is not called here but
            // later, inside the callback, once the data is built.
            return CommonApi.GetMyRoomLayoutInfos((result, layout_infos) =>
               {
                   ConnectCounter.GetInstance().MinusCount();

                   //--- 背景
                   GuildRoom.Furniture ceiling = new GuildRoom.Furniture();
                   // The pattern keeps the default id and uid 0 unless a layout item of the
                   // matching type category replaces it in the loop below.
                   ceiling.id = m_default_pattern_manager.ceiling;
                   ceiling.uid = 0L;

                   GuildRoom.Furniture wall = new GuildRoom.Furniture();
                   wall.id = m_default_pattern_manager.wall;
                   wall.uid = 0L;

                   GuildRoom.Furniture floor = new GuildRoom.Furniture();
                   floor.id = m_default_pattern_manager.floor;
                   floor.uid = 0L;

                   //--- 家具
                   List<GuildRoom.Furniture> furnitures = new List<GuildRoom.Furniture>();

                   //--- アクセサリ
                   List<GuildRoom.Accessory> accessorys = new List<GuildRoom.Accessory>();

                   //--- 天井
                   List<GuildRoomEdit.CeilingWallPlaceInfo> ceilings = new List<GuildRoomEdit.CeilingWallPlaceInfo>();

                   //--- 壁面
                   List<GuildRoomEdit.CeilingWallPlaceInfo> walls = new List<GuildRoomEdit.CeilingWallPlaceInfo>();

                   //--- 床
                   List<GuildRoomEdit.FloorPlaceInfo> floors = new List<GuildRoomEdit.FloorPlaceInfo>();

                   foreach (MyRoomLayoutInfo layout_info in layout_infos) {
                       // Items with no furniture data entry are dropped before they reach
                       // furnitures, so they also cannot act as accessory parents.
                       FurnitureElement furniture_element = GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(layout_info.ItemNo);
                       if (furniture_element == null) {
                           continue;
                       }

                       // Every known item, pattern items and accessories included, goes into
                       // furnitures, so the parent lookup below can find any of them by uid.
                       GuildRoom.Furniture furniture = new GuildRoom.Furniture();
                       furniture.id = layout_info.ItemNo;
                       furniture.uid = layout_info.ItemUniqueId;
                       furnitures.Add(furniture);

                       //--- 背景
                       if (furniture_element.type_category == 1) {
                           // A type_category of 1 makes this item the ceiling pattern. If several
                           // such items exist, the last one in layout order wins, and continue
                           // keeps it out of the accessory and placement lists. Categories 4 and
                           // 32 work the same way for wall and floor.
                           ceiling.id = layout_info.ItemNo;
                           ceiling.uid = layout_info.ItemUniqueId;
                           continue;
                       }

                       if (furniture_element.type_category == 4) {
                           wall.id = layout_info.ItemNo;
                           wall.uid = layout_info.ItemUniqueId;
                           continue;
                       }

                       if (furniture_element.type_category == 32) {
                           floor.id = layout_info.ItemNo;
                           floor.uid = layout_info.ItemUniqueId;
                           continue;
                       }

                       //--- アクセサリ
                       if (layout_info.ParentItemUniqueId > 0) {
                           // Any positive parent uid makes the item an accessory. This is tested
                           // after the pattern checks and before placement_category, so an
                           // accessory never also lands in walls, ceilings or floors.
                           GuildRoom.Accessory accessory = new GuildRoom.Accessory();
                           accessory.furniture = furniture;
                           accessory.placement_no = layout_info.PlacementNo;
                           accessory.parent_uid = layout_info.ParentItemUniqueId;
                           accessory.angle = layout_info.Direction;
                           accessorys.Add(accessory);
                           continue;
                       }

                       // Placement category 1 means wall, 2 ceiling and 4 floor. An item with any
                       // other value stays only in furnitures, where it can still serve as an
                       // accessory parent.
                       if (furniture_element.placement_category == 1) {
                           //--- 壁面
                           GuildRoomEdit.CeilingWallPlaceInfo wall_place_info = new GuildRoomEdit.CeilingWallPlaceInfo();
                           wall_place_info.furniture = furniture;
                           // A wall slot is read from ClientPosX. Direction is not kept for wall
                           // or ceiling items.
                           wall_place_info.placement_no = layout_info.ClientPosX;
                           walls.Add(wall_place_info);
                       } else if (furniture_element.placement_category == 2) {
                           //--- 天井
                           GuildRoomEdit.CeilingWallPlaceInfo ceiling_place_info = new GuildRoomEdit.CeilingWallPlaceInfo();
                           ceiling_place_info.furniture = furniture;
                           ceiling_place_info.placement_no = layout_info.ClientPosX;
                           ceilings.Add(ceiling_place_info);
                       } else if (furniture_element.placement_category == 4) {
                           //--- 床
                           GuildRoomEdit.FloorPlaceInfo floor_place_info = new GuildRoomEdit.FloorPlaceInfo();
                           floor_place_info.furniture = furniture;
                           floor_place_info.angle = layout_info.Direction;
                           floor_place_info.placement_x = layout_info.ClientPosX;
                           // Floor Z comes from the layout's second position field, ClientPosY.
                           floor_place_info.placement_z = layout_info.ClientPosY;
                           floors.Add(floor_place_info);
                       }
                   }

                   //--- アクセサリをぶらさげる
                   foreach (GuildRoom.Accessory accessory in accessorys) {
                       // This runs after every item has been built, so a parent listed after its
                       // accessory is still found. An accessory whose parent uid matches no entry
                       // in furnitures is skipped.
                       int index = furnitures.FindIndex(furniture => furniture.uid == accessory.parent_uid);
                       if (index < 0) {
                           continue;
                       }

                       GuildRoom.Furniture parent = furnitures[index];
                       // Accessories reach the result only through their parent's accessorys list;
                       // the accessory list itself is not put into PlacementData. Because
                       // furnitures also holds accessories, an accessory can hang from another
                       // accessory.
                       parent.accessorys.Add(accessory);
                   }

                   GuildRoomEdit.PlacementData placement_data = new GuildRoomEdit.PlacementData();
                   placement_data.ceiling_pattern = ceiling;
                   placement_data.wall_pattern = wall;
                   placement_data.floor_pattern = floor;
                   placement_data.ceilings = ceilings.ToArray();
                   placement_data.walls = walls.ToArray();
                   placement_data.floors = floors.ToArray();
                   // dst runs inside the server callback, not when GetPlacementFurniture returns.
                   dst(placement_data);
               },
               m_character_no);
        }
    }
}
