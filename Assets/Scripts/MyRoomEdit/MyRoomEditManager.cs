/*
 * Holds, as a lazily created singleton, the room being entered: its owner, field number, size and
 * layout flag. It also holds the edit, warehouse and move managers, sensor and converter that the
 * room tasks create and store here. SetRoomInfo has to run first, because the tasks read owner and
 * room_size from it. Clear resets only the numbers and the flag, and the manager references stay
 * set.
 */
using System;
using UnityEngine;

namespace MyRoomEdit
{
	using GuildRoom;
	using GuildRoomEdit;

    public class MyRoomEditManager
    {
        /// <summary>
        /// Created on the first GetInstance call, and the private constructor leaves no other way
        /// to make one.
        /// </summary>
        private static MyRoomEditManager static_instance;

        private int m_field_no;
        private int m_owner;
        private int m_room_size;
        private bool m_is_layout_room;

        private IEditManager m_edit_manager;
        private IFurnitureWarehouseManager m_warehouse_manager;
        private IFurnitureMoveManager m_move_manager;

        private FurnitureControl.FurnitureSensor m_furniture_sensor;
        private Grid3DConverter m_converter;

        private MyRoomEditManager() { }

        public static MyRoomEditManager GetInstance()
        {
            if (static_instance == null)
            {
                static_instance = new MyRoomEditManager();
            }

            return static_instance;
        }

        public int room_size { get { return m_room_size; } }
        public int owner { get { return m_owner; } }
        public bool is_layout_room { get { return m_is_layout_room; } }

        public IEditManager edit_manager { get { return m_edit_manager; } set { m_edit_manager = value; } }
        public IFurnitureWarehouseManager warehouse_manager { get { return m_warehouse_manager; } set { m_warehouse_manager = value; } }
        public IFurnitureMoveManager move_manager { get { return m_move_manager; } set { m_move_manager = value; } }

        public FurnitureControl.FurnitureSensor furniture_sensor { get { return m_furniture_sensor; } set { m_furniture_sensor = value; } }

        public Grid3DConverter converter { get { return m_converter; } set { m_converter = value; } }

        public Coroutine SetRoomInfo(Action dst,int character_id, bool is_layout_room = false)
        {
            m_owner = character_id;
            m_is_layout_room = is_layout_room;
            // owner and the layout flag are set before the server call, while the field number and
            // room size are set only inside the callback.
            return CommonApi.GetMyRoomBaseInfo(delegate (ServerApiResult result, MyRoomBaseInfo my_room_base_info)
            {
                MyRoomTypeData room_type_data = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData;
                int room_type_id = my_room_base_info.MyRoomType;
                var element = room_type_data.Find(room_type_id);
                // If the room type id is not found, the field number and room size keep their
                // earlier values, and dst still runs.
                if (element != null)
                {
                    // A layout-room request stores the element's edit_field_id instead of
                    // field_id, so afterwards IsMyRoom matches only that edit field.
                    m_field_no = is_layout_room ? element.edit_field_id : element.field_id;
                    m_room_size = element.room_size_id;
                }
                dst();
            }, character_id);
        }

        public bool IsMyRoom(int field_no)
        {
            // After Clear, m_field_no is 0, so a field_no of 0 also counts as this room.
            return m_field_no == field_no;
        }

        public void Clear()
        {
            m_field_no = 0;
            m_owner = 0;
            m_room_size = 0;
            m_is_layout_room = false;
        }
    }
}
