using System;
using System.Collections.Generic;

/// <summary>GlobalResources.reincarnationTriggerData: rows of ReincarnationTriggerElement, found by the first column of the file.</summary>
public class ReincarnationTriggerData : MasterTable<ReincarnationTriggerData, ReincarnationTriggerElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ReincarnationTriggerElement
{
	public int lower_limit_lv;
	public int quest_no;
}
