/*
 * Sets up the layout-editing scene for a room. Init asks PlacementFurnitureManager for the owner's
 * placement data and keeps the result, GetLoadResourcePaths turns its ceiling, wall and floor
 * patterns into resource paths, and Execute builds the edit, move and warehouse managers,
 * publishes them on the MyRoomEditManager singleton, refreshes the warehouse and places furniture
 * once the grid loads. Until Init's callback has run, the other two methods see a
 * default-constructed PlacementData.
 */
using GuildRoom;
using GuildRoomEdit;
using System.Collections;
using UnityEngine;

namespace MyRoomEdit
{
	public class LayoutMapInTask
	{
		/// <summary>
		/// Replaced as a whole by the result passed to Init's callback.
		/// </summary>
		PlacementData m_placement_data = new PlacementData();
		/// <summary>
		/// Used by Init for the placement lookup, and by Execute for the default ceiling, wall and
		/// floor ids.
		/// </summary>
		IDefaultPatternManager m_default_pattern_manager = new DefaultPatternManager();

		public Coroutine Init()
		{
			var manager = MyRoomEditManager.GetInstance();
			var owner = manager.owner;

			IPlacementFurnitureManager placement_furniture = new PlacementFurnitureManager(m_default_pattern_manager, owner);

			return placement_furniture.GetPlacementFurniture(delegate(PlacementData result)
			{
				m_placement_data = result;
			});
		}

		public string[] GetLoadResourcePaths()
		{
			var manager = MyRoomEditManager.GetInstance();
			var size = manager.room_size;
			var size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(size);
			// The order is ceiling, wall, floor, and all three are resolved through the size entry
			// for the singleton's current room_size.
			string[] result = new[] { size_element.GetResourcePath(m_placement_data.ceiling_pattern.furniture_element) , size_element.GetResourcePath(m_placement_data.wall_pattern.furniture_element) , size_element.GetResourcePath(m_placement_data.floor_pattern.furniture_element) };

			return result;
		}

		/// <summary>
		/// Overridable, so a subclass can change which menu icon Execute adds as its last step.
		/// </summary>
		protected virtual MenuIconDatas.IconKind menu_icon_kind { get { return MenuIconDatas.IconKind.MyRoomEdit; } }

		public IEnumerator Execute()
		{
			var manager = MyRoomEditManager.GetInstance();
			var room_size = manager.room_size;

			var edit_manager = EditManager.Create();
			edit_manager.SetRoomSize(room_size);

			var warehouse_manager = new FurnitureWarehouseManager();

			(manager.move_manager = new FurnitureMoveManager(room_size)).edit_manager = edit_manager;

			manager.warehouse_manager = warehouse_manager;
			manager.furniture_sensor = FurnitureControl.FurnitureSensor.Create(new FurnitureControlUIClientBuilder(manager));
			manager.converter = manager.move_manager.converter;
			edit_manager.converter = manager.converter;
			manager.edit_manager = edit_manager;

			// Waits for the warehouse's furniture to be refreshed before the grid is loaded, and
			// the callback ignores the returned array.
			yield return warehouse_manager.UpdateFurnitures(delegate (Furniture[] result)
			{
			});

			var grid_loader = new GridLoader();
			grid_loader.LoadGridStart(delegate
			{
				var move_manager = manager.move_manager;
				var placement_furniture = new PlacementFurniture();

				placement_furniture.PlacementStart(m_placement_data, edit_manager);

				// If the placed ceiling pattern has a nonzero uid, a warehouse entry with the
				// default ceiling id and uid 0 is added. A uid of 0 adds nothing. The wall and
				// floor lines follow the same rule.
				if (edit_manager.ceiling_pattern.uid != 0) { warehouse_manager.Add(new Furniture() { id = m_default_pattern_manager.ceiling, uid = 0 }); }
				if (edit_manager.wall_pattern.uid != 0) { warehouse_manager.Add(new Furniture() { id = m_default_pattern_manager.wall, uid = 0 }); }
				if (edit_manager.floor_pattern.uid != 0) { warehouse_manager.Add(new Furniture() { id = m_default_pattern_manager.floor, uid = 0 }); }

				var floor_furniture = edit_manager.floor_furnitures;
				// Registers each floor furniture from the placement with the move manager taken
				// from the singleton.
				for (int i = 0; i < floor_furniture.Length; ++i)
				{
					var info = floor_furniture[i];

					move_manager.AddFloorPlaceInfo(info);
				}
			});

			LayoutMapExitButtonManager.Create();
			MenuIconManagerBase.IsRoomEdit = true;
			MenuIconExec.AddIcon(menu_icon_kind);
		}
	}
}
