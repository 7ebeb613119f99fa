using System;

/// <summary>
/// Asks for the revision of the paid shop data; Param carries the handler that gets the
/// revision text of the Result.
/// </summary>
[Packet(PacketType.PAID_SHOP_DATA_REVISION_REQ)]
public class PaidShopDataRevisionRequest : RequestPacket
{
	public class Param
	{
		public Action<string> dst;
	}

	public class Result
	{
		public string revision;
	}
}
