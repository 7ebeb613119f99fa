/// <summary>
/// A reply that carries a SeatNo together with a GameConstants.TeamType.
/// </summary>
[Packet(PacketType.PACKET_TYPE_TEAM_TYPE_CHANGE_NOTIFY)]
public class TeamTypeChangeNotifyResponsePacket : ResponsePacket
{
	public SeatNo seatNo;
	public GameConstants.TeamType teamType;
}
