/*
 * A Recycle request sending a shopItemID and a byte tradeCount, so a trade count can only range
 * from 0 to 255, and an int count must be cast explicitly before it is passed. The response
 * exposes its ServerApiResult through the Result property.
 */
namespace Recycle
{
	[Packet(PacketType.RECYCLE_EXCHAGE_POINT_FOR_ITEM_REQ, typeof(Recycle.RecycleExchagePointForItemResponsePacket))]
	public class RecycleExchagePointForItemRequestPacket : RequestPacket
	{
		public int shopItemID;
		public byte tradeCount;

		public RecycleExchagePointForItemRequestPacket()
		{
		}

		public RecycleExchagePointForItemRequestPacket(int shopItemID, byte tradeCount)
		{
			this.shopItemID = shopItemID;
			this.tradeCount = tradeCount;
		}
	}

	[Packet(PacketType.RECYCLE_EXCHAGE_POINT_FOR_ITEM_RES)]
	public class RecycleExchagePointForItemResponsePacket : ResponsePacket
	{
		public ServerApiResult result;

		public ServerApiResult Result { get { return result; } }
	}
}
