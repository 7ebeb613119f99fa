using System;

/// <summary>
/// Asks for the revision of the paid shop data; Param carries the handler of the Result.
/// </summary>
[Packet(PacketType.PAID_SHOP_DATA_REVISION_REQ)]
public class PaidShopDataRevisionRequest : RequestPacket
{
	public class Param
	{
		public Action<Result> dst;
	}

	public class Result
	{
	}
}
