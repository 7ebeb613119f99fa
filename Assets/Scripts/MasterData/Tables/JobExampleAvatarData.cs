using System;
using System.Collections.Generic;

/// <summary>GlobalResources.jobExampleAvatarData: rows of JobExampleAvatarElement, found by the first column of the file.</summary>
public class JobExampleAvatarData : MasterTable<JobExampleAvatarData, JobExampleAvatarElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class JobExampleAvatarElement
{
	public AvatarDisplay avatarDisplay;
}
