/// <summary>
/// Sends either two nullable ints or a worldCopy number and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.WORLD_OVER_INFO_SET_REQ, typeof(WorldOverInfoSetResponse))]
public class WorldOverInfoSetRequest : RequestPacket
{
	/// <summary>
	/// These are nullable, so null stays distinct from 0, and both the worldCopy constructor and
	/// the parameterless one leave them null.
	/// </summary>
	public int? value1;
	public int? value2;
	public int worldCopy;

	public WorldOverInfoSetRequest()
	{
	}

	/// <summary>
	/// Leaves worldCopy at 0.
	/// </summary>
	public WorldOverInfoSetRequest(int? value1, int? value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}

	public WorldOverInfoSetRequest(int worldCopy)
	{
		this.worldCopy = worldCopy;
	}
}

[Packet(PacketType.WORLD_OVER_INFO_SET_RES)]
public class WorldOverInfoSetResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
