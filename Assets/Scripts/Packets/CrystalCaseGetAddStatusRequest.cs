/// <summary>
/// Asks for the bonuses the crystal case grants. The items array of ints stays null unless the
/// caller assigns it, since the constructor leaves it unset. In the reply, the add_ fields are all
/// ints, covering HP, SP, attack, defense and five stats. The soulgem_add_ fields hold the five
/// stats and a bag weight limit as ints. They also hold critical, damage, speed, experience and
/// drop rates as floats.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_GET_ADD_STATUS_REQ, typeof(CrystalCaseGetAddStatusResponse))]
public class CrystalCaseGetAddStatusRequest : RequestPacket
{
	public int[] items;

	public CrystalCaseGetAddStatusRequest()
	{
	}
}

[Packet(PacketType.CRYSTAL_CASE_GET_ADD_STATUS_RES)]
public class CrystalCaseGetAddStatusResponse : ResponsePacket
{
	public int add_mhp;
	public int add_msp;
	public int add_min_atk;
	public int add_max_atk;
	public int add_min_matk;
	public int add_max_matk;
	public int add_def;
	public int add_mdef;
	public int add_str;
	public int add_vit;
	public int add_int;
	public int add_men;
	public int add_dex;
	public int soulgem_add_str;
	public int soulgem_add_vit;
	public int soulgem_add_int;
	public int soulgem_add_men;
	public int soulgem_add_dex;
	public float soulgem_add_weapon_critical;
	public float soulgem_add_protector_critical;
	public float soulgem_add_gem_dmg_player_rate;
	public float soulgem_add_gem_dmg_mob_rate;
	public float soulgem_add_move_speed_rate;
	public float soulgem_add_cool_speed_rate;
	public int soulgem_add_bag_weight_limit;
	public float soulgem_add_exp_rate;
	public float soulgem_add_jexp_rate;
	public float soulgem_add_drop_rate;
}
