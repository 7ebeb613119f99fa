using System;
using System.Collections.Generic;

/// <summary>GlobalResources.skillData: rows of SkillElement, found by the first column of the file.</summary>
public class SkillData : MasterTable<SkillData, SkillElement>
{
	public SkillElement GetData(long key) { return find(key); }
	public SkillElement Element(long key) { return find(key); }
	public SkillElement GetSkillElement(long key) { return find(key); }

	/// <summary>The skill of a name (the skill items' charge columns name their skills), else of the key.</summary>
	public new SkillElement find(string key)
	{
		return RowData("name", key) ?? base.find(key);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SkillElement
{
	/// <summary>The user passes through other players while the skill runs.</summary>
	public bool ignore_user_collision;
	/// <summary>How auto play uses the skill: its target kind (2: not used on a target) and range kind.</summary>
	public int auto_skill_target;
	public int auto_skill_range;
	/// <summary>Distance at which auto play uses the skill.</summary>
	public float min_range;
	public float max_range;
	public float adjustment_length;
	public byte adjustment_target;
	public int adjustment_type;
	public int black_out_time;
	public int camera_shake_id;
	public int camera_zoom_id;
	public int consume_skill_point;
	public int cool_time;
	public bool coordinate_selecting;
	public int derivation_skill_id;
	public int derivation_type;
	public int[] hit_group_no;
	public int invoke_time;
	public string script;
	public SkillMotionElement[] skill_motion_by_weapon;
	/// <summary>The motion for the equipped weapon category (the table holds one per category; the
	/// first stands in for a category it lacks). A dual-weapon pairing shares its category's motion.</summary>
	public SkillMotionElement get_skill_motion_by_weapon(byte weapon_category, byte dual_weapon_type)
	{
		if (skill_motion_by_weapon == null || skill_motion_by_weapon.Length == 0)
		{
			return null;
		}
		if (weapon_category < skill_motion_by_weapon.Length && skill_motion_by_weapon[weapon_category] != null)
		{
			return skill_motion_by_weapon[weapon_category];
		}
		return skill_motion_by_weapon[0];
	}
	public int skill_no;
	/// <summary>The name skill items give it (SkillItemElement.charge0_normal_skill_id and the other charge columns).</summary>
	public string name;
	public int skill_type;
	public int spellcasting_time;
	public int stiffen_time;
	public string[] value;
	/// <summary>The effects (EffectData ids) the skill makes, loaded ahead of use.</summary>
	public string[] effect_ids = new string[0];

	/// <summary>
	/// The skills of the ids, each followed by the skills it derives into for the weapon types
	/// (derivation_type 0: any weapon); each skill once.
	/// </summary>
	public static List<SkillElement> GetSkillElementsAddDeriveSkills(List<string> skillIds, int right_weapon_type, int left_weapon_type)
	{
		var skills = new List<SkillElement>();
		foreach (string id in skillIds)
		{
			long no;
			SkillElement skill = long.TryParse(id, out no) ? GlobalResources.GLOBAL_RESOURCES.skillData.find(no) : null;
			while (skill != null && !skills.Contains(skill))
			{
				skills.Add(skill);
				if (skill.derivation_skill_id == 0 || (skill.derivation_type != 0 && skill.derivation_type != right_weapon_type && skill.derivation_type != left_weapon_type))
				{
					break;
				}
				skill = GlobalResources.GLOBAL_RESOURCES.skillData.find(skill.derivation_skill_id);
			}
		}
		return skills;
	}

	/// <summary>The effects of the skills, each once (ids missing from EffectData are skipped).</summary>
	public static List<EffectElement> GetEffectsBySkills(List<SkillElement> skills)
	{
		var effects = new List<EffectElement>();
		foreach (SkillElement skill in skills)
		{
			foreach (string id in skill.effect_ids)
			{
				EffectElement effect = GlobalResources.GLOBAL_RESOURCES.effectData.find(id);
				if (effect != null && !effects.Contains(effect))
				{
					effects.Add(effect);
				}
			}
		}
		return effects;
	}
}
