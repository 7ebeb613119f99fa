using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fixedShortcutSettingsData: rows of FixedShortcutSettingsElement, found by the first column of the file.</summary>
public class FixedShortcutSettingsData : MasterTable<FixedShortcutSettingsData, FixedShortcutSettingsElement>
{
	public FixedShortcutSettingsElement GetData(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FixedShortcutSettingsElement
{
}
