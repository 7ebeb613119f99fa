/// <summary>
/// String formatting for log and error texts.
/// </summary>
public static class NfString
{
	public static string Format(string format, params object[] args)
	{
		return string.Format(format, args);
	}
}
