using System;
using System.Collections.Generic;

/// <summary>GlobalResources.presetPvPData: rows of PresetPvPElement, found by the first column of the file.</summary>
public class PresetPvPData : MasterTable<PresetPvPData, PresetPvPElement>
{
	public List<PresetPvPElement> presetList { get { return FindAll(); } }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PresetPvPElement
{
	public int id;
	public string preset_name;
	/// <summary>Job the preset is for.</summary>
	public int job_id;
}
