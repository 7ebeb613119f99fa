/// <summary>
/// Asks for nearby characters; the reply lists each one's seat, player number, name, level and job
/// number, and its accessors never hand callers a null list.
/// </summary>
[Packet(PacketType.NEAR_CHARACTER_INFO_REQ, typeof(NearCharacterInfoResponse))]
public class NearCharacterInfoRequest : RequestPacket
{
	public NearCharacterInfoRequest()
	{
	}
}

[Packet(PacketType.NEAR_CHARACTER_INFO_RES)]
public class NearCharacterInfoResponse : ResponsePacket
{
	/// <summary>The characters as the server API tasks read them.</summary>
	public NearCharacterInfo[] infoS { get { return GetInfos(); } }

	public class NearCharacterInfo
	{
		public SeatNo seat_no;
		public int player_no;
		public string name;
		public int level;
		public int job_no;
	}

	public NearCharacterInfo[] infos;


	public NearCharacterInfo[] GetInfos()
	{
		// A missing infos field reads as an empty array, so callers can loop over the result
		// without a null check.
		return infos ?? new NearCharacterInfo[0];
	}
}
