/// <summary>
/// Sends nothing and receives an array of TechnicalBattleClearInfo in technical_clear_info.
/// </summary>
[Packet(PacketType.TECHNICAL_BATTLE_CLEAR_LIST_REQ, typeof(TechnicalBattleClearListResponsePacket))]
public class TechnicalBattleClearListRequestPacket : RequestPacket
{
	public TechnicalBattleClearListRequestPacket()
	{
	}
}

[Packet(PacketType.TECHNICAL_BATTLE_CLEAR_LIST_RES)]
public class TechnicalBattleClearListResponsePacket : ResponsePacket
{
	public TechnicalBattleClearInfo[] technical_clear_info;
}
