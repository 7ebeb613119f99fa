/// <summary>
/// Its reply type is GuildGarageMovetoBagRespons. The constructors set only uniqueNo, leaving
/// item_uid and amount at 0.
/// </summary>
[Packet(PacketType.GUILD_MOVETO_BAG_REQ, typeof(GuildGarageMovetoBagRespons))]
public class GuildMovetoBagRequest : RequestPacket
{
	public int uniqueNo;
	public long item_uid;
	public int amount;

	public GuildMovetoBagRequest()
	{
	}

	public GuildMovetoBagRequest(int uniqueNo)
	{
		this.uniqueNo = uniqueNo;
	}
}
