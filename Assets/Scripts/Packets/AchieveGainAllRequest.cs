/// <summary>
/// Claims all achievement rewards with one bool flag; the reply reports the result, the items
/// gained, experience, job experience, money, shop coins and gacha coins, and an InventoryType.
/// </summary>
[Packet(PacketType.ACHIEVE_GAIN_ALL_REQ, typeof(AchieveGainAllResponsePacket))]
public class AchieveGainAllRequest : RequestPacket
{
	public bool flag;

	public AchieveGainAllRequest()
	{
	}

	public AchieveGainAllRequest(bool flag)
	{
		this.flag = flag;
	}
}

[Packet(PacketType.ACHIEVE_GAIN_ALL_RES)]
public class AchieveGainAllResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public MinimumItemInfo[] gain_itemS;
	public int gain_exp;
	public int gain_job_exp;
	public int gain_money;
	public int gain_shop_coin;
	public int gain_gacha_coin;
	public InventoryType GainInventoryType;
}
