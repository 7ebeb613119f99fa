/// <summary>
/// Request carrying the same four location fields as ReliefListResponsePacket.ReliefInfo:
/// crossFieldNo, baseFieldNo, portNo and room_uid. Its paired reply has no fields.
/// </summary>
[Packet(PacketType.RELIEF_MOVE_MAP_REQ, typeof(ReliefMoveMapResponsePacket))]
public class ReliefMoveMapRequestPacket : RequestPacket
{
	public int crossFieldNo;
	public int baseFieldNo;
	public int portNo;
	public long room_uid;

	public ReliefMoveMapRequestPacket()
	{
	}

	/// <summary>
	/// Takes the values in the order ReliefInfo declares them, with room_uid the only long.
	/// </summary>
	public ReliefMoveMapRequestPacket(int crossFieldNo, int baseFieldNo, int portNo, long room_uid)
	{
		this.crossFieldNo = crossFieldNo;
		this.baseFieldNo = baseFieldNo;
		this.portNo = portNo;
		this.room_uid = room_uid;
	}
}

[Packet(PacketType.RELIEF_MOVE_MAP_RES)]
public class ReliefMoveMapResponsePacket : ResponsePacket
{
}
