using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldPortalData: rows of FieldPortalElement, found by the first column of the file.</summary>
public class FieldPortalData : MasterTable<FieldPortalData, FieldPortalElement>
{
	public FieldPortalElement FindFromPortalId(long key) { return find(key); }
	/// <summary>The rows whose field_id is the value.</summary>
	public List<FieldPortalElement> FindFieldIDList(long value) { return new List<FieldPortalElement>(FindByColumn("field_id", value)); }

	/// <summary>The portal effects the fields use, each once.</summary>
	public string[] GetEffectNameArray()
	{
		var names = new List<string>();
		foreach (FieldPortalElement portal in elements)
		{
			if (!string.IsNullOrEmpty(portal.effect_file_name) && !names.Contains(portal.effect_file_name))
			{
				names.Add(portal.effect_file_name);
			}
		}
		return names.ToArray();
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FieldPortalElement
{
	/// <summary>Field the portal stands on.</summary>
	public int field_no;
	public int field_id;
	public int collided_dist;
	public System.DateTime dispEndDate;
	public System.DateTime dispStartDate;
	public string disp_name;
	public float disp_name_tall;
	public string effect_file_name;
	public bool isDispTimeLimit;
	public bool isPermitLocale;
	public bool is_minimap_enable;
	public string no_release_effect_file_name;
	public int portal_id;
	public UnityEngine.Vector3 position;
	public int to_field_no;
	public UnityEngine.Vector3 to_position;
	public int to_spwan_no;
	public int unlock_quest_id1;
	public int unlock_quest_id2;
}
