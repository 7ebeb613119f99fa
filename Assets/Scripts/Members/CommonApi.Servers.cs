public partial class CommonApi
{
	/// <summary>Host of the login server KpiCallTask connects to when it is given none (the game server setting).</summary>
	public static string URL_CUSTOMER_REQUEST_SERVER
	{
		get { return GameConstants.ServerHost; }
	}

	/// <summary>Port of that server.</summary>
	public static int PORT_CUSTOMER_REQUEST_SERVER
	{
		get { return GameConstants.ServerPort; }
	}
}
