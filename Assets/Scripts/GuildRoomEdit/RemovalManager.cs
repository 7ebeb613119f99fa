/*
 * Moves the furniture set through the furniture property out of the room and into the warehouse.
 * Removal does nothing, and never calls dst, while no furniture is set. Otherwise it detaches the
 * item from any FurnitureObject parents' accessory lists. It then drops the item from the edit and
 * move managers and adds it, plus each accessory with an id above zero, to the warehouse. Finally
 * it clears the item's accessory list and calls dst.
 */
using System;
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit
{
	public class RemovalManager : IRemovalManager
	{
		private Furniture				m_furniture;
		private IEditManager			m_edit_manager;				///< 編集状態管理インターフェース
		private IFurnitureMoveManager	m_move_manager;
		private IFurnitureWarehouseManager
										m_warehouse_manager;
		
		public RemovalManager(	IEditManager edit_manager,
								IFurnitureMoveManager move_manager,
								IFurnitureWarehouseManager warehouse_manager)
		{
			m_edit_manager = edit_manager;
			m_move_manager = move_manager;
			m_warehouse_manager = warehouse_manager;
		}
		#region IRemovalManager member
		public Furniture furniture
		{
			get { return m_furniture; }
			set { m_furniture = value; }
		}
		
		public void Removal(Action dst)
		{
			FurnitureObject			furniture_object;
			
			if(m_furniture != null)
			{
				furniture_object = m_edit_manager.GetFurnitureObject(m_furniture.uid);
				if(furniture_object != null)
				{
					// The callback runs on the transforms reached upward from the item's object.
					// Any FurnitureObject found there loses the accessory entry whose uid matches.
					CommonApiBase.DoActionRecursivelyParent((Transform parent) => 
					{
						FurnitureObject		parent_object = parent.GetComponent<FurnitureObject>();
						
						if(parent_object != null)
						{
							var					index = parent_object.furniture.accessorys.FindIndex((Accessory accessory) => {return accessory.furniture.uid == m_furniture.uid;});        
							
							if(index >= 0)
							{
								parent_object.furniture.accessorys.RemoveAt(index);
							}
						}
					}, furniture_object.transform);
				}
				
				// These steps run even when no scene object was found, so data-only entries are
				// still removed.
				m_edit_manager.RemovalFurniture(m_furniture.uid);
				
				m_move_manager.Remove(m_furniture.uid);
				
				m_warehouse_manager.Add(m_furniture);
				
				foreach(var accessory in m_furniture.accessorys)
				{
					if(accessory.furniture.id > 0)
					{
						m_warehouse_manager.Add(accessory.furniture);
					}
				}
				
				// Cleared only after each accessory has been added to the warehouse on its own.
				m_furniture.accessorys.Clear();
				
				dst();
		    }
		}
		#endregion
	}
}
