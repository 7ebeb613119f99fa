using System;
using System.Collections.Generic;

/// <summary>GlobalResources.jobDefaultSkillData: rows of JobDefaultSkillElement, found by the first column of the file.</summary>
public class JobDefaultSkillData : MasterTable<JobDefaultSkillData, JobDefaultSkillElement>
{
	/// <summary>The default skills (skill item numbers) of a job; null for a job with no row.</summary>
	public int[] Find(byte jobNo)
	{
		JobDefaultSkillElement row = find(jobNo);
		return row != null ? row.skill_item_nos : null;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class JobDefaultSkillElement
{
	public int job_no;
	public int[] skill_item_nos = new int[0];
}
