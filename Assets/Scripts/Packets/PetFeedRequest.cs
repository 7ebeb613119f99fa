/// <summary>
/// Feeds pets, either petId with MinimumItemInfo items or an array of PetFeed entries; the reply
/// exposes its ServerApiResult as apiResult.
/// </summary>
[Packet(PacketType.PET_FEED_REQ, typeof(PetFeedResponse))]
public class PetFeedRequest : RequestPacket
{
	/// <summary>
	/// Has no members, so an entry carries no data of its own.
	/// </summary>
	public class PetFeed
	{
	}

	public long petId;
	public MinimumItemInfo[] items;
	public PetFeedRequest.PetFeed[] petUidS;

	public PetFeedRequest()
	{
	}

	public PetFeedRequest(long petId, MinimumItemInfo[] items)
	{
		this.petId = petId;
		this.items = items;
	}

	public PetFeedRequest(PetFeedRequest.PetFeed[] petUidS)
	{
		this.petUidS = petUidS;
	}
}

[Packet(PacketType.PET_FEED_RES)]
public class PetFeedResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
