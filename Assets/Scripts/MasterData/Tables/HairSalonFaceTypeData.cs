using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonFaceTypeData: rows of HairSalonFaceListElement, found by the first column of the file.</summary>
public class HairSalonFaceTypeData : MasterTable<HairSalonFaceTypeData, HairSalonFaceListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonFaceListElement
{
	public int clear_quest;
	public int face_type_id;
}
