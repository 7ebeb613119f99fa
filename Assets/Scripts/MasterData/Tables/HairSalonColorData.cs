using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonColorData: rows of HairSalonColorListElement, found by the first column of the file.</summary>
public class HairSalonColorData : MasterTable<HairSalonColorData, HairSalonColorListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonColorListElement
{
	public int clear_quest;
}
