/*
 * Lets the player move one piece of furniture over a grid floor with the analog stick, rotate it
 * by tapping it, and then either commit or undo the move. The constructor sizes a GridWorld from
 * const data and links it to a Grid3DConverter and the scene's GridMoveController.
 * AddFloorPlaceInfo registers pieces already on the floor as blocks, so moves can test walls and
 * overlaps against them. A move begins with MovementSrart, runs through Update once per frame, and
 * ends with PlacementFurniture or PlacementCancel. edit_manager must be set before MovementSrart,
 * because that method and both end paths call it.
 */
using System;
using System.Globalization;
using GuildRoom;
using UnityEngine;

namespace  GuildRoomEdit
{
	// 家具配置から動かすのを管理するマネージャー
	public class FurnitureMoveManager : IFurnitureMoveManager
	{
		// 操作コントローラー
		private GridMoveController m_controller 	= null;
		// 設置情報
		private FloorPlaceInfo m_place_info 		= new FloorPlaceInfo();
		// 編集管理
		private IEditManager m_edit_manager			= null;
		// 元いた場所から何マス移動したか保持
		private Vector3 m_velocity					= Vector3.zero;
		// ワールドマップ
		private GridWorld m_world					= new GridWorld();
		// 座標変換マネージャー
		private Grid3DConverter m_3d_converter 		= new Grid3DConverter();

		// コンストラクタ
		public FurnitureMoveManager()
		{
			m_controller 					= GridMoveController.Find();
			m_controller.converter 			= m_3d_converter;
			m_controller.grid_visible 		= false;
			m_3d_converter.grid_world 	= m_world;

			// When the entry is missing, the floor defaults to 24 by 32 cells of size 1.0.
			// int.TryParse and float.TryParse write 0 when they fail, so an entry that is present
			// but unreadable gives 0 rather than the default.
			var	const_element	= GlobalResources.GLOBAL_RESOURCES.constData.Find(Module.gwp<string>(1029157943u));
			int num_w			= 24;
			int num_h			= 32;
			float grid_size		= 1.0f;
			if (const_element != null)
			{
				int.TryParse(const_element.value[0], out num_w);
				int.TryParse(const_element.value[1], out num_h);
				float.TryParse(const_element.value[2], NumberStyles.Float, CultureInfo.InvariantCulture, out grid_size);
			}

			// Bounds are centred on the origin, and C# division truncates toward zero. For a width
			// of 24, left is -12 and right is 12, and the even-width step below lowers right to
			// 11, giving 24 columns from -12 to 11. For a width of 5, the range is -2 to 2.
			int left	= -num_w / 2;
			int right	= -left;
			int top		= -num_h / 2;
			int bottom  = -top;
			// Wな値
			if (num_w % 2 == 0)
			{
				right--;
			}
			// Hな値
			if (num_h % 2 == 0)
			{
				bottom--;
			}

			m_world.field_left		= left;
			m_world.field_right		= right;
			m_world.field_top		= top;
			m_world.field_bottom	= bottom;

			// This entry gives the world position of the first grid cell. Any component that is
			// missing or unreadable stays 0.
			const_element 				= GlobalResources.GLOBAL_RESOURCES.constData.Find(Module.gwm<string>(1630634326u));
			var offset_pos		= new Vector3();
			if (const_element != null)
			{
				float.TryParse(const_element.value[0], NumberStyles.Float, CultureInfo.InvariantCulture, out offset_pos.x);
				float.TryParse(const_element.value[1], NumberStyles.Float, CultureInfo.InvariantCulture, out offset_pos.y);
				float.TryParse(const_element.value[2], NumberStyles.Float, CultureInfo.InvariantCulture, out offset_pos.z);
			}
			m_3d_converter.grid_size 		= grid_size;
			m_3d_converter.first_gird_position = offset_pos;
		}

		// 編集管理のセッター
		public IEditManager edit_manager
		{
			set { m_edit_manager = value; }
		}
		// グリッドのworld
		public GridWorld grid_world { get { return m_world; } }
		// 座標変換マネージャー
		public Grid3DConverter converter { get { return m_3d_converter; } }

		/// <summary>
		/// Turns a saved floor placement into a block keyed by the furniture uid, with placement_z
		/// stored as the block's y. Furniture without an element keeps a one-cell grid and no
		/// category.
		/// </summary>
		public void AddFloorPlaceInfo(FloorPlaceInfo place_info)
		{
			FurnitureElement furniture_element	= place_info.furniture.furniture_element;
			GridBlock        grid_block			= new GridBlock();
			grid_block.grids                    = new bool[][]{new bool[1]};
			grid_block.angle                    = place_info.angle;
			grid_block.x                        = place_info.placement_x;
			grid_block.y                        = place_info.placement_z;
			if (furniture_element != null)
			{
				grid_block.grids 				= furniture_element.grid;
				grid_block.category				= furniture_element.grid_category;
			}

			m_world.AddBlock(place_info.furniture.uid, grid_block);
		}

		/// <summary>
		/// New furniture with no block yet gets a block whose x and y come from the one-cell grid,
		/// before the element's grid replaces that grid. Furniture that already has a block reuses
		/// its FurnitureObject component if one exists, and otherwise gets a new one.
		/// </summary>
		public void MovementSrart(Furniture furniture, GameObject display_object)
		{
			FurnitureObject placement_fourniture	= null;
			GridBlock grid_block			= m_world.GetBlock(furniture.uid);
			if (grid_block == null)
			{
				grid_block 					= new GridBlock();
				grid_block.grids 			= new bool[][]{new bool[1]};
				grid_block.x 				= -grid_block.width / 2;
				grid_block.y = -grid_block.height / 2;
				FurnitureElement furniture_element	= furniture.furniture_element;
				if (furniture_element != null)
				{
					grid_block.grids = furniture_element.grid;
					grid_block.category = furniture_element.grid_category;
				}
			}
			else
			{
				placement_fourniture = display_object.GetComponent<FurnitureObject>();
			}
			if (placement_fourniture == null)
			{
				placement_fourniture = display_object.AddComponent<FurnitureObject>();
			}
			placement_fourniture.furniture = furniture;
			placement_fourniture.SetCollider();
			// Clears the fractional movement left over from the previous move.
			m_velocity = Vector3.zero;
			m_controller.grid_visible    = true;
			m_controller.Init(display_object, grid_block);
			m_controller.display_object_y = 1;

			var	furniture_place = m_edit_manager.GetFloorFurniture(furniture.uid);
			// Records the starting position for PlacementCancel. If the edit manager has a saved
			// placement, its angle replaces the block's angle.
			m_place_info = new FloorPlaceInfo
			{
				furniture = furniture,
				placement_x 	= grid_block.x,
				placement_z 	= grid_block.y,
				angle			= grid_block.angle
			};

			if (furniture_place != null)
			{
				this.m_place_info.angle = furniture_place.angle;
			}
		}

		public bool CanPlacement()
		{
			// Placement is allowed only when IsOverWall reports no overflow on either axis and the
			// block overlaps nothing.
			return m_world.IsOverWall(m_controller.grid_block, 0, 0) > 0 ? false : !m_world.IsOverlapping(m_controller.grid_block);
		}

		// 設置する
		public void PlacementFurniture()
		{
			// The committed position and angle come from the controller's current block, not from
			// the snapshot taken at the start.
			var placement_info = new FloorPlaceInfo
			{
				furniture 		= m_place_info.furniture,
				placement_x		= m_controller.grid_block.x,
				placement_z		= m_controller.grid_block.y,
				angle			= m_controller.angle
			};

			m_edit_manager.PlacementFloorFurniture(placement_info, m_controller.display_object);
			m_world.AddBlock(m_place_info.furniture.uid, m_controller.grid_block);

			m_controller.grid_visible = false;
		}

		// キャンセルの処理
		public void PlacementCancel()
		{
			// Furniture that was already placed has its world block reset to the snapshot and is
			// placed again from its saved info. Furniture that was never placed has its display
			// object destroyed.
			var furniture_place		= m_edit_manager.GetFloorFurniture(m_place_info.furniture.uid);
			if (furniture_place != null)
			{
				GridBlock place_block	= m_world.GetBlock(m_place_info.furniture.uid);
				if (place_block != null)
				{
					place_block.angle       = m_place_info.angle;
					place_block.x           = m_place_info.placement_x;
					place_block.y           = m_place_info.placement_z;
					m_edit_manager.PlacementFloorFurniture(furniture_place, m_controller.display_object);
				}
			}
			else
			{
				UnityEngine.Object.Destroy(m_controller.display_object);
			}
			m_controller.grid_visible = false;
		}

		public void Remove(long uid)
		{
			m_world.RemoveBlock(uid);
		}

		public void Clear()
		{
			m_world.Clear();
		}

		public void Update()
		{
			Vector2 value = Vector2.zero;
			// アナログの値
			value = TouchButtonManager.GetAnalogData(0);

			// カメラから見た座標
			Vector3 vec		= Camera.main.transform.forward;
			vec.y			= 0;       // 念のためｙ成分をゼロにする
			vec.Normalize();           // 念のため正規化（やらなくてもいいと思うが）
			Vector3 side	= Camera.main.transform.right;
			side.y			= 0.0f;     // 念のためｙ成分をゼロにする
			side.Normalize();           // 念のため正規化（やらなくてもいいと思うが）

			Vector3 velocity = vec * value.y + side * value.x;

			// Each world axis below 0.3 is zeroed as a dead zone.
			if (Mathf.Abs(velocity.x) < 0.3f)
			{
				velocity.x = 0;
			}

			if (Mathf.Abs(velocity.z) < 0.3f)
			{
				velocity.z = 0;
			}
			
			// Full stick deflection adds about 5 cells per second. The z sign is flipped before
			// the value is added to the total.
			velocity *= 5f * Time.deltaTime;
			velocity.z *= -1;
			m_velocity += velocity;

			// Whole cells are taken by truncation and the fraction stays in the total. For
			// example, 1.3 moves one cell and keeps 0.3. Bit 1 of IsOverWall blocks x and bit 2
			// blocks z, so a result of 2 keeps the x step and zeroes the z step.
			int x_velocity = (int) (m_velocity.x);
			int z_velocity = (int) (m_velocity.z);
			int over_wall = m_world.IsOverWall(m_controller.grid_block, x_velocity, z_velocity);
			x_velocity *= (1 - (over_wall & 1));
			z_velocity *= (1 - ((over_wall & 2) >> 1));
			m_controller.Move(x_velocity, z_velocity);
			m_velocity.x -= x_velocity;
			m_velocity.z -= z_velocity;
			// When no input gets past the dead zone, the leftover fraction is thrown away so the
			// piece does not step later on its own.
			if (velocity.sqrMagnitude == 0f)
			{
				m_velocity = Vector3.zero;
			}

			if (!TapManager.GetTapPosition(out value))
			{
				return;
			}

			// Casts the tap ray up to 50 units. Only a hit on the moving object itself rotates it.
			RaycastHit[] hit_list = Physics.RaycastAll(Camera.main.ScreenPointToRay(new Vector3(value.x, value.y, 0f)), 50);

			int i = 0;
			while (i < hit_list.Length)
			{
				RaycastHit hit;
				hit = hit_list[i];
				if (hit.transform != null && hit.transform == m_controller.display_object.transform)
				{
					// 回転
					m_controller.Rotate90();

					// 本体と壁の衝突判定
					if (m_world.IsOverWall(m_controller.grid_block, out x_velocity, out z_velocity))
					{
						// If the rotated block crosses a wall, it is shifted back by the negated
						// amounts that IsOverWall reports.
						m_controller.Move(-x_velocity, -z_velocity);
					}
					break;
				}
				i++;
			}
		}
	}
}
