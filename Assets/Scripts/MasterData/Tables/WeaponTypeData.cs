using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wepTypeData: rows of WeaponTypeElement, found by the first column of the file.</summary>
public class WeaponTypeData : MasterTable<WeaponTypeData, WeaponTypeElement>
{
	/// <summary>
	/// The weapon types are not read from a file: one row per uneven type (0 none, 1 physical,
	/// 2 magical, 3 hybrid, the last the weapon-type change offers: CreateWepTypeSelectWindow.CreateBar),
	/// so an item's uneven_reduce finds its row. A row's name is the string table's WEAPON_TYPE.n, which
	/// callers put after the item's name as it is.
	/// </summary>
	public bool create()
	{
		var rows = new WeaponTypeElement[4];
		var keys = new List<object>();
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new WeaponTypeElement { type = i, name = StringTable.GetStringTable(StringTable.TableData.WEAPON_TYPE, i) };
			keys.Add(i);
		}
		SetElements(rows, keys);
		return true;
	}

	/// <summary>Item a weapon type change takes, and how many (ConstData WEP_TYPE_CHANGE_ITEM_NO / WEP_TYPE_CHANGE_COST; 0 when missing).</summary>
	public int changeItemNo
	{
		get { return ConstValue("WEP_TYPE_CHANGE_ITEM_NO"); }
	}

	public int changecost
	{
		get { return ConstValue("WEP_TYPE_CHANGE_COST"); }
	}

	private static int ConstValue(string name)
	{
		ConstData data = GlobalResources.GLOBAL_RESOURCES.constData;
		return data != null ? data.GetIntValueTry(name) ?? 0 : 0;
	}

	public WeaponTypeElement Get(long type) { return find(type); }
	public WeaponTypeElement GetWeaponType(long type) { return find(type); }
	public WeaponTypeElement GetWeaponTypeElementUneven(long type) { return find(type); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WeaponTypeElement
{
	public int type;
	public bool dualEquip;
	public int maxATKAdj;
	public int maxMATKAdj;
	public int minATKAdj;
	public int minMATKAdj;
	public string name;
}
