using System;
using System.Collections.Generic;

/// <summary>GlobalResources.statusUpDefsData: rows of StatusUpDefsElement, found by the first column of the file.</summary>
public class StatusUpDefsData : MasterTable<StatusUpDefsData, StatusUpDefsElement>
{
	public StatusUpDefsElement Get(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class StatusUpDefsElement
{
	/// <summary>The statuses in the order the arousal's lists index them (Str to Vit), then their count.</summary>
	public enum StatusUpType
	{
		Str,
		Hp,
		Dex,
		Men,
		Int,
		Sp,
		Vit,
		Num,
		MAX = Num,
	}

	public int Dex;
	public int Hp;
	public int Int;
	public int Men;
	public int Sp;
	public int Str;
	public int Vit;

	/// <summary>Adds the raises of other to these (totals of several status-up items).</summary>
	public void Add(StatusUpDefsElement other)
	{
		if (other == null)
		{
			return;
		}
		Dex += other.Dex;
		Hp += other.Hp;
		Int += other.Int;
		Men += other.Men;
		Sp += other.Sp;
		Str += other.Str;
		Vit += other.Vit;
	}

	/// <summary>The raise of one status (0 for MAX and Num).</summary>
	public int GetValue(StatusUpType type)
	{
		switch (type)
		{
		case StatusUpType.Dex: return Dex;
		case StatusUpType.Hp: return Hp;
		case StatusUpType.Int: return Int;
		case StatusUpType.Men: return Men;
		case StatusUpType.Sp: return Sp;
		case StatusUpType.Str: return Str;
		case StatusUpType.Vit: return Vit;
		default: return 0;
		}
	}

	/// <summary>Display name of a status (the wording file's text of "StatusUpType.&lt;name&gt;").</summary>
	public static string GetStateName(StatusUpType type)
	{
		return StringTable.GetStringTable(type);
	}
}
