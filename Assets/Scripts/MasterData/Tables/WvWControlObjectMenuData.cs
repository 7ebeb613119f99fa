using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwControlObjectMenuData: rows of WvWControlObjectMenuElement, found by the first column of the file.</summary>
public class WvWControlObjectMenuData : MasterTable<WvWControlObjectMenuData, WvWControlObjectMenuElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public List<WvWControlObjectMenuElement> findMenuList(long key) { return FindKeyList(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWControlObjectMenuElement
{
	/// <summary>How much a crystal heals, by the siege rank of the player.</summary>
	public class HealInfoData
	{
		/// <summary>Percent of one HP per crystal at each rank (index: rank); 100 where none is set.</summary>
		public int[] heal_rate = new int[0];

		public int GetHealPoint(int wvw_rank, int cost_crystal)
		{
			int rate = (wvw_rank >= 0 && wvw_rank < heal_rate.Length) ? heal_rate[wvw_rank] : 100;
			return cost_crystal * rate / 100;
		}
	}

	/// <summary>A tier: after occupy_time minutes of holding, up to add_max can be added.</summary>
	public struct AddInfo
	{
		public int occupy_time;
		public int add_max;
	}

	public int object_control_id;
	public int WvWMoveId;
	public enum CONTROL_MENU_TYPE
	{
		ADD_ATKMDEF_LV3,
		ADD_DEFMDEF_LV1,
		ADD_DEFMDEF_LV2,
		ADD_DEFMDEF_LV3,
		AddDefMdefLv1,
		AddDefMdefLv2,
		AddDefMdefLv3,
		AddMhpMenu,
		ChargeMenu,
		HealMenu,
		MoveMenu,
		OBJECT_REPAIR,
		PassFieldMenu,
		SUMMON_LV1,
		SUMMON_LV2,
		SUMMON_LV3,
		SpSummonLv1,
		SpSummonLv2,
		SpSummonLv3,
		TransportMenu,
	}

	public HealInfoData HealInfo = new HealInfoData();
	public int add_defmdef_need_cost;
	public int add_defmdef_occupy_time;
	/// <summary>Max HP addition tiers, by how long the object has been held (ascending occupy_time).</summary>
	public AddInfo[] add_info = new AddInfo[0];
	public int charge_interval;
	public int createWeaponID;
	public string icon_name;
	public int id;
	public bool isAddDefMdefLv1Menu;
	public bool isAddDefMdefLv2Menu;
	public bool isAddDefMdefLv3Menu;
	public bool isAddMHPMenu;
	public bool isChargeMenu;
	public bool isHealMenu;
	public bool isSpSummonLv1Menu;
	public bool isSpSummonLv2Menu;
	public bool isSpSummonLv3Menu;
	public string skill_explain;
	public string skill_name;
	public int summon_need_cost;
	public int summon_rule;
	public int summon_rule_option;
	public int type;
}
