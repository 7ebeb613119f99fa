/*
 * Resets the edited guild room to its default state and moves everything that was in it back into
 * the warehouse. Each default pattern id is looked up in the warehouse and swapped with the
 * pattern currently in use. Every ceiling, wall and floor placement, along with its accessories,
 * is then stored in the warehouse and its placement removed. Finally the move manager is cleared
 * and the caller's callback runs.
 */
using GuildRoom;
using System;

namespace GuildRoomEdit {
    public class ClearManager : IClearManager {
        private IFurnitureWarehouseManager m_warehouse_manager;
        private IEditManager m_edit_manager;
        private IDefaultPatternManager m_default_pattern_manager;
        private IFurnitureMoveManager m_move_manager;

        public ClearManager(IFurnitureWarehouseManager warehouse_manager, IEditManager edit_manager, IDefaultPatternManager default_pattern_manager, IFurnitureMoveManager move_manager)
            : base() {
            m_warehouse_manager = warehouse_manager;
            m_edit_manager = edit_manager;
            m_default_pattern_manager = default_pattern_manager;
            m_move_manager = move_manager;
        }

        /// <summary>
        /// All three warehouse lookups run before any swap, so each one sees the warehouse contents
        /// as they were on entry.
        /// </summary>
        public void Clear(Action dst) {
            Furniture ceiling = m_warehouse_manager.Find(furniture => {
                return furniture.id == m_default_pattern_manager.ceiling;
            });
            Furniture wall = m_warehouse_manager.Find(furniture => {
                return furniture.id == m_default_pattern_manager.wall;
            });
            Furniture floor = m_warehouse_manager.Find(furniture => {
                return furniture.id == m_default_pattern_manager.floor;
            });
            // When no warehouse item has the default id, that pattern is left unchanged. Otherwise
            // the current pattern goes into the warehouse, the default item leaves it, and the
            // default becomes the room's pattern.
            if (ceiling != null) {
                m_warehouse_manager.Add(m_edit_manager.ceiling_pattern);
                m_warehouse_manager.Remove(ceiling);
                m_edit_manager.ceiling_pattern = ceiling;
            }
            if (wall != null) {
                m_warehouse_manager.Add(m_edit_manager.wall_pattern);
                m_warehouse_manager.Remove(wall);
                m_edit_manager.wall_pattern = wall;
            }
            if (floor != null) {
                m_warehouse_manager.Add(m_edit_manager.floor_pattern);
                m_warehouse_manager.Remove(floor);
                m_edit_manager.floor_pattern = floor;
            }
            CeilingWallPlaceInfo[] ceiling_list = m_edit_manager.ceiling_furnitures;
            CeilingWallPlaceInfo ceiling_data;
            for (int i = 0; i < ceiling_list.Length; i++) {
                ceiling_data = ceiling_list[i];
                AddToWarehouse(ceiling_data.furniture);
                // Ceiling and wall placements are removed by placement_no, whereas floor
                // placements below are removed by the furniture's uid.
                m_edit_manager.RemovalCeilingFurniture(ceiling_data.placement_no);
            }
            CeilingWallPlaceInfo[] wall_list = m_edit_manager.wall_furnitures;
            CeilingWallPlaceInfo wall_data;
            for (int i = 0; i < wall_list.Length; i++) {
                wall_data = wall_list[i];
                AddToWarehouse(wall_data.furniture);
                m_edit_manager.RemovalWallFurniture(wall_data.placement_no);
            }
            FloorPlaceInfo[] floor_list = m_edit_manager.floor_furnitures;
            FloorPlaceInfo floor_data;
            for (int i = 0; i < floor_list.Length; i++) {
                floor_data = floor_list[i];
                AddToWarehouse(floor_data.furniture);
                m_edit_manager.RemovalFloorFurniture(floor_data.furniture.uid);
            }
            // Runs after all placements are removed, then dst signals completion to the caller.
            m_move_manager.Clear();
            dst();
        }

        /// <summary>
        /// Stores the host first and then each accessory's furniture as a separate warehouse entry.
        /// It then empties the host's accessorys list so the stored host no longer carries them.
        /// </summary>
        private void AddToWarehouse(Furniture furniture) {
            m_warehouse_manager.Add(furniture);
            foreach (var accessory in furniture.accessorys) {
                m_warehouse_manager.Add(accessory.furniture);
            }
            furniture.accessorys.Clear();
        }
    }
}
