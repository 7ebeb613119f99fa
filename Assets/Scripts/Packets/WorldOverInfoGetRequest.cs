/// <summary>
/// Sends nothing and receives a result with a WvwSimpleCopyCharacterInfo, and apiResult returns the
/// same result.
/// </summary>
[Packet(PacketType.WORLD_OVER_INFO_GET_REQ, typeof(WorldOverInfoGetResponse))]
public class WorldOverInfoGetRequest : RequestPacket
{
	public WorldOverInfoGetRequest()
	{
	}
}

[Packet(PacketType.WORLD_OVER_INFO_GET_RES)]
public class WorldOverInfoGetResponse : ResponsePacket
{
	public ServerApiResult result;
	public WvwSimpleCopyCharacterInfo info;

	public ServerApiResult apiResult { get { return result; } }
}
