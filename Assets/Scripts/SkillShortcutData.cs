/*
 * Shortcut entry for a skill that holds the skill instance and its display info. The id-based
 * constructor builds both from the global skill item and skill tables. It takes the skill number
 * and point cost from the item's charge0 normal skill. Paired methods set and clear a cached
 * equipment list packet with its use time, and a forced no-use time.
 */
using UnityEngine;

public partial class SkillShortcutData : ShortcutData
{
	public SkillInstance skill;

	public SkillInfo skillInfo;

	public EquipListResponsePacket eqListPacket;

	public InventoryListResponsePacket.Bag[] eqListbags;

	public float eqPacketUseTime;

	public float forceNotUseSkillTime;

	public SkillShortcutData(SkillInstance in_skill)
	{
		this.kind = ShortcutKind.Skill;
		this.skill = in_skill;
	}

	public SkillShortcutData(SkillInstance in_skill, SkillInfo info)
	{
		this.kind = ShortcutKind.Skill;
		this.skill = in_skill;
		this.skillInfo = info;
	}

	public SkillShortcutData(int skill_item_id)
	{
		this.kind = ShortcutKind.Skill;
		SkillItemElement skillItem = GlobalResources.GLOBAL_RESOURCES.skillItemData.find(skill_item_id);
		SkillElement skill = GlobalResources.GLOBAL_RESOURCES.skillData.find(skillItem.charge0_normal_skill_id);
		this.skill = new SkillInstance(skillItem);
		// Name, level limit and icon come from the skill item, while the point cost comes from the
		// linked skill.
		this.skillInfo = new SkillInfo(skillItem.japanese_name, skillItem.limitLv, skill.consume_skill_point, skillItem.icon_texture_name);
		this.skillInfo.skillNo = skill.skill_no;
		this.skillInfo.skillItemNo = skillItem.skill_item_no;
	}

	public override ShortCutDataType shortCutClassType
	{
		get
		{
			return ShortCutDataType.SKILL;
		}
	}

	public void UsedWeaponCheckEqlistInfo(EquipListResponsePacket eqListPacket, InventoryListResponsePacket.Bag[] eqListbags, float eqPacketUseTime)
	{
		this.eqListPacket = eqListPacket;
		this.eqListbags = eqListbags;
		this.eqPacketUseTime = eqPacketUseTime;
	}

	public void ResetUsedWeaponCheckEqlistInfo()
	{
		// Resetting restores the defaults of a fresh object: null references and zero time.
		this.eqListPacket = null;
		this.eqListbags = null;
		this.eqPacketUseTime = 0f;
	}

	public void ForceNotUseSkill(float forceNotUseSkillTime)
	{
		this.forceNotUseSkillTime = forceNotUseSkillTime;
	}

	public void ResetForceNotUseSkill()
	{
		this.forceNotUseSkillTime = 0f;
	}
}
