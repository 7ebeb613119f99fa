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
	/// <summary>Level one of the skill's line (rows of a line share base_skill_item_no; level in skill_level).</summary>
	public SkillItemElement GetLevelOneSkill(long skillItemNo)
	{
		SkillItemElement skill = find(skillItemNo);
		return skill == null ? null : Array.Find(elements, row => row.base_skill_item_no == skill.base_skill_item_no && row.skill_level == 1);
	}

	/// <summary>Whether two skills sit on the same skill tree node (same base_skill_item_no).</summary>
	public bool CompareSkill_Node(long skillItemNo, long otherSkillItemNo)
	{
		SkillItemElement a = find(skillItemNo);
		SkillItemElement b = find(otherSkillItemNo);
		return a != null && b != null && a.base_skill_item_no == b.base_skill_item_no;
	}

	/// <summary>The skills every job starts with (IsDefaultSKill), in table order.</summary>
	public List<SkillItemElement> FindDefaultSkill()
	{
		return FindAll(e => e.IsDefaultSKill);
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

	/// <summary>What starts a skill; the special slots' triggers are the numbers SpecialShortcutData reads (7 attack, 8 jump, 9 step, 11 boost).</summary>
	public enum SkillTrigger
	{
		ACTIVE,
		Active,
		ActiveMaster,
		Attack,
		FixedAttack,
		Passive,
		Reinforce,
		AtkCombo3 = 7,
		JumpAtk = 8,
		HikoukiWait = 9,
		Shot = 10,
		SkillBoost = 11,
		ShotByAll = 12,
	}

	public int base_skill_item_no;
	public bool IsActiveSkill;
	public bool IsDefaultSKill;
	public int SetSendData;
	public string branchType;
	public string charge0_jumpping_skill_id;
	public string charge0_normal_skill_id;
	public string charge0_riding_skill_id;
	public int charge1_charge_time;
	public string charge1_jumpping_skill_id;
	public string charge1_normal_skill_id;
	public string charge1_riding_skill_id;
	public int charge2_charge_time;
	public string charge2_jumpping_skill_id;
	public string charge2_normal_skill_id;
	public string charge2_riding_skill_id;
	public int charge3_charge_time;
	public string charge3_jumpping_skill_id;
	public string charge3_normal_skill_id;
	public string charge3_riding_skill_id;
	public int clear_quest_no;
	public int condition_display;
	public int costPoint;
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
		string[] skill_ids =
		{
			charge0_normal_skill_id, charge0_jumpping_skill_id, charge0_riding_skill_id,
			charge1_normal_skill_id, charge1_jumpping_skill_id, charge1_riding_skill_id,
			charge2_normal_skill_id, charge2_jumpping_skill_id, charge2_riding_skill_id,
			charge3_normal_skill_id, charge3_jumpping_skill_id, charge3_riding_skill_id,
		};
		foreach (string id in skill_ids)
		{
			if (!string.IsNullOrEmpty(id) && id != "0" && !ids.Contains(id))
			{
				ids.Add(id);
			}
		}
		return ids;
	}

	/// <summary>A passive skill the player switches on by hand, for a charged time.</summary>
	public bool IsManualPassive;

	/// <summary>
	/// Whether the skill can be used with the equipment: with a dual-weapon pairing (dual type above
	/// 0) the pairing's flag decides, otherwise the flag of the right or left weapon's category
	/// (slot 0 is category 1).
	/// </summary>
	public bool IsUsedSkill(byte right_weapon_category, byte dual_weapon_type, byte left_weapon_category)
	{
		if (dual_weapon_type > 0)
		{
			return IsFlagged(usedDualType, dual_weapon_type);
		}
		return IsFlagged(usedWeapons, right_weapon_category) || IsFlagged(usedWeapons, left_weapon_category);
	}

	private static bool IsFlagged(int[] flags, int number)
	{
		return flags != null && number > 0 && number <= flags.Length && flags[number - 1] != 0;
	}
}
