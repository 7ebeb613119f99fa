/*
 * Sends a request with no fields under AVATAR_GARAGE_MOVE_FROM_SHOP_REQ. The reply gives a
 * ServerApiResult, exposed read-only through Result, and an int SuccessCount.
 */
namespace AvatarGarage
{
	[Packet(PacketType.AVATAR_GARAGE_MOVE_FROM_SHOP_REQ, typeof(AvatarGarage.AvatarGarageMoveFromShopResponsePacket))]
	public class AvatarGarageMoveFromShopRequestPacket : RequestPacket
	{
		public AvatarGarageMoveFromShopRequestPacket()
		{
		}
	}

	[Packet(PacketType.AVATAR_GARAGE_MOVE_FROM_SHOP_RES)]
	public class AvatarGarageMoveFromShopResponsePacket : ResponsePacket
	{
		public ServerApiResult result;
		public int SuccessCount;

		/// <summary>
		/// A read-only view of the public result field, which can still be written directly.
		/// </summary>
		public ServerApiResult Result { get { return result; } }
	}
}
