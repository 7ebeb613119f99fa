[Packet(PacketType.PET_COLLECTION_LISTING_REQ, typeof(PetCollectionListingResponse))]
public class PetCollectionListingRequest : RequestPacket
{
	public PetCollectionListingRequest()
	{
	}
}

[Packet(PacketType.PET_COLLECTION_LISTING_RES)]
public class PetCollectionListingResponse : ResponsePacket
{
	public PetCollectionData[] pet_list;

	/// <summary>The same list (the web API's name for it).</summary>
	public PetCollectionData[] infoS { get { return pet_list; } }
}
