/*
 * Payload-free get-out request whose paired response declares no fields of its own beyond
 * ResponsePacket.
 */
namespace WvWWeapon
{
	[Packet(PacketType.WV_W_WEAPON_GET_OUT_REQ, typeof(WvWWeapon.WvWWeaponGetOutResponsePacket))]
	public class WvWWeaponGetOutRequestPacket : RequestPacket
	{
		public WvWWeaponGetOutRequestPacket()
		{
		}
	}

	[Packet(PacketType.WV_W_WEAPON_GET_OUT_RES)]
	public class WvWWeaponGetOutResponsePacket : ResponsePacket
	{
	}
}
