/*
 * Acts as the root of the guild room editing UI. Awake takes the warehouse, edit and move managers
 * and the furniture sensor from the GuildRoomEditManager singleton. It then builds the remaining
 * managers on top of them and disables the sensor. Start runs as a coroutine: it waits for the
 * furniture grid to load behind a connect dialog, then awaits a housing status update. Only then
 * does it hand itself to the WindowFactory and open the palette window. OnDestroy re-enables the
 * sensor and resets the connect counter again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit{
	public class UIClient : MonoBehaviour {
		public static readonly string kResourcePath = AssetPath.GetResource(AssetPath.Resource.UiClient);
		
		// Managers
		private IFurnitureWarehouseManager m_furniture_warehouse_manager;
		private IEditManager m_edit_manager;
		private ISelectPlacementManager m_select_ceiling_placement;
		private ISelectPlacementManager m_select_wall_placement;
		private IFurnitureMoveManager m_furniture_move_manager;
		private IResetManager m_reset_manager;
		private IClearManager m_clear_manager;
		private IPublishManager m_publish_manager;
		private IGoGuildRoomManager m_go_guild_room_manager;
		private IRemovalManager m_removal_manager;
		private IPlacementFurnitureManager m_placement_manager;
		private IAllFurnitureManager m_all_furniture_manager;
		/// <summary>
		/// Belongs to the shared edit manager; it is turned off while this UI exists and turned
		/// back on in OnDestroy.
		/// </summary>
		private FurnitureControl.FurnitureSensor m_furniture_sensor;
		private IHousingStatusManager m_status_manager;

		protected FurnitureControl.FurnitureSensor furniture_sensor {
			get { return this.m_furniture_sensor;}
			set { this.m_furniture_sensor = value;}
		}

		/// <summary>
		/// Managers are public to read, so windows given this client through WindowFactory can use
		/// them. The protected setters let subclasses replace them.
		/// </summary>
		public IFurnitureWarehouseManager furniture_warehouse_manager { 
			get { return this.m_furniture_warehouse_manager; }
			protected set { this.m_furniture_warehouse_manager = value; }
		}
		public IEditManager edit_manager { 
			get { return this.m_edit_manager; }
			protected set { this.m_edit_manager = value; }
		}
		public ISelectPlacementManager select_ceiling_placement { 
			get { return this.m_select_ceiling_placement; }
			protected set { this.m_select_ceiling_placement = value; }
		}
		public ISelectPlacementManager select_wall_placement { 
			get { return this.m_select_wall_placement; }
			protected set { this.m_select_wall_placement = value; }
		}
		public IFurnitureMoveManager furniture_move_manager { 
			get { return this.m_furniture_move_manager; }
			protected set { this.m_furniture_move_manager = value; }
		}
		public IResetManager reset_manager { 
			get { return this.m_reset_manager; }
			protected set { this.m_reset_manager = value; }
		}
		public IClearManager clear_manager { 
			get { return this.m_clear_manager; }
			protected set { this.m_clear_manager = value; }
		}
		public IPublishManager publish_manager { 
			get { return this.m_publish_manager; }
			protected set { this.m_publish_manager = value; }
		}
		public IGoGuildRoomManager go_guild_room_manager { 
			get { return this.m_go_guild_room_manager; }
			protected set { this.m_go_guild_room_manager = value; }
		}
		public IRemovalManager removal_manager {
			get { return this.m_removal_manager; }
			protected set { this.m_removal_manager = value; }
		}
		public IAllFurnitureManager all_furniture_manager {
			get { return this.m_all_furniture_manager; }
			protected set { this.m_all_furniture_manager = value; }
		}

		public IHousingStatusManager status_manager {
			get { return this.m_status_manager; }
			protected set { this.m_status_manager = value; }
		}

		protected virtual void Awake() {
			// Reset here and again in OnDestroy, so the count starts from zero on both entering
			// and leaving the edit UI.
			ConnectCounter.GetInstance().ResetCount();

			var mng = GuildRoomEditManager.GetInstance();
			
			this.m_furniture_warehouse_manager = mng.warehouse_manager;
			this.m_edit_manager = mng.edit_manager;
			this.m_furniture_move_manager = mng.move_manager;
			this.m_furniture_sensor = mng.furniture_sensor;
			this.m_furniture_sensor.enabled = false;

			// This single instance is shared by the placement, reset and clear managers.
			IDefaultPatternManager pattern_manager = new DefaultPatternManager();
			// Kept private; within this class it is only handed to ResetManager.
			this.m_placement_manager = new PlacementFurnitureManager(pattern_manager);
			// Ceiling and wall get separate instances, so each keeps its own selection.
			this.m_select_ceiling_placement = new SelectPlacementManager();
			this.m_select_wall_placement = new SelectPlacementManager();

			// These constructors depend on the edit, warehouse and move managers assigned above,
			// so those assignments must come first.
			this.m_reset_manager = new ResetManager(
				this.m_placement_manager,
				this.m_edit_manager,
				this.m_furniture_warehouse_manager,
				pattern_manager,
				this.m_furniture_move_manager);
			this.m_clear_manager = new ClearManager(
				this.m_furniture_warehouse_manager, 
				this.m_edit_manager, 
				pattern_manager, 
				this.m_furniture_move_manager);
			// Receives this client and the move manager's grid_world.
			this.m_publish_manager = new PublishManager(
				this,
				this.m_edit_manager,
				this.m_furniture_move_manager.grid_world);
			this.m_go_guild_room_manager = new GoGuildRoomManager();
			this.m_removal_manager = new RemovalManager(
				this.m_edit_manager,
				this.m_furniture_move_manager,
				this.m_furniture_warehouse_manager);
			this.m_all_furniture_manager = new AllFurnitureManager(
				this.m_edit_manager,
				this.m_furniture_warehouse_manager);

			this.m_status_manager = new HousingStatusManager();

			CommonApiBase.AddDeleteUIObject(this.gameObject);
		}

		IEnumerator Start() { 
			FurnitureData furniture_data = GlobalResources.GLOBAL_RESOURCES.furnitureData;

			// The dialog appears only if loading is still pending, yet DeleteConnectDialog below
			// runs in both cases.
			if(!furniture_data.is_grid_load_finished) {
				CommonUtilBase.CreateConnectDialog();
			}

			// Polls once per frame until the grid has loaded.
			while(!furniture_data.is_grid_load_finished) {
				yield return 0;
			}

			CommonUtilBase.DeleteConnectDialog();

			// Execution resumes here only after the status update yields back, so the window below
			// is never created before it.
			yield return this.m_status_manager.UpdateHousingStatus(() => {});

			this.gameObject.transform.localPosition = Vector3.zero;

			// The client is assigned before CreateWindow, so the palette window can reach the
			// managers as soon as it is built.
			var window_factory = this.gameObject.GetComponent<WindowFactory>();
			window_factory.client = this;
			window_factory.CreateWindow((int)UiKind.GUILD_ROOM_PALETTE);
		}

		void OnDestroy() {
			// Undoes the disable from Awake.
			if(this.furniture_sensor != null) {
				this.furniture_sensor.enabled = true;
			}
			ConnectCounter.GetInstance().ResetCount();
		}
	}
}
