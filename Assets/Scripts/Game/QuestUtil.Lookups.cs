public sealed partial class QuestUtil
{
	/// <summary>Text of a string table id (the obfuscator's proxy of StringTable.GetStringTable).</summary>
	private static string brkv(StringTable.TableData id)
	{
		return StringTable.GetStringTable(id);
	}

	/// <summary>The weapon type row of a key (the obfuscator's proxy of the table lookup).</summary>
	private static WeaponTypeElement brmj(WeaponTypeData data, long key)
	{
		return data.find(key);
	}
}
