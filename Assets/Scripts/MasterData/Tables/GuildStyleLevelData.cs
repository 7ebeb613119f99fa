using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildStyleLevelData: rows of GuildStyleLevelElement, found by the first column of the file.</summary>
public class GuildStyleLevelData : MasterTable<GuildStyleLevelData, GuildStyleLevelElement>
{
	/// <summary>The level a style has reached with exp: its row with the most need_exp not above exp (null when none).</summary>
	public GuildStyleLevelElement find(int style_no, int exp)
	{
		GuildStyleLevelElement reached = null;
		foreach (GuildStyleLevelElement element in elements)
		{
			if (element.style_no == style_no && element.need_exp <= exp && (reached == null || element.need_exp > reached.need_exp))
			{
				reached = element;
			}
		}
		return reached;
	}

	/// <summary>
	/// As find(style_no, exp), with the exp gained within the level (nowExp) and the exp the level
	/// takes to the next one (nextExp); -1 for what has no value (no level reached, the last level).
	/// </summary>
	public GuildStyleLevelElement find(int style_no, int exp, out int nowExp, out int nextExp)
	{
		GuildStyleLevelElement reached = find(style_no, exp);
		GuildStyleLevelElement next = null;
		foreach (GuildStyleLevelElement element in elements)
		{
			if (element.style_no == style_no && element.need_exp > exp && (next == null || element.need_exp < next.need_exp))
			{
				next = element;
			}
		}
		int from = (reached != null) ? reached.need_exp : 0;
		nowExp = (reached != null) ? exp - from : -1;
		nextExp = (next != null) ? next.need_exp - from : -1;
		return reached;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildStyleLevelElement
{
	public int style_no;
	public int style_lv;
	/// <summary>Total exp the style needs for the level.</summary>
	public int need_exp;
	/// <summary>Added to the style's effect values at the level (rates, as effect_value1/2).</summary>
	public float effect_bonus1;
	public float effect_bonus2;
}
