/// <summary>
/// Settings of the connection to the auth server.
/// </summary>
public static class ConnectAuth
{
	/// <summary>The language the auth server answers in (axias.acceptance.message.spec.LanguageCodeSpec).</summary>
	public static int locale_value;
}
