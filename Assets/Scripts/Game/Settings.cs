/// <summary>Text formats of the guild member list.</summary>
public static class Settings
{
	/// <summary>A player number line: {0} the label, {1} the number.</summary>
	public const string PlayerNoFormat = "{0}：{1}";
}
