using System;
using System.Collections.Generic;

/// <summary>GlobalResources.rescueableQuestData: rows of RescueableQuestElement, found by the first column of the file.</summary>
public class RescueableQuestData : MasterTable<RescueableQuestData, RescueableQuestElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class RescueableQuestElement
{
}
