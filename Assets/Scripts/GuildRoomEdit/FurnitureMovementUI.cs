/*
 * Runs the screen for moving one guild room furniture piece. MovementSrart finds the piece's
 * object already on the floor, or loads and spawns its prefab. It hands that object to the move
 * manager and points the camera at it. Each frame the move manager is updated and the OK or NG
 * sprite is shown. The placement button commits the move. The cancel button or back key asks for
 * confirmation first. Either ending calls the callback with true or false, destroys the panel and
 * returns the camera to the player. Grid3DConverter turns grid cells into world positions on the
 * XZ plane.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GuildRoomEdit
{
	public class FurnitureMovementUI : UiPanelControl
	{
		[SerializeField]
		private GameObject m_placement_button;
		[SerializeField]
		private GameObject m_cancel_button;
		[SerializeField]
		private UISprite m_placement_ok_sprite;
		[SerializeField]
		private UISprite m_placement_ng_sprite;
		[SerializeField]
		private Vector2 m_ok_button_position;
		[SerializeField]
		private Vector2 m_cancel_button_position;

		/// <summary>
		/// Set by MovementSrartTask and called with true after a placement, or with false after a
		/// confirmed cancel.
		/// </summary>
		private System.Action<bool> m_call_back;
		/// <summary>
		/// Null until MovementSrartTask runs, so Update does nothing between Create and
		/// MovementSrart.
		/// </summary>
		private IFurnitureMoveManager m_move_manager;

		/// <summary>
		/// While this dialog exists, placement clicks and further back key presses are ignored.
		/// </summary>
		private YesNoWindowWithMultiMessage m_cancel_dialog = null;

		/// <summary>
		/// Spawns the panel under the UI root; the caller must then call MovementSrart to give it a
		/// furniture piece.
		/// </summary>
		public static FurnitureMovementUI Create()
		{
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "FurnitureMovementUI", false).GetComponent<FurnitureMovementUI>();
		}

		private void Start()
		{
			float ui_width = GameSystemBase.UIRootWidth;
			float ui_height = GameSystemBase.UIRootHeight;

			Vector3 local_position;
			local_position = m_placement_button.transform.localPosition;
			// Offsets count from the bottom-right corner (width/2, -height/2); with a 1280x720
			// root and offset (-100, 80) the button lands at (540, -280).
			local_position.x = ui_width * 0.5f + m_ok_button_position.x;
			local_position.y = -ui_height * 0.5f + m_ok_button_position.y;
			m_placement_button.transform.localPosition = local_position;

			local_position = m_cancel_button.transform.localPosition;
			local_position.x = ui_width * 0.5f + m_cancel_button_position.x;
			local_position.y = -ui_height * 0.5f + m_cancel_button_position.y;
			m_cancel_button.transform.localPosition = local_position;
		}

		private void Update()
		{
			if( m_move_manager == null )
			{
				return;
			}
			// The manager updates before CanPlacement is read, so the sprites match this frame's
			// position.
			m_move_manager.Update();
			bool can_placement = m_move_manager.CanPlacement();
			// Exactly one of the OK and NG sprites is visible at a time.
			m_placement_ok_sprite.gameObject.SetActive(can_placement);
			m_placement_ng_sprite.gameObject.SetActive(!can_placement);
		}

		public void MovementSrart(Action<bool> dst,GuildRoom.Furniture furniture ,IEditManager edit_manager, IFurnitureMoveManager move_manager)
		{
			// Run as a coroutine because the prefab may have to be loaded from an asset bundle
			// first.
			StartCoroutine(MovementSrartTask(dst,furniture, edit_manager, move_manager));
		}

		private IEnumerator MovementSrartTask(Action<bool> dst,GuildRoom.Furniture furniture, IEditManager edit_manager, IFurnitureMoveManager move_manager)
		{
			m_call_back = dst;
			m_move_manager = move_manager;
			// An object already on the floor is reused; a spawned copy is used only when none
			// exists.
			var floorFurnitureObject = edit_manager.GetFloorFurnitureObject(furniture.uid);

			if (floorFurnitureObject != null)
			{
				PlayerController.inst.is_camera_man = true;
				PlayerCamera.inst.SetTarget(floorFurnitureObject.transform);
				UIManager.playerControlPad.directionJoystick.Visible = true;
				UIManager.playerControlPad.CameraControlPadVisible = true;
				move_manager.MovementSrart(furniture, floorFurnitureObject);
			}
			else
			{
				var furniture_element = furniture.furniture_element;
				if(furniture_element != null)
				{
					UnityEngine.Object prefab = null;
					// Waits for the load; the callback drops the asset if this panel's GameObject
					// was destroyed meanwhile, so nothing is spawned for a closed panel.
					yield return AssetBundleManager.LoadResourceStart(
						// ロードが終わったら実行
						(resource_path, asset) => {
							prefab = asset;
							if( !gameObject )
							{
								prefab = null;
							}
						},
						furniture_element.resource_path,
						AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL
					);
					// If the load yields nothing or furniture_element is null, the move manager is
					// never started and Update stays idle.
					if (prefab != null )
					{
						var spawnedObject = GameObject.Instantiate(prefab) as GameObject;
						PlayerController.inst.is_camera_man = true;
						PlayerCamera.inst.SetTarget(spawnedObject.transform);
						UIManager.playerControlPad.directionJoystick.Visible = true;
						UIManager.playerControlPad.CameraControlPadVisible = true;
						move_manager.MovementSrart(furniture, spawnedObject);
					}
				}
			}
		}

		public override void OnChildClick(GameObject component)
		{
			// Placement goes ahead only when no confirmation dialog exists and CanPlacement is
			// true.
			if( component == m_placement_button && m_cancel_dialog == null )
			{
				if(m_move_manager.CanPlacement())
				{
					m_move_manager.PlacementFurniture();
					// Destroy takes effect at the end of the frame, so the camera and control pad
					// lines below still run.
					m_call_back(true);
					Destroy(gameObject);
					PlayerController.inst.is_camera_man = false;
					PlayerCamera.inst.SetTarget(PlayerController.inst.transform);
					UIManager.playerControlPad.directionJoystick.Visible = false;
					UIManager.playerControlPad.CameraControlPadVisible = false;
				}
			}
			else if( component == m_cancel_button )
			{
				// Only a yes answer cancels and closes; a no answer leaves the move in progress.
				m_cancel_dialog = YesNoWindowWithMultiMessage.Create(
				(bool result) =>
				{
					if( result )
					{
						m_move_manager.PlacementCancel();
						m_call_back(false);
						Destroy(gameObject);
						PlayerController.inst.is_camera_man = false;
						PlayerCamera.inst.SetTarget(PlayerController.inst.transform);
						UIManager.playerControlPad.directionJoystick.Visible = false;
						UIManager.playerControlPad.CameraControlPadVisible = false;
					}
				},
				StringTable.GetStringTable(StringTable.TableData.World_Guild_UI88),
				StringTable.GetStringTable(StringTable.TableData.World_Guild_UI89),
				StringTable.GetStringTable(StringTable.TableData.World_Guild_UI88),
				StringTable.GetStringTable(StringTable.TableData.GameSystem_UICom_Yes)
				);
			}
		}

		public override void OnBackKey()
		{
			// Stops a second dialog being stacked on the first.
			if( m_cancel_dialog )
			{
				return;
			}
			m_cancel_dialog = YesNoWindowWithMultiMessage.Create(
			(bool result) =>
			{
				if( result )
				{
					m_move_manager.PlacementCancel();
					m_call_back(false);
					Destroy(gameObject);
					PlayerController.inst.is_camera_man = false;
					PlayerCamera.inst.SetTarget(PlayerController.inst.transform);
					UIManager.playerControlPad.directionJoystick.Visible = false;
					UIManager.playerControlPad.CameraControlPadVisible = false;
				}
			},
			StringTable.GetStringTable(StringTable.TableData.World_Guild_UI88),
			StringTable.GetStringTable(StringTable.TableData.World_Guild_UI89),
			StringTable.GetStringTable(StringTable.TableData.World_Guild_UI88),
			StringTable.GetStringTable(StringTable.TableData.GameSystem_UICom_Yes)
			);
		}

		void OnDestroy()
		{
			// Runs however the panel is destroyed, so the camera always returns to the player;
			// control pad visibility is not reset here.
			PlayerController.inst.is_camera_man = false;
			PlayerCamera.inst.SetTarget(PlayerController.inst.transform);
		}
	}
}

/// <summary>
/// Every setter must be called before GetPosition, which reads the grid world, first cell and cell
/// size.
/// </summary>
public class Grid3DConverter 
{
	private GridWorld m_grid_world = null;
	private Vector3 m_first_gird_position = new Vector3();
	private float m_grid_size = 0;

	public GridWorld grid_world { set { m_grid_world = value; } }
	public Vector3 first_gird_position { set { m_first_gird_position = value; } }
	public float grid_size { get { return m_grid_size; } set { m_grid_size = value; } }

	public Vector3 GetPosition(GridBlock grid_block)
	{
		return GetPosition(grid_block.x, grid_block.y);
	}

	public Vector3 GetPosition(int x, int y)
	{
		int grid_x, grid_y;
		// Grid x grows along +x and grid y along -z; with the first cell at (0,0,0), size 2 and
		// indices (3,1), the result is (6,0,-2).
		m_grid_world.GetGridXYIndex(x, y, out grid_x, out grid_y);
		Vector3 position = m_first_gird_position;
		position.x += m_grid_size * grid_x;
		position.z -= m_grid_size * grid_y;
		return position;
	}

	public Vector3 GetCenterLocalPosition(GridBlock grid_block)
	{
		float width = grid_block.width;
		float height	= grid_block.height;
		return GetCenterLocalPosition(width, height);

	}

	public Vector3 GetCenterLocalPosition(float width, float height)
	{
		// Offset from a block's corner to its centre, in the same units as width and height; a 3
		// by 2 block gives (1.5, 0, -1).
		return new Vector3(width / 2f, 0, -height / 2f);
	}
}
