/// <summary>
/// Login bonus request with no parameters. The reply carries daily and total bonus info, each with
/// a got-bonus flag, a chain gain count and a mail-bonus flag. The two info classes declare these
/// fields in different orders.
/// </summary>
[Packet(PacketType.LOGIN_BONUS_GET_REQ, typeof(LoginBonusGetResponsePacket))]
public class LoginBonusGetRequestPacket : RequestPacket
{
	public LoginBonusGetRequestPacket()
	{
	}
}

[Packet(PacketType.LOGIN_BONUS_GET_RES)]
public class LoginBonusGetResponsePacket : ResponsePacket
{
	public class TotalLoginBonusInfoData
	{
		public bool isGetBonus;
		public int chainGainCount;
		public bool isSendMailBonus;
	}

	public class DailyLoginBonusInfoData
	{
		public int chainGainCount;
		public bool isSendMailBonus;
		public bool isGetBonus;
	}

	public DailyLoginBonusInfoData dailyLoginBonusInfo;
	public TotalLoginBonusInfoData totalLoginBonusInfo;
}
