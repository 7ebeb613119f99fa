/*
 * A field-less Recycle request whose response holds a single int field, RecyclePiont, and nothing
 * else.
 */
namespace Recycle
{
	[Packet(PacketType.RECYCLE_GET_INFO_REQ, typeof(Recycle.RecycleGetInfoResponsePacket))]
	public class RecycleGetInfoRequestPacket : RequestPacket
	{
		public RecycleGetInfoRequestPacket()
		{
		}
	}

	[Packet(PacketType.RECYCLE_GET_INFO_RES)]
	public class RecycleGetInfoResponsePacket : ResponsePacket
	{
		public int RecyclePiont;
	}
}
