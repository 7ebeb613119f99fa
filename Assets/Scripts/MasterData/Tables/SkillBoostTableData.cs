using System;
using System.Collections.Generic;

/// <summary>GlobalResources.skillBoostTableData: rows of SkillBoostTableElement, found by the first column of the file.</summary>
public class SkillBoostTableData : MasterTable<SkillBoostTableData, SkillBoostTableElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SkillBoostTableElement
{
	public int coolTime;
	public int effectTime;
	public int needJobExp;
}
