/// <summary>
/// One defense stage's best ranking record, matched to its master element by data_no; shown by the
/// ranking bars that take a DefenseRankingResponsePacket.
/// </summary>
[Packet(PacketType.DEFENSE_ELEMENT_PACKET_DATA_RES)]
public class DefenseElementPacketData : DefenseRankingResponsePacket
{
	public int data_no;
}
