using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tables read by name from comma separated text in Resources (Data/&lt;name&gt;): the first line
/// names the columns, each further line is a row kept by its number (from 0).
/// </summary>
public class TableManager
{
	public static readonly TableManager instance = new TableManager();

	readonly Dictionary<string, TableScript> tables = new Dictionary<string, TableScript>();

	/// <summary>The table of the given name, read on first use; null for an unknown name.</summary>
	public TableScript GetTable(string name)
	{
		TableScript table;
		if (tables.TryGetValue(name, out table))
		{
			return table;
		}
		switch (name)
		{
			case "UnitWeaponPropertyTable": table = new UnitWeaponPropertyTable(); break;
			case "AccessorySavePropertyTable": table = new AccessorySavePropertyTable(); break;
			case "WeaponUpCatalystTableScript": table = new WeaponUpCatalystTableScript(); break;
			default: return null;
		}
		TextAsset text = Resources.Load("Data/" + name) as TextAsset;
		table.Read(text != null ? text.text : string.Empty);
		tables[name] = table;
		return table;
	}

	public static TableScript GetTable<T>() where T : TableScript
	{
		return instance.GetTable(typeof(T).Name);
	}
}

/// <summary>A table of TableManager: the rows by number, each a column name to value map.</summary>
public class TableScript
{
	public Dictionary<int, Dictionary<string, string>> DataList = new Dictionary<int, Dictionary<string, string>>();

	public void Read(string text)
	{
		DataList.Clear();
		string[] lines = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		if (lines.Length == 0)
		{
			return;
		}
		string[] columns = lines[0].Trim().Split(',');
		for (int i = 1; i < lines.Length; i++)
		{
			string[] values = lines[i].Trim().Split(',');
			var row = new Dictionary<string, string>();
			for (int c = 0; c < columns.Length && c < values.Length; c++)
			{
				row[columns[c]] = values[c];
			}
			DataList[i - 1] = row;
		}
	}
}

/// <summary>Property numbers of the weapon kinds (columns sub_type, id).</summary>
public class UnitWeaponPropertyTable : TableScript
{
	/// <summary>The id of the row of a weapon sub type; 0 when none.</summary>
	public int GetID(int subType)
	{
		foreach (Dictionary<string, string> row in DataList.Values)
		{
			string value;
			if (row.TryGetValue("sub_type", out value) && value == subType.ToString() && row.TryGetValue("id", out value))
			{
				return int.Parse(value);
			}
		}
		return 0;
	}
}

/// <summary>Accessory properties by stat sum (columns index, avr_stat_min, avr_stat_max).</summary>
public class AccessorySavePropertyTable : TableScript
{
}

/// <summary>Upgrade grades by upgrade count (columns count, next_level_upgrade_theme_index).</summary>
public class WeaponUpCatalystTableScript : TableScript
{
}
