namespace com.garnorex.auth
{
	/// <summary>
	/// The terminal an account was authenticated on (AuthenticationState.ToAuthenticationType).
	/// </summary>
	public enum AuthenticationType
	{
		None,
		Ios,
		Android,
	}
}
