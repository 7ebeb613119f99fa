/// <summary>
/// A random-match response holding a reserve_map_uid and a PvpRoomInfo array, infoS.
/// </summary>
[Packet(PacketType.PVP_RANDOM_MATCH_RES)]
public class PvpRandomMatchResponsePacket : ResponsePacket
{
	public long reserve_map_uid;
	public PvpRoomInfo[] infoS;
}
