/// <summary>
/// Sends item_no and amount pairs as ListInfo entries; the reply exposes its result code through
/// apiResult.
/// </summary>
[Packet(PacketType.GUILD_PAYMENT_LIST_REQ, typeof(GuildPaymentListRespons))]
public class GuildPaymentListRequest : RequestPacket
{
	public class ListInfo
	{
		public int item_no;
		public int amount;

		public ListInfo()
		{
		}

		public ListInfo(int item_no, int amount)
		{
			this.item_no = item_no;
			this.amount = amount;
		}
	}

	public GuildPaymentListRequest.ListInfo[] infoS;

	/// <summary>
	/// The array is stored as given, not copied, so later edits the caller makes to it change this
	/// request.
	/// </summary>
	public GuildPaymentListRequest(GuildPaymentListRequest.ListInfo[] infoS)
	{
		this.infoS = infoS;
	}

	public GuildPaymentListRequest()
	{
	}
}

[Packet(PacketType.GUILD_PAYMENT_LIST_RES)]
public class GuildPaymentListRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
