/// <summary>Reading constants of the const data table.</summary>
public static class ConstInfoExec
{
	/// <summary>The row of the constant, or null when the table has none.</summary>
	public static ConstElement AcquisitionConst(ConstData constData, string constName)
	{
		return constData.Find(constName);
	}
}
