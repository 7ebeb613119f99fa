/*
 * Moves items into the avatar garage. The request names one InventoryType and lists
 * AvatarInventoryRequestInfo entries, each an item unique number and a count. The reply carries
 * only a ServerApiResult, read through Result.
 */
namespace AvatarGarage
{
	[Packet(PacketType.AVATAR_GARAGE_PUT_ITEM_REQ, typeof(AvatarGarage.AvatarGaragePutItemResponsePacket))]
	public class AvatarGaragePutItemRequestPacket : RequestPacket
	{
		public InventoryType type;
		public AvatarGarage.AvatarInventoryRequestInfo[] avatarInventoryRequestInfos;

		public AvatarGaragePutItemRequestPacket()
		{
		}

		/// <summary>
		/// Keeps the caller's array itself, not a copy, so later changes to that array show up in
		/// this request.
		/// </summary>
		public AvatarGaragePutItemRequestPacket(InventoryType type, AvatarGarage.AvatarInventoryRequestInfo[] avatarInventoryRequestInfos)
		{
			this.type = type;
			this.avatarInventoryRequestInfos = avatarInventoryRequestInfos;
		}
	}

	[Packet(PacketType.AVATAR_GARAGE_PUT_ITEM_RES)]
	public class AvatarGaragePutItemResponsePacket : ResponsePacket
	{
		public ServerApiResult result;

		public ServerApiResult Result { get { return result; } }
	}
}
