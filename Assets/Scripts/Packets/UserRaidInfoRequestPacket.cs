/*
 * Sends one int value and receives a boss mob number, a reception index, restHpRate and restTime,
 * and System supplies the TimeSpan type used for restTime.
 */
using System;

[Packet(PacketType.USER_RAID_INFO_REQ, typeof(UserRaidInfoResponsePacket))]
public class UserRaidInfoRequestPacket : RequestPacket
{
	public int value;

	public UserRaidInfoRequestPacket()
	{
	}

	public UserRaidInfoRequestPacket(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.USER_RAID_INFO_RES)]
public class UserRaidInfoResponsePacket : ResponsePacket
{
	public int bossMobNo;
	public int receptionIndex;
	public float restHpRate;
	public TimeSpan restTime;
}
