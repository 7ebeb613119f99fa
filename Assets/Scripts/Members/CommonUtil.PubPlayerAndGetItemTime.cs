public partial class CommonUtil
{
	/// <summary>
	/// The player signed in through the publisher's platform; only such players read the web
	/// information switch (GetWebInformation). Off until the sign-in sets it.
	/// </summary>
	public static bool IsPubPlayer;

	/// <summary>
	/// Time budget in seconds of the item web request (GetItem) when timeouts are ignored; twice
	/// this otherwise, as the web information request uses 10 and 20.
	/// </summary>
	public const float GetItemTotalTime = 10f;
}
