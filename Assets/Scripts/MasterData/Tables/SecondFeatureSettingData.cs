using System;
using System.Collections.Generic;

/// <summary>GlobalResources.secondFeatureSettingData: rows of SecondFeatureSettingElement, found by the first column of the file.</summary>
public class SecondFeatureSettingData : MasterTable<SecondFeatureSettingData, SecondFeatureSettingElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class SecondFeatureSettingElement
{
	public bool IsStoneUnlockOk;
	public List<int> needMasterJobIDList = new List<int>();
	public Dictionary<int, int> unlockItemDict = new Dictionary<int, int>();
	public int unlockLevel;
}
