using System;
using System.Collections.Generic;

/// <summary>GlobalResources.pvRuleData: rows of PvRuleElement, found by the first column of the file.</summary>
public class PvRuleData : MasterTable<PvRuleData, PvRuleElement>
{
	/// <summary>The rows whose shopNo is the value.</summary>
	public PvRuleElement[] findShopNoList(long value) { return FindByColumn("shopNo", value); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PvRuleElement
{
	public const int DEFAULT_LOW_LIMIT_LEVEL = 1;

	public enum TeamType
	{
		A,
		All,
		B,
		CLAN,
		DEFAULT,
		EACH,
		HowTo_NULL,
		HowTo_select,
		INDIVIDUAL,
		INVALID,
		MULTI,
		NONE,
		None,
		Normal,
		Single,
		TEAM,
		TEAM_NONE,
		TWO,
		UNDEFINED,
	}

	public int id;
	public bool isNotEditLevel;
	public bool isNotEditPassword;
	public bool isNotEditPlayTime;
	public bool isNotEditRoomName;
	public int isWatch;
	public string jpDesc;
	public string jpName;
	public List<int> killNumList;
	public List<int> limitTimeList;
	public List<int> mapList;
	public List<int> personNumList;
	/// <summary>False for a rule closed in this region's build (absent column: open).</summary>
	public bool permit_locale = true;
	public int shopNo;
	public int teamType;

	/// <summary>Whether rooms of this rule may be made and listed here.</summary>
	public bool isPermitLocale()
	{
		return permit_locale;
	}
}
