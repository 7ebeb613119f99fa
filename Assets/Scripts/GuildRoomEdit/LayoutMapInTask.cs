/*
 * Prepares and enters guild room layout edit mode in steps a caller runs in order. Init fetches
 * placement data through a furniture manager built on the default pattern manager.
 * GetLoadResourcePaths then reports the pattern resources that data needs. Execute puts fresh
 * edit, warehouse and move managers on the shared GuildRoomEditManager instance, then waits on a
 * layout-start call and a warehouse refresh. It then starts grid loading, whose callback places
 * the stored data and adds default patterns and floor placement info, and finally sets up the exit
 * button and switches the menu icons to edit mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;


namespace GuildRoomEdit
{
    public class LayoutMapInTask
    {
        /// <summary>
        /// Starts as an empty PlacementData, so GetLoadResourcePaths always has an object to query,
        /// even before Init's callback replaces it.
        /// </summary>
        PlacementData m_placement_data = new PlacementData();
        /// <summary>
        /// The same instance feeds the furniture manager in Init and supplies the ceiling, wall and
        /// floor ids in Execute's grid callback.
        /// </summary>
        IDefaultPatternManager m_default_pattern_manager = new DefaultPatternManager();


        public LayoutMapInTask()
        {
        }

        /// <summary>
        /// Returns the coroutine from GetPlacementFurniture. m_placement_data is replaced only when
        /// its callback runs, so a caller should yield on it before calling GetLoadResourcePaths or
        /// Execute.
        /// </summary>
        public Coroutine Init()
        {
            var furniture_manager = new PlacementFurnitureManager(m_default_pattern_manager);
            return furniture_manager.GetPlacementFurniture(delegate(PlacementData result){
                m_placement_data = result;
            });
        }

        public string[] GetLoadResourcePaths()
        {
            return m_placement_data.GetPatternResourcePaths();
        }

        public IEnumerator Execute()
        {
            IEditManager edit_manager = null;
            IFurnitureWarehouseManager warehouse_manager = null;
            GuildRoomEditManager manager;
            manager = GuildRoomEditManager.GetInstance();

            edit_manager = EditManager.Create();

            warehouse_manager = new FurnitureWarehouseManager();
            // The managers are stored on the shared instance, so code that reaches them through it
            // works on these same objects.
            manager.edit_manager = edit_manager;
            manager.warehouse_manager = warehouse_manager;
            manager.move_manager = new FurnitureMoveManager();
            manager.move_manager.edit_manager = edit_manager;
            manager.furniture_sensor = FurnitureControl.FurnitureSensor.Create(
                new FurnitureControlUIClientBuilder(manager));
            // The converter is taken from the move manager, so this must come after move_manager
            // is assigned. The same converter is then handed to the edit manager.
            manager.converter = manager.move_manager.converter;
            edit_manager.converter = manager.converter;

            var layout_start = CommonApi.GuildRoomHouseLayoutStart(delegate(ServerApiResult result)
                                                                   {
                                                                   }, true);
            // Yielding here makes the warehouse refresh wait until the layout-start call finishes;
            // the empty callbacks ignore both results.
            yield return layout_start;

            var update_ftn = warehouse_manager.UpdateFurnitures(delegate(Furniture[] result)
                                                                {
                                                                });
            yield return update_ftn;

            var grid_loader = new GridLoader();

            // LoadGridStart is not yielded, so the lines after it do not wait for this callback to
            // run.
            grid_loader.LoadGridStart(delegate(){
                var placement_furniture = new PlacementFurniture();
                placement_furniture.PlacementStart(m_placement_data, edit_manager);

                // A placed pattern with a nonzero uid puts the default pattern of that kind into
                // the warehouse with uid 0. For example, a ceiling pattern with uid 5 adds a
                // Furniture whose id is the default ceiling id.
                if( edit_manager.ceiling_pattern.uid != 0 )
                {
                    warehouse_manager.Add(new Furniture{id = m_default_pattern_manager.ceiling, uid=0});
                }

                if( edit_manager.wall_pattern.uid != 0 )
                {
                    warehouse_manager.Add(new Furniture{id = m_default_pattern_manager.wall, uid=0});
                }
                
                if( edit_manager.floor_pattern.uid != 0 )
                {
                    warehouse_manager.Add(new Furniture{id = m_default_pattern_manager.floor, uid=0});
                }

                var move_manager = manager.move_manager;

                // Each furniture in the edit manager's floor list is registered with the move
                // manager as floor placement info.
                foreach(var furniture in edit_manager.floor_furnitures)
                {
                    move_manager.AddFloorPlaceInfo(furniture);
                }
            });

            LayoutMapExitButtonManager.Create();

            MenuIconManagerBase.IsRoomEdit = true;

            // メニューアイコンの表示をリセットしてから、編集画面用のに表示に切り替える
            MenuIconExec.AddIcon(MenuIconDatas.IconKind.GuildRoomEdit);
        }
    }
}
