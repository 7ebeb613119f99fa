using System;
using System.Collections.Generic;

/// <summary>GlobalResources.skillItemData: rows of SkillItemElement, found by the first column of the file.</summary>
public class SkillItemData : MasterTable<SkillItemData, SkillItemElement>
{
	public SkillItemElement GetData(long key) { return find(key); }
	/// <summary>The first skill started by the trigger (the special attack and jump skills), or null.</summary>
	public SkillItemElement GetSpecialSkillItem(SkillItemElement.SkillTrigger trigger)
	{
		return Array.Find(elements, e => e.trigger == (int)trigger);
	}
	/// <summary>Level one of the skill's line (rows of a line share base_skill_item_no; level in skill_lv).</summary>
	public SkillItemElement GetLevelOneSkill(long skillItemNo)
	{
		SkillItemElement skill = find(skillItemNo);
		return skill == null ? null : Array.Find(elements, row => row.base_skill_item_no == skill.base_skill_item_no && row.skill_lv == 1);
	}

	/// <summary>Whether two skills sit on the same skill tree node (same base_skill_item_no).</summary>
	public bool CompareSkill_Node(long skillItemNo, long otherSkillItemNo)
	{
		SkillItemElement a = find(skillItemNo);
		SkillItemElement b = find(otherSkillItemNo);
		return a != null && b != null && a.base_skill_item_no == b.base_skill_item_no;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SkillItemElement
{
	/// <summary>Job experience a skill boost costs.</summary>
	public int skillboost_cost_jexp;
	public string japanese_description;
	/// <summary>Weapon categories and dual types the skill can be used with (0: none).</summary>
	public int[] usedWeapons = new int[0];
	public int[] usedDualType = new int[0];
	public enum DualWeaponType
	{
		DualColtAndSword,
		DualDaggerAndShield,
		DualDaggerAndSword,
		DualGrenAndShield,
		DualGrenAndSword,
		DualHandgunAndShield,
		DualLanceAndShield,
		DualShurikenAndShield,
		DualSwordAndXbow,
		DualValinsAndMagic,
	}

	public enum SkillTrigger
	{
		ACTIVE,
		Active,
		ActiveMaster,
		AtkCombo3,
		Attack,
		FixedAttack,
		HikoukiWait,
		JumpAtk,
		Passive,
		Reinforce,
		Shot,
		ShotByAll,
		SkillBoost,
	}

	public int base_skill_item_no;
	public int skill_lv;
	public bool IsActiveSkill;
	public bool IsDefaultSKill;
	public int SetSendData;
	public string branchType;
	public int charge0_jumpping_skill_id;
	public int charge0_normal_skill_id;
	public int charge0_riding_skill_id;
	public int charge1_charge_time;
	public int charge1_jumpping_skill_id;
	public int charge1_normal_skill_id;
	public int charge1_riding_skill_id;
	public int charge2_charge_time;
	public int charge2_jumpping_skill_id;
	public int charge2_normal_skill_id;
	public int charge2_riding_skill_id;
	public int charge3_charge_time;
	public int charge3_jumpping_skill_id;
	public int charge3_normal_skill_id;
	public int charge3_riding_skill_id;
	public int clear_quest_no;
	public int condition_display;
	public bool costPoint;
	public int ele;
	public bool enable;
	public string icon_texture_name;
	public int isMasterRegist;
	public string japanese_name;
	public int jobNo;
	public int limitLv;
	public int limit_reincarnation_count_min;
	public int[] precondition_skill_item_no;
	public SkillItemElement skillItem;
	public int skillItemNo;
	public int skill_item_no;
	public int skill_level;
	public int skillboost_buff_id;
	public int skillitem_no;
	public int trigger;
	public bool unique_flg;

	/// <summary>The skills the item uses (its charge stages' normal, jumping and riding skills), each once, as text.</summary>
	public List<string> GetSkillIds()
	{
		var ids = new List<string>();
		int[] skill_ids =
		{
			charge0_normal_skill_id, charge0_jumpping_skill_id, charge0_riding_skill_id,
			charge1_normal_skill_id, charge1_jumpping_skill_id, charge1_riding_skill_id,
			charge2_normal_skill_id, charge2_jumpping_skill_id, charge2_riding_skill_id,
			charge3_normal_skill_id, charge3_jumpping_skill_id, charge3_riding_skill_id,
		};
		foreach (int id in skill_ids)
		{
			if (id != 0 && !ids.Contains(id.ToString()))
			{
				ids.Add(id.ToString());
			}
		}
		return ids;
	}
}
