using System;
using System.Collections.Generic;

/// <summary>GlobalResources.buffIconData: rows of BuffIconElement, found by the first column of the file.</summary>
public class BuffIconData : MasterTable<BuffIconData, BuffIconElement>
{
	/// <summary>The icon of a status target going up (isUp) or down; null when there is none.</summary>
	public BuffIconElement Find(byte target, bool isUp)
	{
		return Array.Find(elements, e => e.target == target && e.is_up == isUp);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class BuffIconElement
{
	public enum Target
	{
		DropUp,
		Exp,
		HP,
		NONE,
		REVIVE_TIME,
		StatusUp,
	}

	/// <summary>Status the icon shows (the server's status number), and whether for a rise or a fall.</summary>
	public int target;
	public bool is_up;
	public string action_tag_name;
	public string icon_name;
	public int id;
}
