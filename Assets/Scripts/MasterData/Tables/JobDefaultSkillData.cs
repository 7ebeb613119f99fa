using System;
using System.Collections.Generic;

/// <summary>GlobalResources.jobDefaultSkillData: rows of JobDefaultSkillElement, found by the first column of the file.</summary>
public class JobDefaultSkillData : MasterTable<JobDefaultSkillData, JobDefaultSkillElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class JobDefaultSkillElement
{
}
