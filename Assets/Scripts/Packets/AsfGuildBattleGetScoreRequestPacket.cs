/// <summary>
/// A score request variant that sends the player number as a uint and shares the score reply class.
/// </summary>
[Packet(PacketType.ASF_GUILD_BATTLE_GET_SCORE_REQ2, typeof(AsfGuildBattleGetScoreResponsePacket))]
public class AsfGuildBattleGetScoreRequestPacket : RequestPacket
{
	public uint asfPlayerNo;

	public AsfGuildBattleGetScoreRequestPacket(uint asfPlayerNo)
	{
		this.asfPlayerNo = asfPlayerNo;
	}

	public AsfGuildBattleGetScoreRequestPacket()
	{
	}
}
