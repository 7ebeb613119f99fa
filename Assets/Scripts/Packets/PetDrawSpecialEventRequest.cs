/// <summary>
/// Asks for a special event pet draw by Kind; the reply exposes its ServerApiResult as apiResult.
/// </summary>
[Packet(PacketType.PET_DRAW_SPECIAL_EVENT_REQ, typeof(PetDrawSpecialEventResponse))]
public class PetDrawSpecialEventRequest : RequestPacket
{
	public enum Kind
	{
	}

	public Kind kind;

	public PetDrawSpecialEventRequest()
	{
	}

	public PetDrawSpecialEventRequest(Kind kind)
	{
		this.kind = kind;
	}

	/// <summary>
	/// The special event draw given by its number.
	/// </summary>
	public PetDrawSpecialEventRequest(int kind)
	{
		// Kind has no named members, so the cast keeps any int as it is; for example 3 stays 3.
		this.kind = (Kind)kind;
	}
}

[Packet(PacketType.PET_DRAW_SPECIAL_EVENT_RES)]
public class PetDrawSpecialEventResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
