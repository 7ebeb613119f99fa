using System;
using System.Collections.Generic;

/// <summary>GlobalResources.addSpecialTextToName: rows of AddSpecialTextInfo, found by the first column of the file.</summary>
public class AddSpecialTextToName : MasterTable<AddSpecialTextToName, AddSpecialTextInfo>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AddSpecialTextInfo
{
	public string add_text;
}
