/*
 * Takes items out of the avatar garage. It is shaped like the put request: one InventoryType plus
 * an array of item-number and count entries. The reply carries a ServerApiResult, read through
 * Result.
 */
namespace AvatarGarage
{
	[Packet(PacketType.AVATAR_GARAGE_TAKE_OUT_ITEM_REQ, typeof(AvatarGarage.AvatarGarageTakeOutItemResponsePacket))]
	public class AvatarGarageTakeOutItemRequestPacket : RequestPacket
	{
		public InventoryType type;
		public AvatarGarage.AvatarInventoryRequestInfo[] avatarInventoryRequestInfos;

		public AvatarGarageTakeOutItemRequestPacket()
		{
		}

		/// <summary>
		/// Stores a reference to the caller's array. Editing that array afterwards changes what
		/// this request holds.
		/// </summary>
		public AvatarGarageTakeOutItemRequestPacket(InventoryType type, AvatarGarage.AvatarInventoryRequestInfo[] avatarInventoryRequestInfos)
		{
			this.type = type;
			this.avatarInventoryRequestInfos = avatarInventoryRequestInfos;
		}
	}

	[Packet(PacketType.AVATAR_GARAGE_TAKE_OUT_ITEM_RES)]
	public class AvatarGarageTakeOutItemResponsePacket : ResponsePacket
	{
		public ServerApiResult result;

		public ServerApiResult Result { get { return result; } }
	}
}
