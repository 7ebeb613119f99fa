using System;
using PaidShop;

/// <summary>
/// Asks for the paid shop data; Param names the data and carries the handler that gets the
/// shop data of the reply.
/// </summary>
[Packet(PacketType.PAID_SHOP_DATA_REQ)]
public class PaidShopDataRequest : RequestPacket, IShopWebService
{
	public class Param : ShopWebParam<ShopResData>
	{
		public string arg0;

		public Param()
		{
		}

		public Param(string arg0, Action<ShopData> onShopData)
		{
			this.arg0 = arg0;
			query.Add("key", arg0);
			dst = res =>
			{
				if (res != null && res.shop != null && onShopData != null)
				{
					onShopData(res.shop);
				}
			};
		}
	}

	public string apiPath { get { return "/payment/api/v1/shop/info"; } }

	public PaidShopDataRequest()
	{
	}
}
