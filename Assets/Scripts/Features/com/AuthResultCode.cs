namespace com.garnorex.auth
{
	/// <summary>
	/// Result of a sign-in. The numbers are the ones AuthenticationState.ToAuthResultCode gives the
	/// sign-in service's result names; UNKNOWN is any other name.
	/// </summary>
	public enum AuthResultCode
	{
		SUCCESS = 0,
		SUCCESS_GOOGLESIGN = 1,
		SUCCESS_CHANGEPASSCORD = 2,
		SUCCESS_NEW = 3,
		ERROR_PERMISSION_CANCELLED = 4,
		ERROR_CANT_FIND_GOOGLE_ACCOUNT = 5,
		INTENT_ACCESS_PERMISSION = 6,
		ERROR_GOOGLESIGNIN = 7,
		ERROR_GETGOOGLESIGNINAUTH = 8,
		ERROR_NETWORK_AT_GOOGLESIGNIN_0 = 9,
		ERROR_NETWORK_AT_GOOGLESIGNIN_1 = 10,
		ERROR_NETWORK_AT_GOOGLESIGNIN_2 = 11,
		ERROR_NETWORK_AT_GOOGLESIGNIN_3 = 12,
		ERROR_NETWORK_AT_GOOGLESIGNIN_4 = 13,
		ERROR_GOOGLESIGN_CANCEL = 14,
		ERROR_GOOGLESIGNERROR_BACK = 15,
		UNKNOWN = 16,
	}
}
