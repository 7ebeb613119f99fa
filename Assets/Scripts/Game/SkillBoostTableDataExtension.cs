/// <summary>Looks up skill boost rows: by table index (the first column), and how many there are.</summary>
public static class SkillBoostTableDataExtension
{
	/// <summary>The row with the index; null when the table has none.</summary>
	public static SkillBoostTableElement FindIdx(this SkillBoostTableData table, int idx)
	{
		return table.Find(idx);
	}

	/// <summary>How many boost settings the table holds.</summary>
	public static int GetSkillBoostTableNum(this SkillBoostTableData table)
	{
		return table.element_count;
	}
}
