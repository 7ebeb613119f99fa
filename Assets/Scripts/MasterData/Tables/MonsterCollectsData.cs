using System;
using System.Collections.Generic;

/// <summary>GlobalResources.monsterCollectsData: rows of MonsterCollectsElement, found by the first column of the file.</summary>
public class MonsterCollectsData : MasterTable<MonsterCollectsData, MonsterCollectsElement>
{
	public List<MonsterCollectsElement> AllData() { return FindAll(); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MonsterCollectsElement
{
	public int monster_no;
	public string mesh_name;
	/// <summary>Row of previewSettingData the book's preview camera uses.</summary>
	public int preview_setting;

	/// <summary>The preview camera setting of the monster; null when it has none.</summary>
	public PreviewSettingElement GetPreviewElement()
	{
		return GlobalResources.GLOBAL_RESOURCES.previewSettingData.Find(preview_setting);
	}
}
