using System;
using System.Collections.Generic;

/// <summary>GlobalResources.attackCollisionData: rows of AttackCollisionElement, found by the first column of the file.</summary>
public class AttackCollisionData : MasterTable<AttackCollisionData, AttackCollisionElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AttackCollisionElement
{
	public int hit_area_no;
	/// <summary>1 when the area hits the target the skill is aimed at (AutoQuestController).</summary>
	public int hit_target;
}
