/// <summary>
/// An incoming buff packet under PACKET_TYPE_CHRBUF. It holds ten float pairs, each a value and its
/// remaining time. Beside the six in CharBufMinimumPacket, it adds cool speed, charge speed, range
/// rate and collision rate.
/// </summary>
[Packet(PacketType.PACKET_TYPE_CHRBUF)]
public class CharBufPacket : ResponsePacket
{
	public class InfoData
	{
		public float speed_val;
		public float speed_restTime;
		public float attackSpeed_val;
		public float attackSpeed_restTime;
		public float castSpeed_val;
		public float castSpeed_restTime;
		public float coolSpeed_val;
		public float coolSpeed_restTime;
		/// <summary>
		/// hide pairs a walk rate with its remaining time, where the other pairs use a _val field.
		/// </summary>
		public float hide_walkRate;
		public float hide_restTime;
		public float chargeSpeed_val;
		public float chargeSpeed_restTime;
		public float rangeRate_val;
		public float rangeRate_restTime;
		public float collisionRate_val;
		public float collisionRate_restTime;
		public float weaponRate_val;
		public float weaponRate_restTime;
		public float armorRate_val;
		public float armorRate_restTime;
	}

	public InfoData info;
}
