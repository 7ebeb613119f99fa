/*
 * Returns the room to its reset layout. First it clears ceiling, wall and floor furniture, the
 * scene's object manager and the move manager, then runs PlacementFurniture. Once placement
 * completes, every floor item is registered with the move manager and the warehouse is refreshed.
 * After the refresh, for each surface whose current pattern uid is non-zero, the matching default
 * pattern id is added to the warehouse with uid 0. dst runs only after that warehouse callback.
 */
using System;
using GuildRoom;

namespace GuildRoomEdit
{
	public class ResetManager : IResetManager
	{
		private IPlacementFurnitureManager	m_placement_manager;		///< 配置家具管理インターフェース
		private IEditManager				m_edit_manager;				///< 編集状態管理インターフェース
		private IFurnitureWarehouseManager	m_warehouse_manager;		///< 倉庫管理インターフェース
		private IDefaultPatternManager		m_default_pattern_manager;	///< デフォルト外装管理インターフェース
		private IFurnitureMoveManager		m_move_manager;
		
		public ResetManager(IPlacementFurnitureManager placement_manager, IEditManager edit_manager, IFurnitureWarehouseManager warehouse_manager, IDefaultPatternManager default_pattern_manager, IFurnitureMoveManager move_manager)
		{
			m_placement_manager = placement_manager;
			m_edit_manager = edit_manager;
			m_warehouse_manager = warehouse_manager;
			m_default_pattern_manager = default_pattern_manager;
			m_move_manager = move_manager;
		}
		#region IResetManager member
		public void Reset(Action dst)
		{
			m_edit_manager.ClearCeilingFurniture();
			m_edit_manager.ClearWallFurniture();
			m_edit_manager.ClearFloorFurniture();
			// Clearing happens before PlacementStart, so the floor items registered below all come
			// from the new placement.
			SceneManager.objectManager.Cleanup();
			m_move_manager.Clear();
			
			var						placement_furniture = new PlacementFurniture();
			
			placement_furniture.PlacementStart(
				() =>
				{
					foreach(var furniture in m_edit_manager.floor_furnitures)
					{
						m_move_manager.AddFloorPlaceInfo(furniture);
					}
			        m_warehouse_manager.UpdateFurnitures(
						(Furniture[] result) =>
						{
							// The result array is not read. Each check adds at most one default
							// pattern, e.g. a wall pattern uid of 5 adds the default wall id.
							if(m_edit_manager.ceiling_pattern.uid != 0)
							{
								m_warehouse_manager.Add(new Furniture(){id = m_default_pattern_manager.ceiling, uid = 0});
							}
							if(m_edit_manager.wall_pattern.uid != 0)
							{
								m_warehouse_manager.Add(new Furniture(){id = m_default_pattern_manager.wall, uid = 0});
							}
							if(m_edit_manager.floor_pattern.uid != 0)
							{
								m_warehouse_manager.Add(new Furniture(){id = m_default_pattern_manager.floor, uid = 0});
							}
							dst();
						});				
				},
				m_placement_manager,
				m_edit_manager);
		}
		#endregion
	}
}
