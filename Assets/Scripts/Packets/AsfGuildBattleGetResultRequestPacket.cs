/// <summary>
/// A result request variant that carries the player number and a battle id, both as uint, and is
/// answered by the same reply class.
/// </summary>
[Packet(PacketType.ASF_GUILD_BATTLE_GET_RESULT_REQ2, typeof(AsfGuildBattleGetResultResponsePacket))]
public class AsfGuildBattleGetResultRequestPacket : RequestPacket
{
	public uint asfPlayerNo;
	public uint gbBtId;

	public AsfGuildBattleGetResultRequestPacket(uint asfPlayerNo, uint gbBtId)
	{
		this.asfPlayerNo = asfPlayerNo;
		this.gbBtId = gbBtId;
	}

	public AsfGuildBattleGetResultRequestPacket()
	{
	}
}
