/*
 * Requests the current guild battle score with an empty body; the reply gives total core kills,
 * rank, the leader guild name and two TimeSpan durations.
 */
using System;

[Packet(PacketType.ASF_GUILD_BATTLE_GET_SCORE_REQ, typeof(AsfGuildBattleGetScoreResponsePacket))]
public class AsfGuildBattleGetScoreRequest : RequestPacket
{
	public AsfGuildBattleGetScoreRequest()
	{
	}
}

[Packet(PacketType.ASF_GUILD_BATTLE_GET_SCORE_RES)]
public class AsfGuildBattleGetScoreResponsePacket : ResponsePacket
{
	public int totalCoreKill;
	public int rank;
	public string leaderGuildName;
	public TimeSpan startRestTime;
	public TimeSpan restTime;
}
