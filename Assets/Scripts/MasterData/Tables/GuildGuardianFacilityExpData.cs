using System;
using System.Collections.Generic;

/// <summary>GlobalResources.guildGuardianFacilityExpData: rows of GuildGuardianFacilityExpElement, found by the first column of the file.</summary>
public class GuildGuardianFacilityExpData : MasterTable<GuildGuardianFacilityExpData, GuildGuardianFacilityExpElement>
{
	/// <summary>The rows whose item gives exp to a facility of the type.</summary>
	public List<GuildGuardianFacilityExpElement> find(int facilityType)
	{
		return FindAll(element => element.GetExp(facilityType) > 0);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class GuildGuardianFacilityExpElement
{
	/// <summary>Item delivered (0: none), and the exp one of it gives each facility type (index: type).</summary>
	public int item_no;
	public int[] exps = new int[0];

	public int GetExp(int facilityType)
	{
		return facilityType >= 0 && facilityType < exps.Length ? exps[facilityType] : 0;
	}
}
