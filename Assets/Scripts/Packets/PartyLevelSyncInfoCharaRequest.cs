/// <summary>
/// Asks about level sync for target_character_no; the reply carries two flags and a ServerApiResult
/// readable as apiResult or Result, which both return the same field.
/// </summary>
[Packet(PacketType.PARTY_LEVEL_SYNC_INFO_CHARA_REQ, typeof(PartyLevelSyncInfoCharaResponse))]
public class PartyLevelSyncInfoCharaRequest : RequestPacket
{
	public int target_character_no;

	public PartyLevelSyncInfoCharaRequest()
	{
	}

	public PartyLevelSyncInfoCharaRequest(int target_character_no)
	{
		this.target_character_no = target_character_no;
	}
}

[Packet(PacketType.PARTY_LEVEL_SYNC_INFO_CHARA_RES)]
public class PartyLevelSyncInfoCharaResponse : ResponsePacket
{
	public ServerApiResult result;
	public bool isSyncEnabled;
	public bool IsStatusCorrect;

	public ServerApiResult apiResult { get { return result; } }

	public ServerApiResult Result { get { return result; } }
}
