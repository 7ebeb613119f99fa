using System;
using System.Collections.Generic;

/// <summary>GlobalResources.myRoomRecipeCategoryData: rows of MyRoomRecipeCategoryElement, found by the first column of the file.</summary>
public class MyRoomRecipeCategoryData : MasterTable<MyRoomRecipeCategoryData, MyRoomRecipeCategoryElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MyRoomRecipeCategoryElement
{
	public string name;
	public enum CATEGORY
	{
		GOLD,
		MATERIAL,
	}

	public int id;
}
