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

	/// <summary>
	/// The same values under the web API's names: the flag of the mix (critical_suc), and for the
	/// trial mix the level after it, the experience gained and the money it costs.
	/// </summary>
	public bool critical_suc { get { return level_up; } }
	public int after_lv { get { return level_0; } }
	public int gain_exp { get { return level_1; } }
	public int cost_money { get { return level_2; } }

	public ServerApiResult apiResult { get { return result; } }
}
