/*
 * Request to get into an object by objID, answered with the same fields as the create reply: a
 * ServerApiResult exposed through Result, a SeatNo, WvWWeaponId and LifeTime.
 */
namespace WvWWeapon
{
	[Packet(PacketType.WV_W_WEAPON_GET_INTO_REQ, typeof(WvWWeapon.WvWWeaponGetIntoResponsePacket))]
	public class WvWWeaponGetIntoRequestPacket : RequestPacket
	{
		public int objID;

		public WvWWeaponGetIntoRequestPacket()
		{
		}

		public WvWWeaponGetIntoRequestPacket(int objID)
		{
			this.objID = objID;
		}
	}

	[Packet(PacketType.WV_W_WEAPON_GET_INTO_RES)]
	public class WvWWeaponGetIntoResponsePacket : ResponsePacket
	{
		public ServerApiResult result;
		public SeatNo MobSeatNo;
		public int WvWWeaponId;
		public int LifeTime;

		public ServerApiResult Result { get { return result; } }
	}
}
