using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonSkinColorData: rows of HairSalonSkinColorListElement, found by the first column of the file.</summary>
public class HairSalonSkinColorData : MasterTable<HairSalonSkinColorData, HairSalonSkinColorListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonSkinColorListElement
{
	public int clear_quest;
}
