/// <summary>
/// Requests guild battle results with an empty body; the reply holds an array of InfoSData entries,
/// each with a leader guild number and name, guild data, rank and total core kills, followed by the
/// same four values for the player's own entry.
/// </summary>
[Packet(PacketType.ASF_GUILD_BATTLE_GET_RESULT_REQ, typeof(AsfGuildBattleGetResultResponsePacket))]
public class AsfGuildBattleGetResultRequest : RequestPacket
{
	public AsfGuildBattleGetResultRequest()
	{
	}
}

[Packet(PacketType.ASF_GUILD_BATTLE_GET_RESULT_RES)]
public class AsfGuildBattleGetResultResponsePacket : ResponsePacket
{
	public class InfoSData
	{
		public int leaderGuildNo;
		public EventPacketDefine.AsfGuildBattleGuildInfo[] guildData;
		public int rank;
		public int totalCoreKillCount;
		public string leaderGuildName;
	}

	public InfoSData[] infoS;
	public int myLeaderGuildNo;
	public int myRank;
	public int myTotalCoreKill;
	public string myLeaderGuildName;
}
