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
	public enum StatusUpType
	{
		Dex,
		Hp,
		Int,
		MAX,
		Men,
		Num,
		Sp,
		Str,
		Vit,
	}

	public int Dex;
	public int Hp;
	public int Int;
	public int Men;
	public int Sp;
	public int Str;
	public int Vit;

	/// <summary>Display name of a status (the wording file's text of "StatusUpType.&lt;name&gt;").</summary>
	public static string GetStateName(StatusUpType type)
	{
		return StringTable.GetStringTable(type);
	}
}
