using System;

/// <summary>
/// The trade window's wording keys, shared with the trade state windows: the marks around an
/// item amount and the name of money as a traded item.
/// </summary>
public partial class TradeStartWindow
{
	public enum Amount
	{
		/// <summary>Mark before an amount.</summary>
		Symbol,
		/// <summary>Mark after an amount.</summary>
		EndSymbol,
	}

	public enum ItemType
	{
		Money,
	}
}

/// <summary>The text of a wording key given as an enum member (StringTable's "Enum.Member" names).</summary>
public static class TradeStartWindowTextExtensions
{
	public static string GetStringTable(this Enum key)
	{
		return StringTable.GetStringTable(key);
	}
}
