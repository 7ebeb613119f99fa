using System.Collections.Generic;
using UnityEngine;

/// <summary>Publishing the grid world: its blocks and its floor groups.</summary>
public partial class GridWorld
{
	/// <summary>A floor group and the layout id it is saved under.</summary>
	public class FloorGroupLayout
	{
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

	/// <summary>
	/// The floor groups of the room's saved floor, each under a layout id of the old layout (the save gives them those ids
	/// back); the edit places furniture only, so it makes none.
	/// </summary>
	public List<FloorGroupLayout> floor_group_layouts { get; } = new List<FloorGroupLayout>();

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
