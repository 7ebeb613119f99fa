/// <summary>
/// A room-list request answered by PvpListRoomResponsePacket. Each constructor fills its own subset
/// of fields and leaves the rest at their defaults, so mode is the only field that every
/// constructor taking arguments sets.
/// </summary>
[Packet(PacketType.PVP_LIST_REQ, typeof(PvpListRoomResponsePacket))]
public class PvpListRequest : RequestPacket
{
	public bool flag1;
	public int value;
	public PvpRoomMode mode;
	public PvRuleElement.TeamType teamType;
	public bool flag2;
	public bool flag;
	public int value1;
	public int value2;

	public PvpListRequest()
	{
	}

	public PvpListRequest(bool flag1, int value, PvpRoomMode mode, PvRuleElement.TeamType teamType, bool flag2)
	{
		this.flag1 = flag1;
		this.value = value;
		this.mode = mode;
		this.teamType = teamType;
		this.flag2 = flag2;
	}

	public PvpListRequest(bool flag, int value1, PvpRoomMode mode, int value2)
	{
		this.flag = flag;
		this.value1 = value1;
		this.mode = mode;
		this.value2 = value2;
	}

	/// <summary>The rooms of a sport, narrowed to the rooms of a player when playerNo is given.</summary>
	public uint? playerNo;

	/// <summary>
	/// Runs the four-argument constructor first and then adds playerNo; passing null keeps playerNo
	/// null.
	/// </summary>
	public PvpListRequest(bool flag, int value1, PvpRoomMode mode, int value2, uint? playerNo) : this(flag, value1, mode, value2)
	{
		this.playerNo = playerNo;
	}
}
