/// <summary>
/// Brings back a deleted character by player number, naming a selected item by its long unique id.
/// The reply's Result property returns result unchanged.
/// </summary>
[Packet(PacketType.DELETE_CHR_RESURRECTION_REQ, typeof(DeleteChrResurrectionResponse))]
public class DeleteChrResurrectionRequest : RequestPacket
{
	public int PlayerNo;
	public long SelectItemUniqueId;

	public DeleteChrResurrectionRequest()
	{
	}

	public DeleteChrResurrectionRequest(int PlayerNo, long SelectItemUniqueId)
	{
		this.PlayerNo = PlayerNo;
		this.SelectItemUniqueId = SelectItemUniqueId;
	}
}

[Packet(PacketType.DELETE_CHR_RESURRECTION_RES)]
public class DeleteChrResurrectionResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
