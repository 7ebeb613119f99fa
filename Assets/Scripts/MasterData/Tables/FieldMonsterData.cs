using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fieldMonsterData: rows of FieldMonster, found by the first column of the file.</summary>
public class FieldMonsterData : MasterTable<FieldMonsterData, FieldMonster>
{
	/// <summary>The fields a monster appears on (rows pair field_no and monster_no).</summary>
	public List<int> GetFieldListInMobNo(long monsterNo)
	{
		return FindAll(row => row.monster_no == monsterNo).ConvertAll(row => row.field_no);
	}

	/// <summary>The monsters of a field.</summary>
	public List<int> GetMobNoListInField(long fieldNo)
	{
		return FindAll(row => row.field_no == fieldNo).ConvertAll(row => row.monster_no);
	}

	public int[] GetMobNosInField(long fieldNo)
	{
		return GetMobNoListInField(fieldNo).ToArray();
	}

	/// <summary>The rows of the monsters of a field.</summary>
	public List<FieldMonster> GetMobsInField(long fieldNo)
	{
		return FindAll(row => row.field_no == fieldNo);
	}

	/// <summary>The row of a monster on a field; null when it does not appear there.</summary>
	public FieldMonster find(long fieldNo, long monsterNo)
	{
		return Array.Find(elements, row => row.field_no == fieldNo && row.monster_no == monsterNo);
	}
}

/// <summary>A row of master data: a monster of a field and the box it respawns in (columns respawn_begin.x ... respawn_end.z).</summary>
public class FieldMonster
{
	public int field_no;
	public int monster_no;
	public UnityEngine.Vector3 respawn_begin;
	public UnityEngine.Vector3 respawn_end;
}
