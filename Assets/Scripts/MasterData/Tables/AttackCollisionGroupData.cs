using System;
using System.Collections.Generic;

/// <summary>GlobalResources.attackCollisionGroupData: rows of AttackCollisionGroupElement; a hit group number (first column) holds several rows.</summary>
public class AttackCollisionGroupData : MasterTable<AttackCollisionGroupData, AttackCollisionGroupElement>
{
	/// <summary>Every row of the hit group, in file order; null when the group has no rows, as a table miss.</summary>
	public new AttackCollisionGroupElement[] find(long key)
	{
		AttackCollisionGroupElement[] rows = FindKeyArray(key);
		return rows.Length == 0 ? null : rows;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AttackCollisionGroupElement
{
	public int group_no;
	public int hit_area_no;
}
