/*
 * Bundles several creations of one recipe into one request. The constructor fixes the mode and
 * recipe, then each Add call appends one Entry of cost items, special cost items, lock flag and
 * rewrite items. The List import serves entries.
 */
using System.Collections.Generic;

[Packet(PacketType.CREATIN_LIST_REQ, typeof(CreationListResponsePacket))]
public class CreatinListRequest : RequestPacket
{
	public enum CreationMode
	{
		/// <summary>
		/// This is the only mode, with value 0, so a request built with the empty constructor
		/// already uses it.
		/// </summary>
		CREATION_GRD,
	}

	public class Entry
	{
		public long[] cost_item_uidS;
		public MinimumItemInfo[] spc_cost_itemS;
		public bool ignore_lock;
		public int[] rewrite_items;
	}

	public CreatinListRequest.CreationMode creationMode;
	public int recipe_no;
	public List<Entry> entries = new List<Entry>();

	public CreatinListRequest()
	{
	}

	public CreatinListRequest(CreatinListRequest.CreationMode creationMode, int recipe_no)
	{
		this.creationMode = creationMode;
		this.recipe_no = recipe_no;
	}

	/// <summary>
	/// Adds one creation to the batch, with the same cost arguments as a single CreatinRequest.
	/// </summary>
	public void Add(long[] cost_item_uidS, MinimumItemInfo[] spc_cost_itemS, bool ignore_lock, int[] rewrite_items)
	{
		// Stores the arrays as given, nulls included; two calls with the same arrays produce two
		// entries.
		entries.Add(new Entry { cost_item_uidS = cost_item_uidS, spc_cost_itemS = spc_cost_itemS, ignore_lock = ignore_lock, rewrite_items = rewrite_items });
	}
}
