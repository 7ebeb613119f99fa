using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fixedShortcutData: rows of FixedShortcutElement, found by the first column of the file.</summary>
public class FixedShortcutData : MasterTable<FixedShortcutData, FixedShortcutElement>
{
	/// <summary>The slots of a fixed shortcut set (set 0: the default set); null when the set has no rows.</summary>
	public FixedShortcutElement[] GetData(long key = 0)
	{
		FixedShortcutElement[] rows = FindKeyArray(key);
		return rows.Length > 0 ? rows : null;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FixedShortcutElement : IShortcutElement, IEmotionShortcutElement
{
	public int id;
	public int index;
	public int kind;

	public int Get2Id { get { return id; } }
	public int GetIndex { get { return index; } }
	public int GetShortcutKind { get { return kind; } }
	int IShortcutElement.id { get { return id; } }
	int IShortcutElement.kind { get { return kind; } }
}
