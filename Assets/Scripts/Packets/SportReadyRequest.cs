/// <summary>
/// Sends a single move_field_no and pairs with the empty SportReadyResponse.
/// </summary>
[Packet(PacketType.SPORT_READY_REQ, typeof(SportReadyResponse))]
public class SportReadyRequest : RequestPacket
{
	public int move_field_no;

	/// <summary>
	/// Leaves move_field_no at 0.
	/// </summary>
	public SportReadyRequest()
	{
	}

	public SportReadyRequest(int move_field_no)
	{
		this.move_field_no = move_field_no;
	}
}

[Packet(PacketType.SPORT_READY_RES)]
public class SportReadyResponse : ResponsePacket
{
}
