/// <summary>
/// Reply to GuildMovetoBagRequest; GetResult() returns its result code.
/// </summary>
[Packet(PacketType.GUILD_GARAGE_MOVETO_BAG_RES)]
public class GuildGarageMovetoBagRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetResult()
	{
		return result;
	}
}
