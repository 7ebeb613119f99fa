/*
 * Builds a FurnitureControl.UIClient one dependency at a time. The edit, move and warehouse
 * managers are shared with the GuildRoomEditManager, while the removal and placement-accessory
 * managers are built from them. CreateUIClient must run before any Set method, because each Set
 * writes to m_client.
 */
using UnityEngine;

using FurnitureControl;
using GuildRoom;

namespace GuildRoomEdit
{
    public class FurnitureControlUIClientBuilder : UIClientBuilder
    {
        /// <summary>
        /// Stays null until CreateUIClient runs; GetUIClient returns this same instance.
        /// </summary>
        FurnitureControl.UIClient m_client;

        GuildRoomEditManager m_manager;

        public FurnitureControlUIClientBuilder(GuildRoomEditManager manager)
        {
            m_manager = manager;
        }

        public void CreateUIClient()
        {
            m_client = FurnitureControl.UIClient.Create();
        }

        public void SetSelectFurnitureManager()
        {
            m_client.select_furniture_manager = new SelectFurnitureObjectManager();
        }

        public void SetRemovalManager()
        {
            // Reads the manager's edit, move and warehouse managers at call time, so those must
            // already be assigned.
            m_client.removal_manager = new RemovalManager(m_manager.edit_manager, m_manager.move_manager, m_manager.warehouse_manager);
        }

        public void SetEditManager()
        {
            m_client.edit_manager = m_manager.edit_manager;
        }

        public void SetMoveManager()
        {
            m_client.move_manager = m_manager.move_manager;
        }

        public void SetWarehouseManager()
        {
            m_client.warehouse_manager = m_manager.warehouse_manager;
        }

        public void SetPlacementAccessoryManager()
        {
            m_client.placement_accessory_manager = new FurnitureControl.PlacementAccessoryManager(m_manager.edit_manager, m_manager.warehouse_manager);
        }

        public void SetStatusManager()
        {
            // The selection, status and rotate-accessory managers are new instances, one each time
            // their Set method runs.
            m_client.status_manager = new HousingStatusManager();
        }

        public void SetRotateAccessoryManager()
        {
            m_client.rotate_accessory_manager = new FurnitureControl.RotateAccessoryManager();
        }

        public FurnitureControl.UIClient GetUIClient()
        {
            return m_client;
        }
    }
}
