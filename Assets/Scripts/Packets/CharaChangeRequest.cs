/// <summary>
/// Tagged CHARA_CHANGE_REQ with no reply type named. It carries one player number.
/// </summary>
[Packet(PacketType.CHARA_CHANGE_REQ)]
public class CharaChangeRequest : RequestPacket
{
	public int PlayerNo;

	public CharaChangeRequest()
	{
	}

	public CharaChangeRequest(int PlayerNo)
	{
		this.PlayerNo = PlayerNo;
	}
}
