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
}
