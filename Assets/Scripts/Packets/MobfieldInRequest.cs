/// <summary>
/// Request to enter a mob field and its reply, which holds the entry result, port, field and seat
/// numbers, event flags, and the field's monsters, players, structures and asset names. The
/// constructor sets each field of the same name in order, arg0 first.
/// </summary>
[Packet(PacketType.MOBFIELD_IN_REQ, typeof(MobfieldInResponse))]
public class MobfieldInRequest : RequestPacket
{
	public bool arg0;
	public bool isLogin;
	public int requestChannel;
	public int playerNo;
	public int account_room_no;

	public MobfieldInRequest()
	{
	}

	public MobfieldInRequest(bool arg0, bool isLogin, int requestChannel, int playerNo, int account_room_no)
	{
		this.arg0 = arg0;
		this.isLogin = isLogin;
		this.requestChannel = requestChannel;
		this.playerNo = playerNo;
		this.account_room_no = account_room_no;
	}
}

/// <summary>
/// Tagged SMSG_OK rather than with a type named after its request.
/// </summary>
[Packet(PacketType.SMSG_OK)]
public class MobfieldInResponse : ResponsePacket
{
	public class LopassInfoData
	{
		public string map_panels_asset;
		/// <summary>Effects played at the entrances (one asset each).</summary>
		public EntranceEffect[] entrance_effects = new EntranceEffect[0];
	}

	public class EntranceEffect
	{
		public string asset_id;
	}

	public class StructureInfoData
	{
		public string object_id;
	}

	public class PlInfoData
	{
		public string form;
	}

	public class FieldInfoData
	{
		public string terrain;
		public string map_panels_asset;
	}

	public ServerApiResult result;
	/// <summary>
	/// A MapApiResult, where Failed is 0 and every success spelling is 16; result beside it is a
	/// separate ServerApiResult.
	/// </summary>
	public MapApiResult inResult;
	public int inPort;
	/// <summary>
	/// Nullable, unlike the other numbers of the reply.
	/// </summary>
	public int? in_world_channel;
	public int inFieldNumber;
	public SeatNo inSeatNumber;
	public bool ExistEvent201509;
	public bool ExistAsfGuildBattle;
	public bool ExistNicoTeam;
	public bool isEnableHomeReturnIcon;
	public int inFieldGeometryNumber;
	public int[] mob_idS;
	public FieldMonster[] info;
	public FieldInfoData field_info;
	public PlInfoData[] pl_info;
	public StructureInfoData[] structure_info;
	public LopassInfoData lopass_info;
}
