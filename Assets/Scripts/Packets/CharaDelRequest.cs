[Packet(PacketType.CHARA_DEL_REQ, typeof(CharaDelResponse), typeof(PacketResult))]
public class CharaDelRequest : RequestPacket
{
	public int playerNo;

	public CharaDelRequest()
	{
	}

	public CharaDelRequest(int playerNo)
	{
		this.playerNo = playerNo;
	}
}

[Packet(PacketType.CHARA_DEL_RES)]
public class CharaDelResponse : ResponsePacket
{
	public PacketResult result;
}
