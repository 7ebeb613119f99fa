public partial class StringTable
{
	/// <summary>Text of a named string in a category, by "CATEGORY.name" (as WVW.Ext), as Get(STRING_CATEGORY, long) for numbers.</summary>
	public static string Get(STRING_CATEGORY category, string name)
	{
		return StringTableGetValue(category + "." + name);
	}
}
