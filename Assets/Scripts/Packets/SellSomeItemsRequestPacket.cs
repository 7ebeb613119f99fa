/*
 * Request and reply for selling several items at once. The request has three ways to name the
 * items: num with win, the parallel item_uids and amounts arrays, or the itemDatas list. The
 * two-argument constructor fills num and win, and the two RequestPacket builders each fill one of
 * the other two. The reply lists the sold items in SuccessSellItems next to a ServerApiResult.
 */
using System.Collections.Generic;

[Packet(PacketType.SELL_SOME_ITEMS_REQ, typeof(SellSomeItemsResponsePacket))]
public class SellSomeItemsRequestPacket : RequestPacket
{
	public byte num;
	public byte[] win;
	public long[] item_uids;
	public int[] amounts;
	public List<ItemUidAndAmount> itemDatas;

	public SellSomeItemsRequestPacket(byte num, byte[] win)
	{
		this.num = num;
		this.win = win;
	}

	public SellSomeItemsRequestPacket()
	{
	}
}

[Packet(PacketType.SELL_SOME_ITEMS_RES)]
public class SellSomeItemsResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	/// <summary>One item the server sold.</summary>
	public class SoldItem
	{
		/// <summary>Key of the item's type in constData.</summary>
		public string type;
		public int item_id;
		public int item_number;
		public long item_unique_id;
	}

	/// <summary>
	/// Starts as an empty array, so a newly built instance holds an empty list rather than null.
	/// </summary>
	public SoldItem[] SuccessSellItems = new SoldItem[0];

	public SellSomeItemsResponsePacket()
	{
	}

	public ServerApiResult Result { get { return result; } }
}
