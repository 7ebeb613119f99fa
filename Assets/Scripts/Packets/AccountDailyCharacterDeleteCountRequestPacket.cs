/// <summary>
/// Asks for how many characters the account has deleted today; the request has no fields, and its
/// reply holds that one count.
/// </summary>
[Packet(PacketType.ACCOUNT_DAILY_CHARACTER_DELETE_COUNT_REQ, typeof(AccountDailyCharacterDeleteCountResponsePacket))]
public class AccountDailyCharacterDeleteCountRequestPacket : RequestPacket
{
	public AccountDailyCharacterDeleteCountRequestPacket()
	{
	}
}

[Packet(PacketType.ACCOUNT_DAILY_CHARACTER_DELETE_COUNT_RES)]
public class AccountDailyCharacterDeleteCountResponsePacket : ResponsePacket
{
	public int todayDeleteCount;
}
