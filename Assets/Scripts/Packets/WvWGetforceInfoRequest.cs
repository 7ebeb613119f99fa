/// <summary>
/// Sends one int value and receives three WvWForceInfo arrays: force_ranking, force_info and infoS.
/// </summary>
[Packet(PacketType.WV_W_GETFORCE_INFO_REQ, typeof(WvWGetforceInfoResponse))]
public class WvWGetforceInfoRequest : RequestPacket
{
	public int value;

	public WvWGetforceInfoRequest(int value)
	{
		this.value = value;
	}

	/// <summary>
	/// Leaves value at 0.
	/// </summary>
	public WvWGetforceInfoRequest()
	{
	}
}

[Packet(PacketType.WV_W_GETFORCE_INFO_RES)]
public class WvWGetforceInfoResponse : ResponsePacket
{
	public WvWForceInfo[] force_ranking;
	public WvWForceInfo[] force_info;
	public WvWForceInfo[] infoS;
}
