/// <summary>Object names of the guild style detail's plus and minus buttons.</summary>
public static class FocusName
{
	public const string plusButton = "PlusButton";
	public const string minusButton = "MinusButton";
}
