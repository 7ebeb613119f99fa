/*
 * Weapon creation request carrying createWeaponID, and a response returning a ServerApiResult with
 * a SeatNo, WvWWeaponId and LifeTime, the result exposed read-only through Result.
 */
namespace WvWWeapon
{
	[Packet(PacketType.WV_W_WEAPON_CREATE_REQ, typeof(WvWWeapon.WvWWeaponCreateResponsePacket))]
	public class WvWWeaponCreateRequestPacket : RequestPacket
	{
		public int createWeaponID;

		public WvWWeaponCreateRequestPacket()
		{
		}

		public WvWWeaponCreateRequestPacket(int createWeaponID)
		{
			this.createWeaponID = createWeaponID;
		}
	}

	[Packet(PacketType.WV_W_WEAPON_CREATE_RES)]
	public class WvWWeaponCreateResponsePacket : ResponsePacket
	{
		public ServerApiResult result;
		public SeatNo MobSeatNo;
		public int WvWWeaponId;
		public int LifeTime;

		public ServerApiResult Result { get { return result; } }
	}
}
