using System;
using PaidShop;

/// <summary>
/// Asks for the stock of the box gachas: of one gacha when Param has its info, else of all.
/// </summary>
[Packet(PacketType.BOX_GACHA_REQ)]
public class BoxGachaRequest : RequestPacket, IShopWebService
{
	public class Param : ShopWebParam<ShopResData>
	{
		public PaidShop.GachaDetailInfo info;

		public Param()
		{
		}

		public Param(PaidShop.GachaDetailInfo info, Action<ShopResData> dst)
		{
			this.info = info;
			if (info != null)
			{
				query.Add(PaidShopUtil.paramGachaId, info.dId.ToString());
			}
			this.dst = dst;
		}
	}

	public string apiPath { get { return "/payment/api/v1/gacha/box"; } }

	public BoxGachaRequest()
	{
	}
}
