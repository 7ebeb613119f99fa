/// <summary>
/// Sends either worldCopy with raidEvent or a set of items with money, and receives a
/// ServerApiResult, which apiResult also returns.
/// </summary>
[Packet(PacketType.WORLD_OVER_COPY_REQ, typeof(WorldOverCopyResponse))]
public class WorldOverCopyRequest : RequestPacket
{
	public int worldCopy;
	public int raidEvent;
	public MinimumItemInfo[] take_itemS;
	public int send_money;

	public WorldOverCopyRequest()
	{
	}

	public WorldOverCopyRequest(int worldCopy, int raidEvent)
	{
		this.worldCopy = worldCopy;
		this.raidEvent = raidEvent;
	}

	/// <summary>
	/// Sets only take_itemS and send_money, leaving worldCopy and raidEvent at 0, while the two-int
	/// constructor leaves take_itemS null and send_money 0.
	/// </summary>
	public WorldOverCopyRequest(MinimumItemInfo[] take_itemS, int send_money)
	{
		this.take_itemS = take_itemS;
		this.send_money = send_money;
	}
}

[Packet(PacketType.WORLD_OVER_COPY_RES)]
public class WorldOverCopyResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
