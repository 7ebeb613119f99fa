[Packet(PacketType.PET_MIX_REQ, typeof(PetMixResponse))]
public class PetMixRequest : RequestPacket
{
	public long pet_uid;
	public long[] cost_pet_uidS;
	public bool flag;

	public PetMixRequest()
	{
	}

	public PetMixRequest(long pet_uid, long[] cost_pet_uidS, bool flag)
	{
		this.pet_uid = pet_uid;
		this.cost_pet_uidS = cost_pet_uidS;
		this.flag = flag;
	}

	public PetMixRequest(long pet_uid, long[] cost_pet_uidS)
	{
		this.pet_uid = pet_uid;
		this.cost_pet_uidS = cost_pet_uidS;
	}
}

[Packet(PacketType.PET_MIX_RES)]
public class PetMixResponse : ResponsePacket
{
	public ServerApiResult result;
	public bool level_up;
	public int level_0;
	public int level_1;
	public int level_2;

	public ServerApiResult apiResult { get { return result; } }
}
