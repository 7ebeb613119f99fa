using System;
using System.Collections.Generic;

/// <summary>GlobalResources.weaponCategoryData: rows of WeaponCategoryElement, found by the first column of the file.</summary>
public class WeaponCategoryData : MasterTable<WeaponCategoryData, WeaponCategoryElement>
{
	public WeaponCategoryElement Get(long key) { return find(key); }
	public WeaponCategoryElement GetData(long key) { return find(key); }

	/// <summary>The row of a weapon category for a dual weapon type (null when there is none).</summary>
	public WeaponCategoryElement find(long category, long dualType)
	{
		return Array.Find(elements, e => e.id == category && e.dual_weapon_type == dualType);
	}

	/// <summary>The categories by id.</summary>
	public Dictionary<int, WeaponCategoryElement> ctgryDic
	{
		get
		{
			var byId = new Dictionary<int, WeaponCategoryElement>();
			foreach (WeaponCategoryElement row in elements)
			{
				byId[row.id] = row;
			}
			return byId;
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WeaponCategoryElement
{
	public int id;
	public int dual_weapon_type;
	/// <summary>The normal attack skill of the category.</summary>
	public int defaultSkillItemNo;
	public byte weaponCategoryNo;
	/// <summary>Numbers (as text) of the weapon types of the category.</summary>
	public string[] weaponIDs = new string[0];
	public string weaponCategoryName;
}
