using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
[Serializable]
public class FixedStringTableData
{
	public string fixedString0;
	public string fixedString1;
	public string fixedString2;
	public string fixedString3;
	public string fixedString4;
}
