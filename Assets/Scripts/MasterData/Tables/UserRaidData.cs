using System;
using System.Collections.Generic;

/// <summary>GlobalResources.userRaidData: rows of UserRaidElement, found by the first column of the file.</summary>
public class UserRaidData : MasterTable<UserRaidData, UserRaidElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class UserRaidElement
{
	/// <summary>Where the reward appears.</summary>
	public UnityEngine.Vector3 reward_pos;
	public string portal_effect;
	/// <summary>Where the exit portal appears when the raid ends.</summary>
	public UnityEngine.Vector3 portal_pos;
	/// <summary>Y rotation of the reward NPC.</summary>
	public float reward_rot;
}
