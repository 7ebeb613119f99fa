/// <summary>
/// Evolves mainPetUid using the pets in materialPetUidS; the reply exposes its ServerApiResult as
/// apiResult.
/// </summary>
[Packet(PacketType.PET_EVOLVE_REQ, typeof(PetEvolveResponse))]
public class PetEvolveRequest : RequestPacket
{
	public long mainPetUid;
	public long[] materialPetUidS;

	public PetEvolveRequest()
	{
	}

	public PetEvolveRequest(long mainPetUid, long[] materialPetUidS)
	{
		this.mainPetUid = mainPetUid;
		this.materialPetUidS = materialPetUidS;
	}

	/// <summary>
	/// Leaves materialPetUidS null rather than an empty array.
	/// </summary>
	public PetEvolveRequest(long mainPetUid)
	{
		this.mainPetUid = mainPetUid;
	}
}

[Packet(PacketType.PET_EVOLVE_RES)]
public class PetEvolveResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
