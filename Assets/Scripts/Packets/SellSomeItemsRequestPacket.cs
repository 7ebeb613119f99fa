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
	public int SuccessSellItems;

	public SellSomeItemsResponsePacket()
	{
	}

	public ServerApiResult Result { get { return result; } }
}
