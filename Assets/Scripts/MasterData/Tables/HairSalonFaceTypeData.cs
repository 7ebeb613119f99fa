using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonFaceTypeData: rows of HairSalonFaceListElement, found by the first column of the file.</summary>
public class HairSalonFaceTypeData : MasterTable<HairSalonFaceTypeData, HairSalonFaceListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonFaceListElement : IHairSatonTypeElement
{
	public int clear_quest;
	/// <summary>Item the change costs, its amount, and the money it costs.</summary>
	public int item_no;
	public int item_count;
	public int price;

	public int ID { get { return face_type_id; } }
	public int ItemNo { get { return item_no; } }
	public int ItemCount { get { return item_count; } }
	public int Price { get { return price; } }
	public int face_type_id;
}
