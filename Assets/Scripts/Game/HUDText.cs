/// <summary>
/// State the HUD's status text shows: whether the client is still booting and whether a
/// connection request is in progress.
/// </summary>
public static class HUDText
{
	/// <summary>The client is still starting up.</summary>
	public static bool isBooting;
	/// <summary>A connection request is in progress.</summary>
	public static bool isRequestingConnection;
}
