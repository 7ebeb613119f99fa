/// <summary>
/// Settings of the account service: the base URL of its help page (AlvotoAuthService.OpenFaqWebPage
/// appends a language code and a query to it, so it ends with its path separator). Empty until set.
/// </summary>
public static class AlvotoServiceSetting
{
	public static string helpAvabelUrl = string.Empty;
}
