using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldData: rows of FieldElement, found by the first column of the file.</summary>
public class FieldData : MasterTable<FieldData, FieldElement>
{
	public FieldElement GET(long fieldNo) { return find(fieldNo); }
	public FieldElement GetData(long fieldNo) { return find(fieldNo); }
	public FieldElement GetFieldElement(long fieldNo) { return find(fieldNo); }
	public FieldElement Load(long fieldNo) { return find(fieldNo); }

	/// <summary>The field itself, or for a child map the field it belongs to (parent_field_no).</summary>
	public FieldElement GetDataForFieldMstId(long fieldNo)
	{
		FieldElement field = find(fieldNo);
		return field != null && field.parent_field_no != 0 ? find(field.parent_field_no) ?? field : field;
	}

	/// <summary>The first field whose parent is the given field, else the field itself.</summary>
	public FieldElement GetChildField(long fieldNo)
	{
		return Array.Find(elements, field => field.parent_field_no == fieldNo) ?? find(fieldNo);
	}

	/// <summary>Number of fields in the table.</summary>
	public int elementCount
	{
		get { return element_count; }
	}

	/// <summary>A field of the table as walked by foreach (its row in data).</summary>
	public class Row
	{
		public FieldElement data;
	}

	/// <summary>The fields by field_no, in the order of the file.</summary>
	public IEnumerator<KeyValuePair<int, Row>> GetEnumerator()
	{
		foreach (FieldElement field in elements)
		{
			yield return new KeyValuePair<int, Row>(field.field_no, new Row { data = field });
		}
	}

	public bool IsInternationalSpecialMap(long fieldNo)
	{
		FieldElement field = find(fieldNo);
		return field != null && field.is_international_special_map;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FieldElement
{
	/// <summary>Extra attributes of the field, as written in the data (callers look for names such as VS_WISS2019 in it).</summary>
	public string add_attr = "";
	/// <summary>Life bars show their information on the field.</summary>
	public bool disp_bar_info;
	/// <summary>Seats of the field (the highest seat number another player can take).</summary>
	public int capacity;
	/// <summary>Path of the field's height map (compared with FieldSpecials.hightMapPath).</summary>
	public string hightMap;
	/// <summary>Name of the field's screenshot image set (ScreenshotResources/Field/).</summary>
	public string imageSetName;
	public int parent_field_no;
	public bool is_international_special_map;
	public string bgm_name;
	public string field_jname;
	public int field_no;
	public FieldVsRule field_rule;
	public int field_type;
	public int fixedShortcutNo;
	public bool is_death_Penalty;
	public bool is_dual_floor;
	public bool is_hide_minimap;
	public bool is_non_rule_map;
	public bool is_random_dungeon;
	public bool is_revive;
	public string landscape;
	public int userraid_start;
	/// <summary>Auto hunting may run on the field.</summary>
	public bool auto_hunt_available;
	/// <summary>Radius around a generation point within which monsters appear.</summary>
	public float genTentativeRadius;
}
