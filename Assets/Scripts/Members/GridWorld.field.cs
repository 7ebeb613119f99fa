using System.Collections.Generic;
using UnityEngine;

/// <summary>Publishing the grid world: its blocks and the floor groups they fall into.</summary>
public partial class GridWorld
{
	/// <summary>The blocks of one grid category (GridBlock.category) and the layout id the group is saved under.</summary>
	public class FloorGroupLayout
	{
		public byte category;
		public long guid;
	}

	/// <summary>A placed block (key: the furniture uid) that can be sent to the server.</summary>
	public class PublishBlock
	{
		public long uid;
		public GridBlock block;

		/// <summary>Sends the block's cell and angle as a placement change of its furniture.</summary>
		public Coroutine Publish()
		{
			return CommonApi.GuildRoomHouseLayoutChange((ServerApiResult result) => { }, uid, GuildRoomLayoutChangeType.LAYOUT_CHANGE_PLACEMENT, Vector3.zero, block.angle, 0, 0, block.x, block.y);
		}
	}

	private List<FloorGroupLayout> m_floor_group_layouts = new List<FloorGroupLayout>();

	/// <summary>One group per grid category in use, in order of first use; a group keeps its guid while its category stays in use.</summary>
	public List<FloorGroupLayout> floor_group_layouts
	{
		get
		{
			var categories = new List<byte>();
			foreach (GridBlock block in m_blocks.Values)
			{
				if (!categories.Contains(block.category))
				{
					categories.Add(block.category);
				}
			}
			m_floor_group_layouts.RemoveAll(group => !categories.Contains(group.category));
			foreach (byte category in categories)
			{
				if (!m_floor_group_layouts.Exists(group => group.category == category))
				{
					m_floor_group_layouts.Add(new FloorGroupLayout { category = category });
				}
			}
			return m_floor_group_layouts;
		}
	}

	public int floor_group_cnt
	{
		get { return floor_group_layouts.Count; }
	}

	public int block_cnt
	{
		get { return m_blocks.Count; }
	}

	public IEnumerable<PublishBlock> blocks
	{
		get
		{
			foreach (KeyValuePair<long, GridBlock> pair in m_blocks)
			{
				yield return new PublishBlock { uid = pair.Key, block = pair.Value };
			}
		}
	}

	/// <summary>Logs the blocks (uid, cell, size, angle) when debug logging is on.</summary>
	public void DbgDisplay()
	{
		if (!GameSystemBase.EnableDebugLog)
		{
			return;
		}
		foreach (KeyValuePair<long, GridBlock> pair in m_blocks)
		{
			Debug.Log(string.Format("GridWorld block {0}: ({1}, {2}) {3}x{4} angle {5}", pair.Key, pair.Value.x, pair.Value.y, pair.Value.width, pair.Value.height, pair.Value.angle));
		}
	}
}
