using System;
using System.Collections.Generic;

/// <summary>GlobalResources.petLevelsData: rows of PetLevelsElement, found by the first column of the file.</summary>
public class PetLevelsData : MasterTable<PetLevelsData, PetLevelsElement>
{
	/// <summary>The row of level lv in experience table tableNo (null when there is none).</summary>
	public PetLevelsElement find(long tableNo, long lv)
	{
		return Array.Find(elements, e => e.exp_table_no == tableNo && e.level == lv);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PetLevelsElement
{
	public int exp_table_no;
	public int level;
	public int total_exp;
}
