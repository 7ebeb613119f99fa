/*
 * Inside the Recycle namespace, a request sends an array of ExchangeItemInfo entries. It is paired
 * with a response whose Result property returns the result field unchanged. The other Recycle
 * packets use the same namespace block.
 */
namespace Recycle
{
	[Packet(PacketType.RECYCLE_EXCHAGE_ITEM_FOR_POINT_REQ, typeof(Recycle.RecycleExchageItemForPointResponsePacket))]
	public class RecycleExchageItemForPointRequestPacket : RequestPacket
	{
		public Recycle.ExchangeItemInfo[] changeItems;

		public RecycleExchageItemForPointRequestPacket()
		{
		}

		public RecycleExchageItemForPointRequestPacket(Recycle.ExchangeItemInfo[] changeItems)
		{
			this.changeItems = changeItems;
		}
	}

	[Packet(PacketType.RECYCLE_EXCHAGE_ITEM_FOR_POINT_RES)]
	public class RecycleExchageItemForPointResponsePacket : ResponsePacket
	{
		public ServerApiResult result;

		public ServerApiResult Result { get { return result; } }
	}
}
