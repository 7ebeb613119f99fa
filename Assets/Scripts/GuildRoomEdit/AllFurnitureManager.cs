/*
 * Builds one flat list describing every furniture item the guild room edit screen knows about,
 * then hands control back through a callback. UpdateFurniture reads the edit manager's current
 * room first, marking those entries as arranged. That covers the ceiling, wall and floor patterns,
 * then ceiling placements, then wall and floor placements with their accessories. Warehouse stock
 * comes last and is marked as not arranged. The furnitures property exposes the result of the most
 * recent rebuild.
 */
using GuildRoom;
using System.Collections.Generic;

namespace GuildRoomEdit {
    public class AllFurnitureManager : IAllFurnitureManager {
        private IEditManager m_edit_manager;
        private IFurnitureWarehouseManager m_warehouse_manager;
        /// <summary>
        /// Replaced wholesale on each UpdateFurniture call, and empty until the first call.
        /// </summary>
        private List<FurnitureBar.BarMetaData> m_furnitures = new List<FurnitureBar.BarMetaData>();

        public AllFurnitureManager(IEditManager edit_manager, IFurnitureWarehouseManager warehouse_manager)
            : base() {
            m_edit_manager = edit_manager;
            m_warehouse_manager = warehouse_manager;
        }

        /// <summary>
        /// ToArray returns a new array on every read, so callers cannot add or remove entries in
        /// the internal list.
        /// </summary>
        public FurnitureBar.BarMetaData[] furnitures {
            get {
                return m_furnitures.ToArray();
            }
        }

        /// <summary>
        /// Runs synchronously. It rebuilds the list, invokes dst and returns null rather than a
        /// started coroutine.
        /// </summary>
        public UnityEngine.Coroutine UpdateFurniture(System.Action dst) {
            // The three patterns always occupy indices 0 to 2 whatever their ids, unlike the
            // placement and warehouse loops below, which skip ids of zero or less.
            m_furnitures = new List<FurnitureBar.BarMetaData>(new FurnitureBar.BarMetaData[]{
                new FurnitureBar.BarMetaData(){ furniture = m_edit_manager.ceiling_pattern, is_arranged = true },
                new FurnitureBar.BarMetaData(){ furniture = m_edit_manager.wall_pattern, is_arranged = true },
                new FurnitureBar.BarMetaData(){ furniture = m_edit_manager.floor_pattern, is_arranged = true },
            });
            CeilingWallPlaceInfo[] ceiling_list = m_edit_manager.ceiling_furnitures;
            CeilingWallPlaceInfo ceiling_data;
            for (int i = 0; i < ceiling_list.Length; i++) {
                ceiling_data = ceiling_list[i];
                // Placement slots whose furniture id is zero or negative are left out of the list.
                if (ceiling_data.furniture.id > 0) {
                    FurnitureBar.BarMetaData data = new FurnitureBar.BarMetaData();
                    data.furniture = ceiling_data.furniture;
                    data.is_arranged = true;
                    m_furnitures.Add(data);
                }
            }
            CeilingWallPlaceInfo[] wall_list = m_edit_manager.wall_furnitures;
            CeilingWallPlaceInfo wall_data;
            for (int i = 0; i < wall_list.Length; i++) {
                wall_data = wall_list[i];
                if (wall_data.furniture.id > 0) {
                    FurnitureBar.BarMetaData data = new FurnitureBar.BarMetaData();
                    data.furniture = wall_data.furniture;
                    data.is_arranged = true;
                    m_furnitures.Add(data);
                    // Accessories follow their host directly and are only listed when the host
                    // itself passed the id check. For example, wall item A carrying accessories B
                    // and C yields A, B, C in that order.
                    foreach (var accessory in wall_data.furniture.accessorys) {
                        if (accessory.furniture.id > 0) {
                            data = new FurnitureBar.BarMetaData();
                            data.furniture = accessory.furniture;
                            data.is_arranged = true;
                            m_furnitures.Add(data);
                        }
                    }
                }
            }
            FloorPlaceInfo[] floor_list = m_edit_manager.floor_furnitures;
            FloorPlaceInfo floor_data;
            for (int i = 0; i < floor_list.Length; i++) {
                floor_data = floor_list[i];
                if (floor_data.furniture.id > 0) {
                    FurnitureBar.BarMetaData data = new FurnitureBar.BarMetaData();
                    data.furniture = floor_data.furniture;
                    data.is_arranged = true;
                    m_furnitures.Add(data);
                    foreach (var accessory in floor_data.furniture.accessorys) {
                        if (accessory.furniture.id > 0) {
                            data = new FurnitureBar.BarMetaData();
                            data.furniture = accessory.furniture;
                            data.is_arranged = true;
                            m_furnitures.Add(data);
                        }
                    }
                }
            }
            // Warehouse items are appended after every placed item and are the only entries with
            // is_arranged set to false.
            var furnitures = m_warehouse_manager.furnitures;
            Furniture furniture;
            for (int i = 0; i < furnitures.Length; i++) {
                furniture = furnitures[i];
                if (furniture.id > 0) {
                    FurnitureBar.BarMetaData data = new FurnitureBar.BarMetaData();
                    data.furniture = furniture;
                    data.is_arranged = false;
                    m_furnitures.Add(data);
                }
            }
            // Invoked only after the list is fully rebuilt, so the callback can read furnitures
            // and see the new contents.
            dst();
            return null;
        }
    }
}
