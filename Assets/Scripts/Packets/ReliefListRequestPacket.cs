/// <summary>
/// Parameterless list request whose reply holds ReliefInfo entries. Each entry has a quest number,
/// the currentJoin and maxJoin counts, and a creator character number, plus the crossFieldNo,
/// baseFieldNo, portNo and room_uid that ReliefMoveMapRequestPacket takes.
/// </summary>
[Packet(PacketType.RELIEF_LIST_REQ, typeof(ReliefListResponsePacket))]
public class ReliefListRequestPacket : RequestPacket
{
	public ReliefListRequestPacket()
	{
	}
}

[Packet(PacketType.RELIEF_LIST_RES)]
public class ReliefListResponsePacket : ResponsePacket
{
	public class ReliefInfo
	{
		public int questNo;
		public int currentJoin;
		public int maxJoin;
		public int createCharacterNo;
		public int crossFieldNo;
		public int baseFieldNo;
		public int portNo;
		public long room_uid;
	}

	public ReliefListResponsePacket.ReliefInfo[] infoS;
}
