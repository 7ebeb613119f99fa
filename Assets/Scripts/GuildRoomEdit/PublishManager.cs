/*
 * Saves the edited guild room to the server as a coroutine run on the supplied MonoBehaviour.
 * PublishTask first fetches the server's current layout into m_layout_infos and sends a
 * floor-block delete. It then hands the fetched item ids, in order, to the grid world's floor
 * group layouts, and lets each block publish itself. Next it sends one layout-change request per
 * ceiling/wall item and per floor item, then one per accessory of each, and finally reports OK.
 * LayoutChangePlacementRoom relies on the fetched layout to choose between a placement change and
 * a new item.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GuildRoomEdit
{
	public class PublishManager : IPublishManager
	{
		private MonoBehaviour						m_behaviour;
		private IEditManager						m_edit_manager;
		private GridWorld							m_grid_world;
		/// <summary>
		/// Starts empty so the FindIndex in LayoutChangePlacementRoom has an array to search even
		/// before a layout is fetched.
		/// </summary>
		private GuildRoomLayoutInfo[]				m_layout_infos = new GuildRoomLayoutInfo[0];
		
		public PublishManager(MonoBehaviour behaviour, 
							  IEditManager edit_manager, 
							  GridWorld grid_world)
		{
			m_behaviour = behaviour;
			m_edit_manager = edit_manager;
			m_grid_world = grid_world;
		}
		#region IPublishManager member
		/// <summary>
		/// The returned Coroutine can be yielded by the caller; dst receives OK once every request
		/// has been sent.
		/// </summary>
		public Coroutine Publish(Action<ServerApiResult> dst)
		{
			return m_behaviour.StartCoroutine(PublishTask(dst));
		}
		#endregion
		#region IEnumerator member
		public IEnumerator PublishTask(Action<ServerApiResult> dst)
		{
			int		floor_group_cnt = 0, block_cnt = 0;
			
			yield return CommonApi.GuildRoomHouseLayoutGet((GuildRoomHouseLayoutGetResponsePacket response) =>
			{
				m_layout_infos = response.info;
			});
			yield return CommonApi.GuildRoomHouseFloorBlockDelete(new Action<ServerApiResult>((ServerApiResult err) => { }));
			
			// リストップする前に消費したGuid分を古い情報から設定
			{
				// Item ids in the fetched layout's order, consumed from the front below; with ids
				// [11, 12, 13] and floor_group_cnt 2, group 0 gets 11, group 1 gets 12 and 13 is
				// left. The loop expects at least floor_group_cnt fetched entries.
				var			layout_uids = new System.Collections.Generic.List<long>(System.Array.ConvertAll<GuildRoomLayoutInfo, long>(m_layout_infos, (item) => {return item.item_unique_id;}));
				
				m_grid_world.DbgDisplay();
				floor_group_cnt			= m_grid_world.floor_group_cnt;
				block_cnt				= m_grid_world.block_cnt;
				
				for(var i = 0; i < floor_group_cnt; ++i)
				{
					m_grid_world.floor_group_layouts[i].guid = layout_uids[0];
					layout_uids.RemoveAt(0);
				}
			}
			
			// Each block's publish is awaited, then one more frame passes before the next block.
			foreach(var block in m_grid_world.blocks)
			{
				yield return block.Publish();
				yield return null;
				m_grid_world.DbgDisplay();
			}
			
			// Top-level items go first with parent_uid 0; ceiling/wall items pass their attach
			// point, floor items pass 0.
			CeilingWallPlaceInfo[]
					ceilings_walls = m_edit_manager.ceiling_wall_furnitures;
			foreach(var info in ceilings_walls)
			{
				yield return LayoutChangePlacementRoom(info.uid, info.grid_pos.x, info.grid_pos.y, info.angle, 0, (int)info.attach_point);
			}
			
			FloorPlaceInfo[]
					floors = m_edit_manager.floor_furnitures;
			foreach(var info in floors)
			{
				yield return LayoutChangePlacementRoom(info.uid, info.grid_pos.x, info.grid_pos.y, info.angle, 0, 0);
			}
			
			// A second pass over the same arrays sends accessories with their parent's grid
			// position, angle and uid, so every accessory request comes after all parent requests.
			CeilingWallPlaceInfo[]
					ceilings_walls_upper = m_edit_manager.ceiling_wall_furnitures;
			foreach(var info in ceilings_walls_upper)
			{
				foreach(var accessory in info.accessorys)
				{
					yield return LayoutChangePlacementRoom(accessory.uid, info.grid_pos.x, info.grid_pos.y, info.angle, info.uid, (int)info.attach_point);
				}
			}
			
			FloorPlaceInfo[]
					floors_upper = m_edit_manager.floor_furnitures;
			foreach(var info in floors_upper)
			{
				foreach(var accessory in info.accessorys)
				{
					yield return LayoutChangePlacementRoom(accessory.uid, info.grid_pos.x, info.grid_pos.y, info.angle, info.uid, 0);
				}
			}
			// The save is done once every piece is sent (the room edit's save menu then leaves for the room).
			dst(ServerApiResult.OK);
		}
		#endregion
		
		#region private method
		/// <summary>
		/// Sends PLACEMENT when uid is already in the fetched layout, otherwise NEW; e.g. uid 12
		/// with fetched ids [11, 12] is a placement, uid 99 is new. The grid x and y go as
		/// position1 and position2, and the vector position is always zero.
		/// </summary>
		private Coroutine LayoutChangePlacementRoom(long uid, int position1, int position2, int angle, long parent_uid, int attach_point)
		{
			var index = Array.FindIndex(m_layout_infos, (info) => info.item_unique_id == uid);
			var change_type = GuildRoomLayoutChangeType.LAYOUT_CHANGE_PLACEMENT;
			
			if(index < 0)
			{
				change_type = GuildRoomLayoutChangeType.LAYOUT_CHANGE_NEW;
			}
			
			return CommonApi.GuildRoomHouseLayoutChange(
				(ServerApiResult result) =>
				{
				},
				uid,
				change_type,
				Vector3.zero,
				angle,
				parent_uid,
				attach_point,
				position1,
				position2);
		}
		#endregion
	}
}
