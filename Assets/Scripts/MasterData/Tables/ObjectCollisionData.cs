using System;
using System.Collections.Generic;

/// <summary>GlobalResources.objectCollisionData: rows of ObjectCollisionElement, found by the first column of the file.</summary>
public class ObjectCollisionData : MasterTable<ObjectCollisionData, ObjectCollisionElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class ObjectCollisionElement
{
	public bool friend_collision;
	public UnityEngine.Vector3 shape;
}
