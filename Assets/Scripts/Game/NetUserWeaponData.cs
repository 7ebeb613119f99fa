/// <summary>
/// A weapon's unique info as the purchase page reads it (CommonUtil.GetPurchseUrl): the fields
/// whose names start with STR, CON and ACC_ are read by name, as Int64.
/// </summary>
public class NetUserWeaponData
{
	public int weaponType;
	public long level_up;
	public int create_lot;
	public int def_ability;
	public int upgrade_catalyst_index;

	public long STR_MIN_ATK;
	public long STR_MAX_ATK;
	public long STR_MIN_MATK;
	public long STR_MAX_MATK;
	public long STR_SLOT_CNT;
	public long STR_SLOT_CAP;
	public long CON_ELEMENT;
	public long ACC_DEX;
	public long ACC_INT;
	public long ACC_STR;
	public long ACC_PER;
	public long ACC_WIS;

	/// <summary>The data of the weapon detail reply; an empty data for no reply.</summary>
	public static NetUserWeaponData MakeData(ItemInfoWeaponResponsePacket packet)
	{
		var data = new NetUserWeaponData();
		if (packet == null)
		{
			return data;
		}
		data.weaponType = packet.weapon_type;
		data.level_up = packet.inUpgradeCount;
		data.create_lot = packet.no;
		data.def_ability = packet.excltOption;
		data.upgrade_catalyst_index = packet.sectionSkill;
		data.STR_MIN_ATK = packet.inMinATK;
		data.STR_MAX_ATK = packet.inMaxATK;
		data.STR_MIN_MATK = packet.inMinMATK;
		data.STR_MAX_MATK = packet.inMaxMATK;
		data.STR_SLOT_CNT = packet.slot_cnt;
		data.STR_SLOT_CAP = packet.slot_cap;
		data.CON_ELEMENT = packet.element_no;
		data.ACC_DEX = packet.mod1;
		data.ACC_INT = packet.mod2;
		data.ACC_STR = packet.atc;
		data.ACC_PER = packet.fin;
		data.ACC_WIS = packet.staMaxAdv;
		return data;
	}
}

/// <summary>
/// Head equipment's unique info as the purchase page reads it; same naming as NetUserWeaponData.
/// The head equipment reply carries only the unique number, so the values stay 0.
/// </summary>
public class NetUserHeadEquipData
{
	public int mainType;
	public int subType;
	public long level_up;
	public int create_lot;
	public int def_ability;

	public long STR_0;
	public long STR_1;
	public long STR_2;
	public long STR_3;
	public long STR_4;
	public long STR_5;
	public long CON_0;
	public long ACC_DEX;
	public long ACC_INT;
	public long ACC_STR;
	public long ACC_PER;
	public long ACC_WIS;

	public static NetUserHeadEquipData MakeData(ItemInfoHeadEquipResponsePacket packet)
	{
		return new NetUserHeadEquipData();
	}
}
