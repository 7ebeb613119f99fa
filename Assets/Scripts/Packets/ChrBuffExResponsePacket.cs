/// <summary>
/// An incoming packet that holds a BuffExInfo array.
/// </summary>
[Packet(PacketType.CHR_BUFF_EX_RES)]
public class ChrBuffExResponsePacket : ResponsePacket
{
	public BuffExInfo[] inBuffExAry;
}
