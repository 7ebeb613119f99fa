/// <summary>
/// Pieces the skill descriptions put around a value: a space between a heading and its value and
/// a line break after the value (a cost line, a level line, a list line).
/// </summary>
public static class GUIMain
{
	public const string PrefixNumeric = " ";
	public const string PostfixNumeric = "\n";
	public const string PrefixMonetaryUnit = " ";
	public const string PostfixMonetaryUnit = "\n";
}
