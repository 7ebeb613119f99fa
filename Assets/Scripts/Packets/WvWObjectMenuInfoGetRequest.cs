/*
 * Payload-free menu-info request paired with its response, whose nested InfoData holds
 * charge_time, occupy_start_time, a WvWForceInfo array, mhp, hp and add_mhp, and two stock counts
 * for each level 1 to 3.
 */
using System;

[Packet(PacketType.WV_W_OBJECT_MENU_INFO_GET_REQ, typeof(WvWObjectMenuInfoGetResponsePacket))]
public class WvWObjectMenuInfoGetRequest : RequestPacket
{
	public WvWObjectMenuInfoGetRequest()
	{
	}
}

[Packet(PacketType.WV_W_OBJECT_MENU_INFO_GET_RES)]
public class WvWObjectMenuInfoGetResponsePacket : ResponsePacket
{
	public class InfoData
	{
		public DateTime charge_time;
		public WvWForceInfo[] force_infoS;
		public DateTime occupy_start_time;
		public int mhp;
		public int hp;
		public int add_mhp;
		public int lv1_add_defmdef_stock;
		public int lv1_summon_crystal_stock;
		public int lv2_summon_crystal_stock;
		public int lv3_summon_crystal_stock;
		public int lv2_add_defmdef_stock;
		public int lv3_add_defmdef_stock;
	}

	public InfoData info;
}
