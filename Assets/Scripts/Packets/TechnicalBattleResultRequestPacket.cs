/// <summary>
/// Sends nothing and receives a single TechnicalBattleResult in technical_battle_result.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_RESULT_REQ, typeof(TechnicalBattleResultResponsePacket))]
public class TechnicalBattleResultRequestPacket : RequestPacket
{
	public TechnicalBattleResultRequestPacket()
	{
	}
}

[Packet(PacketType.TECHNICAL_BATTLE_RESULT_RES)]
public class TechnicalBattleResultResponsePacket : ResponsePacket
{
	public TechnicalBattleResult technical_battle_result;
}
