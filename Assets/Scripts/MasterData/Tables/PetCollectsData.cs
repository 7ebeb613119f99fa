using System;
using System.Collections.Generic;

/// <summary>GlobalResources.petCollectsData: rows of PetCollectsElement, found by the first column of the file.</summary>
public class PetCollectsData : MasterTable<PetCollectsData, PetCollectsElement>
{
	public List<PetCollectsElement> AllData() { return FindAll(); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PetCollectsElement
{
	public int pet_no;
}
