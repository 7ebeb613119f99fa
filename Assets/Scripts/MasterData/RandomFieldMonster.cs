using System.Collections.Generic;

/// <summary>A monster that may appear at random on a field (Data/glo_RandomFieldMonster.bcsv, a master data table).</summary>
public class RandomFieldMonster
{
	public int field_no;
	public int monster_no;

	public static List<RandomFieldMonster> CreateList(InputStream stream)
	{
		var reader = new FileDataInputStream(stream);
		List<object> keys;
		RandomFieldMonster[] rows = MasterReader.Read<RandomFieldMonster>(reader, out keys);
		return rows != null ? new List<RandomFieldMonster>(rows) : new List<RandomFieldMonster>();
	}
}
