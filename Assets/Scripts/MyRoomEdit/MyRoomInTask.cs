/*
 * Places a room's saved furniture without the editing setup. Init fetches the owner's placement
 * data, GetLoadResourcePaths maps its ceiling, wall and floor patterns to resource paths, and
 * Execute places the furniture in the grid-load callback. Unlike the layout task, Execute keeps
 * its managers local, stores nothing on the MyRoomEditManager singleton and creates no warehouse.
 */
using GuildRoomEdit;
using UnityEngine;

namespace MyRoomEdit
{
    public class MyRoomInTask
    {
        /// <summary>
        /// Stays default-constructed until Init's callback replaces it.
        /// </summary>
        GuildRoomEdit.PlacementData m_placement_data = new GuildRoomEdit.PlacementData();

        public Coroutine Init()
        {
            GuildRoomEdit.IPlacementFurnitureManager placement_furniture;
            var manager = MyRoomEditManager.GetInstance();
            var owner = manager.owner;

            placement_furniture = new PlacementFurnitureManager(new DefaultPatternManager(), owner);

            return placement_furniture.GetPlacementFurniture(delegate (GuildRoomEdit.PlacementData result)
            {
                m_placement_data = result;
            });
        }

        public string[] GetLoadResourcePaths()
        {
            var manager = MyRoomEditManager.GetInstance();
            var size = manager.room_size;
            var size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(size);
            // Uses ceiling, wall, floor order, resolved through the size entry for the singleton's
            // current room_size.
            return new[] { size_element.GetResourcePath(m_placement_data.ceiling_pattern.furniture_element) , size_element.GetResourcePath(m_placement_data.wall_pattern.furniture_element) , size_element.GetResourcePath(m_placement_data.floor_pattern.furniture_element) };
        }

        public void Execute()
        {
            int room_size;
            GuildRoomEdit.IFurnitureMoveManager move_manager;
            var manager = MyRoomEditManager.GetInstance();
            room_size = manager.room_size;
            // Here the move manager is used only for its converter, which the edit manager takes
            // below.
            move_manager = new FurnitureMoveManager(room_size);
            EditManager edit_manager = EditManager.Create();
            edit_manager.SetRoomSize(room_size);

            edit_manager.converter = move_manager.converter;

            GridLoader grid_loader = new GridLoader();
            // Placement runs in the callback given to LoadGridStart, using the edit manager
            // created above.
            grid_loader.LoadGridStart(delegate
            {
                PlacementFurniture _PlacementFurniture = new PlacementFurniture();
                _PlacementFurniture.PlacementStart(m_placement_data, edit_manager);
            });
        }
    }
}
