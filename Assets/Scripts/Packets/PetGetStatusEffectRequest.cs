/// <summary>
/// Asks for pet status effects, either for petId with value1 and value2 or for an array of Info
/// entries; the reply carries a ServerApiResult and up to two optional sets of stat additions.
/// </summary>
[Packet(PacketType.PET_GET_STATUS_EFFECT_REQ, typeof(PetGetStatusEffectResponse))]
public class PetGetStatusEffectRequest : RequestPacket
{
	/// <summary>
	/// One pet whose status effect is asked for: by its unique id, or with the pet's current state.
	/// </summary>
	public class Info
	{
		public long petUid;
		public PetData.SyncStatusSnapshot petData;

		public Info()
		{
		}

		/// <summary>
		/// Each Info constructor fills one field and leaves the other at 0 or null.
		/// </summary>
		public Info(long petUid)
		{
			this.petUid = petUid;
		}

		public Info(PetData.SyncStatusSnapshot petData)
		{
			this.petData = petData;
		}
	}

	public long petId;
	public int value1;
	public int value2;
	public PetGetStatusEffectRequest.Info[] infos;

	public PetGetStatusEffectRequest()
	{
	}

	public PetGetStatusEffectRequest(long petId, int value1, int value2)
	{
		this.petId = petId;
		this.value1 = value1;
		this.value2 = value2;
	}

	public PetGetStatusEffectRequest(PetGetStatusEffectRequest.Info[] infos)
	{
		this.infos = infos;
	}
}

[Packet(PacketType.PET_GET_STATUS_EFFECT_RES)]
public class PetGetStatusEffectResponse : ResponsePacket
{
	public struct Info
	{
		public int add_hp;
		public int add_sp;
		public int add_str;
		public int add_int;
		public int add_vit;
		public int add_men;
		public int add_dex;
	}

	public ServerApiResult result;
	public bool hasNullableInfo0;
	/// <summary>
	/// Nullable struct, so null stays distinct from an Info whose values are all 0;
	/// hasNullableInfo0 is a separate field that nothing here ties to it.
	/// </summary>
	public PetGetStatusEffectResponse.Info? info0;
	public PetGetStatusEffectResponse.Info? info;

	public ServerApiResult apiResult { get { return result; } }
}
