using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildSkillData: rows of GuildSkillElement, found by the first column of the file.</summary>
public class GuildSkillData : MasterTable<GuildSkillData, GuildSkillElement>
{
	/// <summary>The skill of effect kind kind at level lv (null when there is none).</summary>
	public GuildSkillElement find(long kind, long lv)
	{
		return Array.Find(elements, e => e.effect_kind == kind && e.effect_level == lv);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildSkillElement
{
	public enum SkillKind
	{
		SKILL_KIND_ADD_MEMBER,
		SKILL_KIND_ATK,
		SKILL_KIND_DEF,
		SKILL_KIND_DEX,
		SKILL_KIND_GARAGE,
		SKILL_KIND_GARDIAN,
		SKILL_KIND_GUARD,
		SKILL_KIND_INT,
		SKILL_KIND_MHP,
		SKILL_KIND_MSP,
		SKILL_KIND_SHIELD,
	}

	// skill_type 1 is the active skill, with a cost, a cooldown and a use (GuildSkillBar.InfoUpdate, GuildSkillDetail.InfoUpdate).
	public enum SkillType
	{
		SKILL_TYPE_PASSIVE,
		SKILL_TYPE_ACTIVE,
	}

	public int available_loguin_num;
	public int cost_point;
	public short effect_kind;
	public int effect_level;
	public int effect_value;
	public string icon_path;
	public int learn_guild_lv;
	public string skill_description;
	public string skill_name;
	public int skill_no;
	public int skill_type;
	public int use_cost_point;
}
