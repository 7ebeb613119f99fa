/// <summary>
/// Outcome of the sign-in as the server reports it (AuthResponse.inResult, sent as an int): none
/// is success; the error number shown to the player is this value.
/// </summary>
public enum DeserializeError
{
	/// <summary>Signed in.</summary>
	none = 0,
	/// <summary>The token was not accepted; it can be refreshed and the sign-in tried again.</summary>
	miss = 1,
	/// <summary>The token was rejected outright and must be dropped.</summary>
	except = 2,
	/// <summary>The server is busy; the sign-in can be tried again.</summary>
	busy = 3,
	/// <summary>The server is under maintenance (GM accounts may still enter).</summary>
	maintenance = 4,
}
