/// <summary>
/// A room-creation request with named fields, sent under PVP_MAKE_ROOM_REQ2 and answered by
/// PvpMakeRoomResponsePacket. Two full constructors set the room settings, with or without
/// partyOnly and isGuildOnly. A third sets forcedCopyUid, chooseMap, chooseDeck and PlayerPower0
/// with the mode, and a short form takes map_no, pvpRoomMode and mission_no. Fields that a
/// constructor does not take keep 0, false or null.
/// </summary>
[Packet(PacketType.PVP_MAKE_ROOM_REQ2, typeof(PvpMakeRoomResponsePacket))]
public class PvpMakeRoomRequestPacket : RequestPacket
{
	public int map_no;
	public int maximum_jon;
	public int timeLimit_sec;
	public int waitTime_sec;
	public string comment;
	public string password;
	public FieldVsRule rule;
	public int rule_option;
	public PvpRoomMode pvpRoomMode;
	public int mission_no;
	public int limit_lv_min;
	public int limit_lv_max;
	public bool inspection_ok;
	public PvRuleElement.TeamType teamType;
	public bool countMode;
	public int limit_rein_min;
	public int limit_rein_max;
	public string Empty;
	public bool arg18;
	public int campaignId;
	public int forcedCopyUid;
	public PlayerMatchingPlayerMatchingLoadToStatusObj chooseMap;
	public int chooseDeck;
	public long PlayerPower0;
	/// <summary>A technical battle room's recruiting: the party's members only, the guild's only.</summary>
	public bool partyOnly;
	public bool isGuildOnly;

	public PvpMakeRoomRequestPacket()
	{
	}

	/// <summary>
	/// Passes string.Empty for Empty and false for arg18 to the twenty-argument constructor, then
	/// sets partyOnly and isGuildOnly, which sit between countMode and limit_rein_min in this list.
	/// For example, a call with partyOnly true ends with Empty equal to string.Empty, arg18 false
	/// and partyOnly true.
	/// </summary>
	public PvpMakeRoomRequestPacket(int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, PvpRoomMode pvpRoomMode, int mission_no, int limit_lv_min, int limit_lv_max, bool inspection_ok, PvRuleElement.TeamType teamType, bool countMode, bool partyOnly, bool isGuildOnly, int limit_rein_min, int limit_rein_max, int campaignId)
		: this(map_no, maximum_jon, timeLimit_sec, waitTime_sec, comment, password, rule, rule_option, pvpRoomMode, mission_no, limit_lv_min, limit_lv_max, inspection_ok, teamType, countMode, limit_rein_min, limit_rein_max, string.Empty, false, campaignId)
	{
		this.partyOnly = partyOnly;
		this.isGuildOnly = isGuildOnly;
	}

	/// <summary>
	/// Copies each argument into the same-named field, leaving partyOnly, isGuildOnly,
	/// forcedCopyUid, chooseMap, chooseDeck and PlayerPower0 at their defaults.
	/// </summary>
	public PvpMakeRoomRequestPacket(int map_no, int maximum_jon, int timeLimit_sec, int waitTime_sec, string comment, string password, FieldVsRule rule, int rule_option, PvpRoomMode pvpRoomMode, int mission_no, int limit_lv_min, int limit_lv_max, bool inspection_ok, PvRuleElement.TeamType teamType, bool countMode, int limit_rein_min, int limit_rein_max, string Empty, bool arg18, int campaignId)
	{
		this.map_no = map_no;
		this.maximum_jon = maximum_jon;
		this.timeLimit_sec = timeLimit_sec;
		this.waitTime_sec = waitTime_sec;
		this.comment = comment;
		this.password = password;
		this.rule = rule;
		this.rule_option = rule_option;
		this.pvpRoomMode = pvpRoomMode;
		this.mission_no = mission_no;
		this.limit_lv_min = limit_lv_min;
		this.limit_lv_max = limit_lv_max;
		this.inspection_ok = inspection_ok;
		this.teamType = teamType;
		this.countMode = countMode;
		this.limit_rein_min = limit_rein_min;
		this.limit_rein_max = limit_rein_max;
		this.Empty = Empty;
		this.arg18 = arg18;
		this.campaignId = campaignId;
	}

	/// <summary>
	/// Sets only pvpRoomMode and the four fields after it; map_no, mission_no and every limit stay
	/// 0, while comment and password stay null.
	/// </summary>
	public PvpMakeRoomRequestPacket(PvpRoomMode pvpRoomMode, int forcedCopyUid, PlayerMatchingPlayerMatchingLoadToStatusObj chooseMap, int chooseDeck, long PlayerPower0)
	{
		this.pvpRoomMode = pvpRoomMode;
		this.forcedCopyUid = forcedCopyUid;
		this.chooseMap = chooseMap;
		this.chooseDeck = chooseDeck;
		this.PlayerPower0 = PlayerPower0;
	}

	/// <summary>
	/// In this minimal form, rule and teamType keep their zero values and every string stays null.
	/// </summary>
	public PvpMakeRoomRequestPacket(int map_no, PvpRoomMode pvpRoomMode, int mission_no)
	{
		this.map_no = map_no;
		this.pvpRoomMode = pvpRoomMode;
		this.mission_no = mission_no;
	}
}
