/// <summary>
/// Same field layout as PartyChangeAcceptAllChannelRequest under the PARTY_CHANGE_ACCEPT_REQ type,
/// with positional names for the ints; no reply type is named.
/// </summary>
[Packet(PacketType.PARTY_CHANGE_ACCEPT_REQ)]
public class PartyChangeAcceptRequest : RequestPacket
{
	public bool arg0;
	public int arg1;
	public int arg2;
	public int arg3;
	public string Empty;
	public string arg5;
	public int arg6;
	public int arg7;

	public PartyChangeAcceptRequest()
	{
	}

	public PartyChangeAcceptRequest(bool arg0, int arg1, int arg2, int arg3, string Empty, string arg5, int arg6, int arg7)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.arg3 = arg3;
		this.Empty = Empty;
		this.arg5 = arg5;
		this.arg6 = arg6;
		this.arg7 = arg7;
	}
}
