/// <summary>
/// Reply with two BattleInfo arrays, each entry holding an int start_date, a room_create_flg and a
/// round_no.
/// </summary>
[Packet(PacketType.OT_PV_P_GET_BATTLE_INFO_LIST_RES)]
public class OTPvPGetBattleInfoListResponse : ResponsePacket
{
	public class BattleInfo
	{
		public int start_date;
		public bool room_create_flg;
		public int round_no;
	}

	public OTPvPGetBattleInfoListResponse.BattleInfo[] list;
	public OTPvPGetBattleInfoListResponse.BattleInfo[] battleInfoList;
}
