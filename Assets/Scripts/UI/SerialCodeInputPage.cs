/// <summary>The serial code input page: the code the player typed (CommonUtil.SerialCodeInputTask reads it).</summary>
public static class SerialCodeInputPage
{
	public static string code = string.Empty;
}
