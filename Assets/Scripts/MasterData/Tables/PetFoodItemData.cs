using System;
using System.Collections.Generic;

/// <summary>GlobalResources.petFoodItemData: rows of PetFoodItemElement, found by the first column of the file.</summary>
public class PetFoodItemData : MasterTable<PetFoodItemData, PetFoodItemElement>
{
	/// <summary>What food item item_no gives pet pet_no (null: the pet does not eat it).</summary>
	public PetFoodItemElement Find(long item_no, long pet_no)
	{
		return Array.Find(elements, e => e.item_no == item_no && e.pet_no == pet_no);
	}

	/// <summary>The food items pet pet_no eats, in table order.</summary>
	public List<int> GetUseFoodList(long pet_no)
	{
		List<int> list = new List<int>();
		foreach (PetFoodItemElement e in elements)
		{
			if (e.pet_no == pet_no && !list.Contains(e.item_no))
			{
				list.Add(e.item_no);
			}
		}
		return list;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PetFoodItemElement
{
	public int item_no;
	public int pet_no;
	public int exp;
}
