using System;
using System.Collections.Generic;

/// <summary>GlobalResources.hairSalonSkinColorData: rows of HairSalonSkinColorListElement, found by the first column of the file.</summary>
public class HairSalonSkinColorData : MasterTable<HairSalonSkinColorData, HairSalonSkinColorListElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class HairSalonSkinColorListElement : IHairSatonTypeElement
{
	public int clear_quest;
	/// <summary>Id of the skin colour the choice gives.</summary>
	public int skin_color_id;
	/// <summary>Item the change costs, its amount, and the money it costs.</summary>
	public int item_no;
	public int item_count;
	public int price;

	public int ID { get { return skin_color_id; } }
	public int ItemNo { get { return item_no; } }
	public int ItemCount { get { return item_count; } }
	public int Price { get { return price; } }
}
