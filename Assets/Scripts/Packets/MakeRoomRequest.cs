/// <summary>
/// Asks to make a PvP room for a mode, a sport number and a sport detail; the reply is read as
/// PvpMakeRoomResponsePacket.
/// </summary>
[Packet(PacketType.MAKE_ROOM_REQ, typeof(PvpMakeRoomResponsePacket))]
public class MakeRoomRequest : RequestPacket
{
	public PvpRoomMode pvpMode;
	public int sportNo;
	public int modeSportDetail;

	public MakeRoomRequest()
	{
	}

	public MakeRoomRequest(PvpRoomMode pvpMode, int sportNo, int modeSportDetail)
	{
		this.pvpMode = pvpMode;
		this.sportNo = sportNo;
		this.modeSportDetail = modeSportDetail;
	}
}
