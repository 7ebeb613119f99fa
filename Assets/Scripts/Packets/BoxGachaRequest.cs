[Packet(PacketType.BOX_GACHA_REQ)]
public class BoxGachaRequest : RequestPacket
{
	public class Param
	{
		public GachaDetailInfo info;
		public int arg1;

		public Param()
		{
		}

		public Param(GachaDetailInfo info, int arg1)
		{
			this.info = info;
			this.arg1 = arg1;
		}
	}


	public BoxGachaRequest()
	{
	}
}
