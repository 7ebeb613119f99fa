/// <summary>
/// Same reply shape as the character version, but the request names a party by party_no; apiResult
/// and Result both return the result field.
/// </summary>
[Packet(PacketType.PARTY_LEVEL_SYNC_INFO_REQ, typeof(PartyLevelSyncInfoResponse))]
public class PartyLevelSyncInfoRequest : RequestPacket
{
	public long party_no;

	public PartyLevelSyncInfoRequest(long party_no)
	{
		this.party_no = party_no;
	}

	public PartyLevelSyncInfoRequest()
	{
	}
}

[Packet(PacketType.PARTY_LEVEL_SYNC_INFO_RES)]
public class PartyLevelSyncInfoResponse : ResponsePacket
{
	public ServerApiResult result;
	public bool isSyncEnabled;
	public bool IsStatusCorrect;

	public ServerApiResult apiResult { get { return result; } }

	public ServerApiResult Result { get { return result; } }
}
