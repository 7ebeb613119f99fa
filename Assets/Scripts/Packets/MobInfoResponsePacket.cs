/// <summary>
/// Mob status message tagged PACKET_TYPE_MOBINFO with no response type; teamType, hp_rate_100 and
/// level are nullable, so each can be null.
/// </summary>
[Packet(PacketType.PACKET_TYPE_MOBINFO)]
public class MobInfoResponsePacket : ResponsePacket
{
	public GameConstants.TeamType? teamType;
	public int actionNo;
	public SeatNo inSeatNumber;
	public SeatNo playerSummonerSeatNo;
	public int? hp_rate_100;
	public int inMonsterNumber;
	public int WvWObjectNo;
	public float moveSpeed;
	public float attackSpeed;
	public float castSpeed;
	public int? level;
}
