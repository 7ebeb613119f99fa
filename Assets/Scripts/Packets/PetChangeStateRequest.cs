/// <summary>
/// Changes a pet's state, given either as pet_uid with an optional flag and value or as
/// requestState with petUid; each constructor leaves the other set at its defaults.
/// </summary>
[Packet(PacketType.PET_CHANGE_STATE_REQ, typeof(PetChangeStateResponse))]
public class PetChangeStateRequest : RequestPacket
{
	public long pet_uid;
	/// <summary>
	/// Nullable, so null stays distinct from false here, as it does from 0 for value.
	/// </summary>
	public bool? flag;
	public int? value;
	public int requestState;
	public long petUid;

	public PetChangeStateRequest()
	{
	}

	public PetChangeStateRequest(long pet_uid, bool? flag, int? value)
	{
		this.pet_uid = pet_uid;
		this.flag = flag;
		this.value = value;
	}

	public PetChangeStateRequest(int requestState, long petUid)
	{
		this.requestState = requestState;
		this.petUid = petUid;
	}
}

[Packet(PacketType.PET_CHANGE_STATE_RES)]
public class PetChangeStateResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
