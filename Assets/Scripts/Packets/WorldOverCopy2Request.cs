/// <summary>
/// Sends worldCopy and raidEvent and receives a ServerApiResult, which apiResult also returns.
/// </summary>
[Packet(PacketType.WORLD_OVER_COPY2_REQ, typeof(WorldOverCopy2Response))]
public class WorldOverCopy2Request : RequestPacket
{
	public int worldCopy;
	public int raidEvent;

	public WorldOverCopy2Request(int worldCopy, int raidEvent)
	{
		this.worldCopy = worldCopy;
		this.raidEvent = raidEvent;
	}

	/// <summary>
	/// Leaves both ints at 0.
	/// </summary>
	public WorldOverCopy2Request()
	{
	}
}

[Packet(PacketType.WORLD_OVER_COPY2_RES)]
public class WorldOverCopy2Response : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
