/*
 * Loads the guild room's furniture placement and lays it out once the room grid has loaded. The
 * coroutine from Init must finish before Execute, which reads the PlacementData stored by Init's
 * callback.
 */
using UnityEngine;
using GuildRoomEdit;

namespace GuildRoom
{
	public class GuildRoomInTask
	{
		private PlacementData m_placement_data = new PlacementData();

		/// <summary>
		/// Resourcesから読み込むパスを配列で返します.
		/// </summary>
		/// <returns>パターンのパスの配列.</returns>
		public string[] GetLoadResourcePaths()
		{
			return m_placement_data.GetPatternResourcePaths();
		}

		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <returns>チェーンするCoroutine.</returns>
		public Coroutine Init()
		{
			IPlacementFurnitureManager furniture_manager = new PlacementFurnitureManager(new DefaultPatternManager());
			// Until this callback runs, m_placement_data is the empty instance from its
			// initializer, and that instance is also what GetLoadResourcePaths reads.
			return ( furniture_manager.GetPlacementFurniture( ( result ) => { m_placement_data = result; } ) );
		}

		/// <summary>
		/// 処理実行.
		/// </summary>
		public void Execute()
		{
			IFurnitureMoveManager move_manager = new FurnitureMoveManager();
			IEditManager edit_manager = EditManager.Create();

			// The edit manager and the singleton share the move manager's converter.
			edit_manager.converter = move_manager.converter;

			GuildRoomEditManager.GetInstance().edit_manager = edit_manager;
			GuildRoomEditManager.GetInstance().converter = move_manager.converter;

			GridLoader grid_loader = new GridLoader();
			grid_loader.LoadGridStart(() =>
			{
				PlacementFurniture placement = new PlacementFurniture();
				placement.PlacementStart(m_placement_data, edit_manager);
			});
		}
	}
}
