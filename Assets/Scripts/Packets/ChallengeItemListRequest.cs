/// <summary>
/// Sends one int under CHALLENGE_ITEM_LIST_REQ. The reply lists BoxInfo entries, each with two
/// flags, a floor id and catalog items.
/// </summary>
[Packet(PacketType.CHALLENGE_ITEM_LIST_REQ, typeof(ChallengeItemListResponse))]
public class ChallengeItemListRequest : RequestPacket
{
	public int value;

	public ChallengeItemListRequest()
	{
	}

	public ChallengeItemListRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.CHALLENGE_ITEM_LIST_RES)]
public class ChallengeItemListResponse : ResponsePacket
{
	/// <summary>
	/// A struct, so copying an element out of infoS copies its flags and floor id. itemS still
	/// refers to the same array.
	/// </summary>
	public struct BoxInfo
	{
		public bool is_opened;
		public int floor_id;
		public bool is_readied;
		public CatalogItemInfo[] itemS;
	}

	public ChallengeItemListResponse.BoxInfo[] infoS;
}
