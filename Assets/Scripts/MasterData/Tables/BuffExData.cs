using System;
using System.Collections.Generic;

/// <summary>GlobalResources.buffExData: rows of BuffExElementList, found by the first column of the file.</summary>
public class BuffExData : MasterTable<BuffExData, BuffExElementList>
{
	/// <summary>Reads the buff rows (first column buff_id) and groups them by buff.</summary>
	public override bool create(byte[] bytes, int length)
	{
		List<object> keys;
		BuffExElement[] rows = MasterReader.Read<BuffExElement>(bytes, length, out keys);
		if (rows == null)
		{
			return false;
		}
		var groups = new List<BuffExElementList>();
		var groupKeys = new List<object>();
		foreach (BuffExElement row in rows)
		{
			int at = groupKeys.IndexOf((long)row.buff_id);
			if (at < 0)
			{
				groups.Add(new BuffExElementList { id = row.buff_id });
				groupKeys.Add((long)row.buff_id);
				at = groups.Count - 1;
			}
			groups[at].list.Add(row);
		}
		SetElements(groups.ToArray(), groupKeys);
		return true;
	}

	public BuffExElementList GetBuffEx(long buffId) { return find(buffId); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class BuffExElementList
{
	public int id;
	public List<BuffExElement> list = new List<BuffExElement>();
}

public class BuffExElement
{
	public enum BuffExEffectType
	{
		ATTACK_BOOST,
		CAST_BOOST,
		COOLTIME_ADJUST_RATE,
		COURSE_BONUS,
		DROP_RATE,
		EXP_RATE,
		JOB_EXP_RATE,
		TYPE_28,
		TYPE_29,
		TYPE_30,
	}

	public int buff_id;
	public bool effect_is_time_abs;
	public int effect_time;
	public int effect_type;
	public int effect_value;
	/// <summary>How the effect reads to the player, with {0} for effect_value (for example "EXP +{0}%").</summary>
	public string effect_text = string.Empty;

	/// <summary>The effect as text, its value filled in.</summary>
	public string GetStringEffect()
	{
		return string.Format(effect_text, effect_value);
	}
}
