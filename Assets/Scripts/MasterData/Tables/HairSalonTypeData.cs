using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonTypeData: rows of HairSalonTypeListElement, found by the first column of the file.</summary>
public class HairSalonTypeData : MasterTable<HairSalonTypeData, HairSalonTypeListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonTypeListElement
{
	public int clear_quest;
	public int hair_type_id;
}
