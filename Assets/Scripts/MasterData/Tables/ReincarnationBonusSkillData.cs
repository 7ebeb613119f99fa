using System;
using System.Collections.Generic;

/// <summary>GlobalResources.reincarnationBonusSkillData: rows of ReincarnationBonusSkillElement, found by the first column of the file.</summary>
public class ReincarnationBonusSkillData : MasterTable<ReincarnationBonusSkillData, ReincarnationBonusSkillElement>
{
	/// <summary>Whether the bonus skill item may be exchanged for another of its group.</summary>
	public bool IsChangeable(int bonus_skillitem_no)
	{
		ReincarnationBonusSkillElement element = FindBySkillItemNo(bonus_skillitem_no);
		return element != null && element.is_changeable;
	}

	/// <summary>Every bonus skill of the group that bonus_skillitem_no belongs to (it included); empty when it has none.</summary>
	public ReincarnationBonusSkillElement[] findSameGroupFromBonusSkillItemNo(int bonus_skillitem_no)
	{
		ReincarnationBonusSkillElement element = FindBySkillItemNo(bonus_skillitem_no);
		return element == null ? new ReincarnationBonusSkillElement[0] : Array.FindAll(elements, e => e.group == element.group);
	}

	private ReincarnationBonusSkillElement FindBySkillItemNo(int bonus_skillitem_no)
	{
		return Array.Find(elements, e => e.bonus_skillitem_no == bonus_skillitem_no);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ReincarnationBonusSkillElement
{
	public int bonus_skillitem_no;
	public int group;
	public bool is_changeable;
}
