[Packet(PacketType.PAID_SHOP_DATA_REQ)]
public class PaidShopDataRequest : RequestPacket
{
	public class Param
	{
		public string arg0;
		public int arg1;

		public Param()
		{
		}

		public Param(string arg0, int arg1)
		{
			this.arg0 = arg0;
			this.arg1 = arg1;
		}
	}


	public PaidShopDataRequest()
	{
	}
}
