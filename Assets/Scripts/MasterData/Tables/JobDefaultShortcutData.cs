using System;
using System.Collections.Generic;

/// <summary>GlobalResources.jobDefaultShortcutData: rows of JobDefaultShortcutElement, found by the first column of the file.</summary>
public class JobDefaultShortcutData : MasterTable<JobDefaultShortcutData, JobDefaultShortcutElement>
{
	/// <summary>The default shortcut slots of a job (all rows keyed by the job number).</summary>
	public new JobDefaultShortcutElement[] Find(long jobNo)
	{
		return FindKeyArray(jobNo);
	}
}

/// <summary>A row of master data: one default shortcut slot of a job (the same columns as the fixed shortcut slots).</summary>
public class JobDefaultShortcutElement : FixedShortcutElement
{
}
