/*
 * Asks for the avatar garage contents with a request that has no fields. The reply carries a
 * Result code, the stored items as InventoryListResponsePacket.Bag entries, a capacity and an
 * AvatarItem list.
 */
namespace AvatarGarage
{
	[Packet(PacketType.AVATAR_GARAGE_GET_INFO_REQ, typeof(AvatarGarage.AvatarGarageGetInfoResponsePacket))]
	public class AvatarGarageGetInfoRequestPacket : RequestPacket
	{
		public AvatarGarageGetInfoRequestPacket()
		{
		}
	}

	[Packet(PacketType.AVATAR_GARAGE_GET_INFO_RES)]
	public class AvatarGarageGetInfoResponsePacket : ResponsePacket
	{
		/// <summary>
		/// Success is the only named value, so result can be compared only against Success by name.
		/// </summary>
		public enum Result
		{
			Success,
		}

		public Result result;
		public InventoryListResponsePacket.Bag[] GarageItems;
		public int Capacity;
		public AvatarItem[] list;
	}
}
