/// <summary>
/// Sends five base stat values and a WvW flag, and gets back two StatusApplyResponsepPacket.Result
/// codes plus a whole ChrStatResponsePacket in result_param. A calculated reply therefore uses the
/// same stat layout as the plain stat query. Each stat is a short, from -32768 to 32767.
/// </summary>
[Packet(PacketType.CHR_STAT_CALC_REQ, typeof(ChrStatCalcResponsePacket))]
public class ChrStatCalcRequestPacket : RequestPacket
{
	public short in_DEX;
	public short in_STR;
	public short in_INT;
	public short in_MEN;
	public short in_VIT;
	public bool wvw_mode;

	public ChrStatCalcRequestPacket()
	{
	}

	public ChrStatCalcRequestPacket(short in_DEX, short in_STR, short in_INT, short in_MEN, short in_VIT, bool wvw_mode)
	{
		this.in_DEX = in_DEX;
		this.in_STR = in_STR;
		this.in_INT = in_INT;
		this.in_MEN = in_MEN;
		this.in_VIT = in_VIT;
		this.wvw_mode = wvw_mode;
	}
}

[Packet(PacketType.CHR_STAT_CALC_RES)]
public class ChrStatCalcResponsePacket : ResponsePacket
{
	public StatusApplyResponsepPacket.Result result;
	public StatusApplyResponsepPacket.Result apply_result;
	public ChrStatResponsePacket result_param;
}
