using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public struct GuardianData
{
	public int atk;
	public int charactor_no;
	public int cri;
	public int def;
	public int exp;
	public int facility_no;
	public int matk;
	public int mdef;
	public int mhp;
	public int mob_no;
	public string monster_jname;
	public int point;
	public int protector_magdef;
	public int protector_phydef;
	public int status_dex;
	public int status_mhp;
	public string status_text;
	public int taking_state;
	public int uid;
	public int weapon_min_atk;
	public int weapon_min_magatk;

	/// <summary>A copy of the list of the reply (empty when it has none).</summary>
	public static GuardianData[] Create(GuardianData[] list)
	{
		return (list != null) ? (GuardianData[])list.Clone() : new GuardianData[0];
	}
}
