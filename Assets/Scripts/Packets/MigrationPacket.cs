/// <summary>
/// Account migration requests of the server API tasks.
/// </summary>
public static class MigrationPacket
{
	/// <summary>The migration state of the account.</summary>
	public static RequestPacket MigrationGet(ServerApiCallTask task)
	{
		return new MigrationRequest();
	}
}
