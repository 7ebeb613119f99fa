using System;
using System.Collections.Generic;

/// <summary>GlobalResources.reincarnationBonusSkillData: rows of ReincarnationBonusSkillElement, found by the first column of the file.</summary>
public class ReincarnationBonusSkillData : MasterTable<ReincarnationBonusSkillData, ReincarnationBonusSkillElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ReincarnationBonusSkillElement
{
	public int bonus_skillitem_no;
}
