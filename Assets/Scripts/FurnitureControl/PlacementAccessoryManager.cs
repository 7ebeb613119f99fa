/*
 * Places, swaps or clears the furniture held in one accessory slot of a pedestal piece. Callers
 * set pedestal, accessory (the slot being edited, with its placement_no and current furniture),
 * furniture (the newly chosen piece) and transform before calling PlacementAccessory. The slot's
 * old piece goes back to the warehouse and out of the edit scene, the chosen piece leaves the
 * warehouse, and the pedestal's accessory list is matched by placement number. A chosen id above
 * zero is handed to the edit manager along with the completion action; otherwise the slot entry is
 * dropped and the action runs at once.
 */
namespace FurnitureControl
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    public class PlacementAccessoryManager : ISelectAccessoryManager, ISelectFurnitureManager, IPlacementAccessoryManager
    {
        private IEditManager m_edit = null;
        private IFurnitureWarehouseManager m_warehouse = null;
        private Furniture m_pedestal = null;
        private Accessory m_placement_info = null;
        private Furniture m_placement_furniture = null;

        private Transform m_location;

        public PlacementAccessoryManager(IEditManager edit_manager, IFurnitureWarehouseManager warehouse_manager)
        {
            m_edit = edit_manager;
            m_warehouse = warehouse_manager;
        }

        public Transform transform
        {
            get
            {
                return m_location;
            }
            set
            {
                m_location = value;
            }
        }

        public Accessory accessory
        {
            get
            {
                return m_placement_info;
            }
            set
            {
                m_placement_info = value;
            }
        }

        public Furniture furniture
        {
            get
            {
                return m_placement_furniture;
            }
            set
            {
                m_placement_furniture = value;
            }
        }

        public Furniture pedestal
        {
            set
            {
                m_pedestal = value;
            }
        }

        public void PlacementAccessory(Action dst)
        {

            // 家具が選択されていたら家具を装飾を選択扱いとする
            if (m_placement_info.furniture.id > 0)
            {
                // The old piece is returned to stock and taken out of the scene by its uid before
                // the new one is taken from stock.
                m_warehouse.Add(m_placement_info.furniture);
                m_edit.RemovalAccessoryFurniture(m_placement_info.furniture.uid);
            }

            m_warehouse.Remove(m_placement_furniture);

            // FindIndex gives -1 when the pedestal has no entry with this placement_no; for
            // example, entries numbered 1 and 3 with a slot number of 3 give index 1.
            int accessory_index = m_pedestal.accessorys.FindIndex(accessory => accessory.placement_no == m_placement_info.placement_no);
            if (0 < m_placement_furniture.id)
            {
                // 装飾を配置する
                Accessory ac = null;
                if (-1 < accessory_index)
                {
                    ac = m_pedestal.accessorys[accessory_index];

                    // An existing entry is updated in place, so this path never adds a second
                    // entry with the same number.
                    ac.furniture = m_placement_furniture;
                    ac.parent_uid = m_pedestal.uid;
                }
                else
                {
                    Accessory newAccessory = new Accessory();
                    newAccessory.furniture = m_placement_furniture;
                    newAccessory.placement_no = m_placement_info.placement_no;
                    newAccessory.parent_uid = m_pedestal.uid;

                    ac = newAccessory;

                    m_pedestal.accessorys.Add(ac);
                }

                m_edit.PlacementAccessory(() =>
                {
                    dst();
                }, m_location, ac);
            }
            else
            {
                if (-1 < accessory_index)
                {
                    m_pedestal.accessorys.RemoveAt(accessory_index);
                }

                m_edit.RemovalAccessoryFurniture(m_placement_info.furniture.uid);
                dst();
            }
        }
    }
}
