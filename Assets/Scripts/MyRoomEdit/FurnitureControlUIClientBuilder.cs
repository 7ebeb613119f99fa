/*
 * Assembles a FurnitureControl.UIClient for personal room editing. CreateUIClient must run first,
 * because every Set method writes into the client it creates, and GetUIClient hands back that same
 * instance. The edit, move and warehouse managers are the ones owned by the MyRoomEditManager
 * passed in, so the client and that manager share them. The removal and placement accessory
 * managers are built on top of those shared managers, while the select, status and rotate managers
 * are new instances.
 */
using FurnitureControl;
using GuildRoomEdit;

namespace MyRoomEdit
{
    public class FurnitureControlUIClientBuilder : FurnitureControl.UIClientBuilder
    {
        private FurnitureControl.UIClient m_client;
        /// <summary>
        /// Source of the shared managers; they are read when each Set method runs, so they must
        /// already exist by then.
        /// </summary>
        private MyRoomEditManager m_manager;

        public FurnitureControlUIClientBuilder(MyRoomEditManager manager) {
            this.m_manager = manager;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// UIClientの生成
        /// </summary>
        public void CreateUIClient()
        {
            this.m_client = FurnitureControl.UIClient.Create();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// SelectFurnitureManagerのセット
        /// </summary>
        public void SetSelectFurnitureManager()
        {
            this.m_client.select_furniture_manager = new FurnitureControl.SelectFurnitureObjectManager();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// RemovalManagerのセット
        /// </summary>
        public void SetRemovalManager()
        {
            // Wired to the same edit, move and warehouse managers that SetEditManager,
            // SetMoveManager and SetWarehouseManager give the client, so removals act on the
            // shared state.
            this.m_client.removal_manager = new RemovalManager(
                this.m_manager.edit_manager,
                this.m_manager.move_manager,
                this.m_manager.warehouse_manager);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// EditManagerのセット
        /// </summary>
        public void SetEditManager()
        {
            this.m_client.edit_manager = this.m_manager.edit_manager;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// MoveManagerのセット
        /// </summary>
        public void SetMoveManager()
        {
            this.m_client.move_manager = this.m_manager.move_manager;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// WarehouseManagerのセット
        /// </summary>
        public void SetWarehouseManager()
        {
            this.m_client.warehouse_manager = this.m_manager.warehouse_manager;
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// PlacementAccessoryManagerのセット
        /// </summary>
        public void SetPlacementAccessoryManager()
        {
            // Built from the shared edit and warehouse managers, so this needs them ready in
            // MyRoomEditManager even if SetEditManager has not run yet.
            this.m_client.placement_accessory_manager = new FurnitureControl.PlacementAccessoryManager(
                this.m_manager.edit_manager,
                this.m_manager.warehouse_manager);
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// StatusManagerのセット
        /// </summary>
        public void SetStatusManager()
        {
            this.m_client.status_manager = new HousingStatusManager();
        }

        //--------------------------------------------------------------------
        /// <summary>
        /// RotateAccessoryManagerのセット
        /// </summary>
        public void SetRotateAccessoryManager()
        {
            this.m_client.rotate_accessory_manager = new FurnitureControl.RotateAccessoryManager();
        }
        
        //--------------------------------------------------------------------
        /// <summary>
        /// UIClientの返却
        /// </summary>
        public FurnitureControl.UIClient GetUIClient()
        {
            // Returns whatever has been assembled so far; managers whose Set method was not called
            // stay as UIClient.Create left them.
            return this.m_client;
        }
    }
}  // namespace MyRoomEdit
