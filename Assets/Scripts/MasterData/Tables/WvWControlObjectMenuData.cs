using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwControlObjectMenuData: rows of WvWControlObjectMenuElement, found by the first column of the file.</summary>
public class WvWControlObjectMenuData : MasterTable<WvWControlObjectMenuData, WvWControlObjectMenuElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public WvWControlObjectMenuElement[] findMenuList(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWControlObjectMenuElement
{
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

	public int HealInfo;
	public int add_defmdef_need_cost;
	public int add_defmdef_occupy_time;
	public int[] add_info;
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
