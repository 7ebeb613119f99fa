/// <summary>Reads the result code the game commands send back as text.</summary>
public static class PServerApiResult
{
	/// <summary>The result code written as a decimal number.</summary>
	public static ServerApiResult Parse(string text)
	{
		return (ServerApiResult)int.Parse(text);
	}
}
