using System;
using System.Collections.Generic;

/// <summary>GlobalResources.tipsData: rows of TipsElement, found by the first column of the file.</summary>
public class TipsData : MasterTable<TipsData, TipsElement>
{
	/// <summary>The tips for a player level.</summary>
	public TipsElement[] FindAll(int player_level)
	{
		return Array.FindAll(elements, e => e.min_level <= player_level && (e.max_level <= 0 || player_level <= e.max_level));
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TipsElement
{
	/// <summary>Player levels the tip is shown at; max_level 0: no upper limit.</summary>
	public int min_level;
	public int max_level;
	public string image_resource_path;
	/// <summary>The tip's message.</summary>
	public string text;
}
