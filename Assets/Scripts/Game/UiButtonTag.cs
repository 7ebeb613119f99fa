/// <summary>
/// GameObject names of common window buttons; a click is told apart by the name of the object
/// clicked.
/// </summary>
public static class UiButtonTag
{
	public const string OK = "OK";
}
