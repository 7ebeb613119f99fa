namespace com.garnorex.auth
{
	/// <summary>
	/// Where the signed-in account comes from (AuthenticationState.ToAuthenticationFrom).
	/// </summary>
	public enum AuthenticationFrom
	{
		None,
		Mobile,
		SMS,
		GarnorexAccount,
	}
}
