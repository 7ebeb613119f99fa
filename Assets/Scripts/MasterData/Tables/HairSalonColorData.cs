using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonColorData: rows of HairSalonColorListElement, found by the first column of the file.</summary>
public class HairSalonColorData : MasterTable<HairSalonColorData, HairSalonColorListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonColorListElement : IHairSatonTypeElement
{
	public int clear_quest;
	/// <summary>Id of the hair colour the choice gives.</summary>
	public int hair_color_id;
	/// <summary>Item the change costs, its amount, and the money it costs.</summary>
	public int item_no;
	public int item_count;
	public int price;

	public int ID { get { return hair_color_id; } }
	public int ItemNo { get { return item_no; } }
	public int ItemCount { get { return item_count; } }
	public int Price { get { return price; } }
}
