using System;
using System.Collections.Generic;

/// <summary>GlobalResources.slotBuffData: rows of SlotBuffElement, found by the first column of the file.</summary>
public class SlotBuffData : MasterTable<SlotBuffData, SlotBuffElement>
{
	public SlotBuffElement Get(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SlotBuffElement
{
	public string buff_info_text;

	/// <summary>Text of the effect the slot item gives.</summary>
	public string GetEffectText()
	{
		return buff_info_text;
	}
}
