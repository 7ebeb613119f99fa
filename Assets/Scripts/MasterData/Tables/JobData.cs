using System;
using System.Collections.Generic;

/// <summary>GlobalResources.jobData: rows of JobElement, found by the first column of the file.</summary>
public class JobData : MasterTable<JobData, JobElement>
{
	/// <summary>The avatars of the jobs (Data/MasterJobAvatarData.bin), kept as read.</summary>
	public byte[] jobAvatarDatBin;

	public void SetJobAvatarDatBin(byte[] bytes)
	{
		jobAvatarDatBin = bytes;
	}

	public JobElement FindByJobID(long jobId) { return find(jobId); }
	public JobElement Get(long jobId) { return find(jobId); }
	public bool CheckJobTree(long jobId) { return find(jobId) != null; }

	/// <summary>A job above the first rank.</summary>
	public bool IsUpperJob(long jobId)
	{
		JobElement job = find(jobId);
		return job != null && job.jobRank > 1;
	}

	public int GetElementCount() { return element_count; }

	public JobElement FindByIndex(int index)
	{
		return index >= 0 && index < elements.Length ? elements[index] : null;
	}

	public int GetJobIndex(long jobId)
	{
		return Array.FindIndex(elements, job => job.id == jobId);
	}

	public string GetFullName(long jobId)
	{
		JobElement job = find(jobId);
		return job != null ? job.name : string.Empty;
	}

	public string GetShortName(long jobId)
	{
		JobElement job = find(jobId);
		return job != null ? job.shortname : string.Empty;
	}

	/// <summary>The jobs that follow a job.</summary>
	public JobElement[] FindElementsByFormer(long formerJobId)
	{
		return Array.FindAll(elements, job => job.formerJobId == formerJobId && job.id != formerJobId);
	}

	/// <summary>The first-rank jobs; rank 0 (the beginner job) too when asked.</summary>
	public JobElement[] GetFirstJobElements(bool withBeginner)
	{
		return Array.FindAll(elements, job => job.jobRank == 1 || (withBeginner && job.jobRank == 0));
	}

	/// <summary>The second-rank jobs that follow a first job.</summary>
	public JobElement[] GetSecondJobElements(long firstJobId)
	{
		return Array.FindAll(elements, job => job.jobRank == 2 && job.formerJobId == firstJobId);
	}

	/// <summary>The third-rank jobs that follow a second job.</summary>
	public JobElement[] GetThirdJobElements(long secondJobId)
	{
		return Array.FindAll(elements, job => job.jobRank == 3 && job.formerJobId == secondJobId);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class JobElement
{
	public AvatarDisplay basicAvatarDisplayMan;
	public AvatarDisplay basicAvatarDisplayWoman;
	public int defAttackSkillNo;
	public string descript;
	public int formerJobId;
	public int id;
	public bool is_skill_complete;
	public int itemUniqueNo;
	public int jobRank;
	public int job_id;
	public int job_no;
	public bool locked;
	public string name;
	public string shortname;
	public int skillItem;
	public byte weaponCategory;
}
