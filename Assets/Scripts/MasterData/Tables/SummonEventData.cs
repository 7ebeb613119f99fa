using System;
using System.Collections.Generic;

/// <summary>GlobalResources.summonEventData: rows of SummonEventElement, found by the first column of the file.</summary>
public class SummonEventData : MasterTable<SummonEventData, SummonEventElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SummonEventElement
{
	public enum EventType
	{
		ENEMY,
		FRIEND,
		NON,
		SELF,
		SUMMON_MOB,
	}

	public string effectId;
	public int effectScale;
	public EventType eventType;
	public int monsterNo;
}
