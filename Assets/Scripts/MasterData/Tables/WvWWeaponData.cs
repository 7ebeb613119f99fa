using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwWeaponData: rows of WvWWeaponElement, found by the first column of the file.</summary>
public class WvWWeaponData : MasterTable<WvWWeaponData, WvWWeaponElement>
{
	public WvWWeaponElement FindUniqueID(long key) { return find(key); }
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWWeaponElement
{
	/// <summary>Camera height range while aboard, and the turning limits (degrees) and speeds (degrees a second) of the gun.</summary>
	public float minCameraHegiht;
	public float maxCameraHegiht;
	public float rotateXLowerLimit;
	public float rotateXUpperLimit;
	public float rotateXSpeed;
	public float rotateYLowerLimit;
	public float rotateYUpperLimit;
	public float rotateYSpeed;
	/// <summary>Emotion played when boarding.</summary>
	public int boardingEmotionID;
	public int weaponSkillTableId;
	public int defaultCameraDistance;
	public int maxCameraDistance;
	public int minCameraDistance;
	/// <summary>Monster shown for the weapon, one per team (by team number).</summary>
	public int[] mobNo;

	/// <summary>The weapon's monster for team, 0 when the row has none for it.</summary>
	public int GetMobNo(int team)
	{
		return (mobNo != null && team >= 0 && team < mobNo.Length) ? mobNo[team] : 0;
	}
}
