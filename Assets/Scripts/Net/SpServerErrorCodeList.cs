/// <summary>Error messages the smartphone server answers with (CommonUtil.errorMessage).</summary>
public static class SpServerErrorCodeList
{
	/// <summary>The item asked for is no longer there (sold, moved or used meanwhile).</summary>
	public const string NOT_FOUND_ITEM = "NOT_FOUND_ITEM";
}
