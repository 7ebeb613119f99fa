/// <summary>
/// Which common dialog a server API task shows when the call fails (given to ServerApiCallTask
/// and to packet requests in place of the list of accepted results).
/// </summary>
public enum CommonDialog
{
	/// <summary>Show the connection-error dialog when the call fails.</summary>
	SHOW_CONNECTION_ERROR
}
