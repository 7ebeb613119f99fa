/*
 * Holds one shared set of guild room editing services: the edit, warehouse and move managers, the
 * furniture sensor and the grid converter. Other code sets and reads them through properties.
 * Clear empties the set.
 */
using UnityEngine;

namespace GuildRoomEdit
{
	public class GuildRoomEditManager
	{
		private static GuildRoomEditManager static_instance;
		private IEditManager m_edit_manager;
		private IFurnitureWarehouseManager m_warehouse_manager;
		private IFurnitureMoveManager m_move_manager;
		private FurnitureControl.FurnitureSensor m_furniture_sensor;
		private Grid3DConverter m_converter;

		public static GuildRoomEditManager GetInstance()
		{
			// Created on the first call and then kept; Clear empties its fields but keeps the
			// instance.
			return static_instance ?? ( static_instance = new GuildRoomEditManager() );
		}

		public IEditManager edit_manager { get { return m_edit_manager; } set { m_edit_manager = value; } }
		public IFurnitureWarehouseManager warehouse_manager { get { return m_warehouse_manager; } set { m_warehouse_manager = value; } }
		public IFurnitureMoveManager move_manager { get { return m_move_manager; } set { m_move_manager = value; } }
		public FurnitureControl.FurnitureSensor furniture_sensor { get { return m_furniture_sensor; } set {m_furniture_sensor = value; } }
		public Grid3DConverter converter { get { return m_converter; } set { m_converter = value; } }

		public void Clear()
		{
			m_edit_manager = null;
			m_warehouse_manager = null;
			m_move_manager = null;
			// The sensor is the only member whose GameObject is destroyed; the other four
			// references are simply dropped.
			if( m_furniture_sensor != null ) GameObject.Destroy(m_furniture_sensor.gameObject);
			m_furniture_sensor = null;
			m_converter = null;
		}
	}
}
