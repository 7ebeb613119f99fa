/// <summary>
/// A room-creation request with numbered value, flag and text fields, answered by
/// PvpMakeRoomResponsePacket. Two long constructors share their first fifteen parameters, value1
/// through flag2, and differ only after them. A short constructor sets value1, mode and value2. Any
/// field that a constructor does not take stays 0, false or null.
/// </summary>
[Packet(PacketType.PVP_MAKE_ROOM_REQ, typeof(PvpMakeRoomResponsePacket))]
public class PvpMakeRoomRequest : RequestPacket
{
	public int value1;
	public int value2;
	public int value3;
	public int value4;
	public string text1;
	public string text2;
	public FieldVsRule rule;
	public int value5;
	public PvpRoomMode mode;
	public int value6;
	public int value7;
	public int value8;
	public bool flag1;
	public PvRuleElement.TeamType teamType;
	public bool flag2;
	public int value9;
	public int value10;
	public string text3;
	public bool flag3;
	public bool flag4;
	public int value11;

	public PvpMakeRoomRequest()
	{
	}

	/// <summary>
	/// Takes value9, value10, text3 and flag3 after flag2 and never sets flag4, which stays false.
	/// </summary>
	public PvpMakeRoomRequest(int value1, int value2, int value3, int value4, string text1, string text2, FieldVsRule rule, int value5, PvpRoomMode mode, int value6, int value7, int value8, bool flag1, PvRuleElement.TeamType teamType, bool flag2, int value9, int value10, string text3, bool flag3, int value11)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.value4 = value4;
		this.text1 = text1;
		this.text2 = text2;
		this.rule = rule;
		this.value5 = value5;
		this.mode = mode;
		this.value6 = value6;
		this.value7 = value7;
		this.value8 = value8;
		this.flag1 = flag1;
		this.teamType = teamType;
		this.flag2 = flag2;
		this.value9 = value9;
		this.value10 = value10;
		this.text3 = text3;
		this.flag3 = flag3;
		this.value11 = value11;
	}

	/// <summary>
	/// Takes flag3 and flag4 ahead of value9 and value10 in its parameter order and leaves text3
	/// null.
	/// </summary>
	public PvpMakeRoomRequest(int value1, int value2, int value3, int value4, string text1, string text2, FieldVsRule rule, int value5, PvpRoomMode mode, int value6, int value7, int value8, bool flag1, PvRuleElement.TeamType teamType, bool flag2, bool flag3, bool flag4, int value9, int value10, int value11)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
		this.value4 = value4;
		this.text1 = text1;
		this.text2 = text2;
		this.rule = rule;
		this.value5 = value5;
		this.mode = mode;
		this.value6 = value6;
		this.value7 = value7;
		this.value8 = value8;
		this.flag1 = flag1;
		this.teamType = teamType;
		this.flag2 = flag2;
		this.flag3 = flag3;
		this.flag4 = flag4;
		this.value9 = value9;
		this.value10 = value10;
		this.value11 = value11;
	}

	/// <summary>
	/// Only value1, mode and value2 are set here; value3 onward, the texts, the rule and the flags
	/// all keep their defaults.
	/// </summary>
	public PvpMakeRoomRequest(int value1, PvpRoomMode mode, int value2)
	{
		this.value1 = value1;
		this.mode = mode;
		this.value2 = value2;
	}
}

[Packet(PacketType.PVP_MAKE_ROOM_RES)]
public class PvpMakeRoomResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MapApiResult mapApiResult;
	public ServerApiResult serverApiResult;
	public MapApiResult result_as_mapapi;

	/// <summary>
	/// apiResult, GetApiResult and getServerApiResult all return the same result field, so any one
	/// of them can be used.
	/// </summary>
	public ServerApiResult apiResult { get { return result; } }

	public ServerApiResult GetApiResult()
	{
		return result;
	}

	public ServerApiResult getServerApiResult()
	{
		return result;
	}

	/// <summary>
	/// GetMapInfo and ApiResult both return the mapApiResult field.
	/// </summary>
	public MapApiResult GetMapInfo()
	{
		return mapApiResult;
	}

	public MapApiResult ApiResult()
	{
		return mapApiResult;
	}
}
