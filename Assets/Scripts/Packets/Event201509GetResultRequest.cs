/// <summary>
/// Empty request whose reply holds the caller's own rank entry and an array of other entries; both
/// entry types carry rank, name, level and kill count.
/// </summary>
[Packet(PacketType.EVENT201509_GET_RESULT_REQ, typeof(Event201509GetResultResponse))]
public class Event201509GetResultRequest : RequestPacket
{
	public Event201509GetResultRequest()
	{
	}
}

[Packet(PacketType.EVENT201509_GET_RESULT_RES)]
public class Event201509GetResultResponse : ResponsePacket
{
	public class InfoSData
	{
		public int rank;
		public string name;
		public int level;
		public int kill_cnt;
	}

	public class MyInfoData
	{
		public int rank;
		public string name;
		public int level;
		public int kill_cnt;
	}

	public MyInfoData myInfo;
	public InfoSData[] InfoS;
}
