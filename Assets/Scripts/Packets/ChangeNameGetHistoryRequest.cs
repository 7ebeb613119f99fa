/// <summary>
/// Asks for one character's name history by character number. The reply holds a count and an array
/// of entries, each with a long timestamp and the old and new names.
/// </summary>
[Packet(PacketType.CHANGE_NAME_GET_HISTORY_REQ, typeof(ChangeNameGetHistoryResponse))]
public class ChangeNameGetHistoryRequest : RequestPacket
{
	public int charNo;

	public ChangeNameGetHistoryRequest()
	{
	}

	public ChangeNameGetHistoryRequest(int charNo)
	{
		this.charNo = charNo;
	}
}

[Packet(PacketType.CHANGE_NAME_GET_HISTORY_RES)]
public class ChangeNameGetHistoryResponse : ResponsePacket
{
	public class NameHistory
	{
		public long timestamp;
		public string old_name;
		public string new_name;
	}

	/// <summary>
	/// Read separately from name_histroy, and nothing here keeps it equal to that array's length.
	/// </summary>
	public int count;
	public ChangeNameGetHistoryResponse.NameHistory[] name_histroy;
}
