/// <summary>
/// Lists deleted characters, each with a name, number, feature number, reincarnation count and
/// level. The reply also carries three counts: the character maximum, enabled slots and current
/// characters.
/// </summary>
[Packet(PacketType.DELETE_CHR_LIST_REQ, typeof(DeleteChrListResponse))]
public class DeleteChrListRequest : RequestPacket
{
	public DeleteChrListRequest()
	{
	}
}

[Packet(PacketType.DELETE_CHR_LIST_RES)]
public class DeleteChrListResponse : ResponsePacket
{
	public class DeleteCharacterInfo
	{
		public string name;
		public int number;
		public long feature_no;
		public int reincarnationCount;
		public int level;
	}

	public DeleteChrListResponse.DeleteCharacterInfo[] characterInfo;
	public int characterMax;
	public int characterEnableNum;
	public int characterNum;
}
