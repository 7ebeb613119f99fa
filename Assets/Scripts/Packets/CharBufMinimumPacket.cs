/// <summary>
/// An incoming buff packet under PACKET_TYPE_CHRBUF_MIN. It holds six float pairs, each a value and
/// its remaining time, for speed, attack speed, cast speed, hide, weapon and armor.
/// </summary>
[Packet(PacketType.PACKET_TYPE_CHRBUF_MIN)]
public class CharBufMinimumPacket : ResponsePacket
{
	/// <summary>
	/// A subset of CharBufPacket.InfoData without the cool, charge, range and collision pairs.
	/// </summary>
	public class InfoData
	{
		public float speed_val;
		public float speed_restTime;
		public float attackSpeed_val;
		public float attackSpeed_restTime;
		public float castSpeed_val;
		public float castSpeed_restTime;
		public float hide_walkRate;
		public float hide_restTime;
		public float weaponRate_val;
		public float weaponRate_restTime;
		public float armorRate_val;
		public float armorRate_restTime;
	}

	public InfoData info;
}
