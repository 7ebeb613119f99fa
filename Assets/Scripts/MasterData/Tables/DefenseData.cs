using System;
using System.Collections.Generic;

/// <summary>GlobalResources.defenseData: rows of DefenseElement, found by the first column of the file.</summary>
public class DefenseData : MasterTable<DefenseData, DefenseElement>
{
	/// <summary>Every row of the key (rows may share a key).</summary>
	public DefenseElement[] findArray(long key) { return FindKeyArray(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class DefenseElement
{
	/// <summary>BGM played on a win and on a loss.</summary>
	public string winBgmName;
	public string loseBgmName;
	/// <summary>0: the key item is not used up on joining.</summary>
	public int consume_type;
	public enum Category
	{
		All,
		Challenge,
		DEFENSE_SELECT,
		HAVE_ITEM,
		Kind,
		Pve,
		RESEARCH_SELECT,
		Record,
		Shelter,
		Stamp,
	}

	public enum ConsumeType
	{
		Ap,
	}

	public int LimitLevelMax;
	public int LimitLevelMin;
	public int dataNo;
	public string description;
	public System.DateTime end_date;
	public string fightBgmName;
	public int id;
	public bool isDisableDispType;
	public bool isPermitLocale;
	public int join_num;
	public int key_item;
	public int limit_time_sec;
	public string name;
	public string preBgmName;
	public int shop_no;
	public System.DateTime start_date;
}
