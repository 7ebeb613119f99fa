/// <summary>
/// The data of the signed-in account the server API tasks send.
/// </summary>
public class DataController
{
	private static readonly DataController instance = new DataController();

	public static DataController inst
	{
		get { return instance; }
	}

	/// <summary>The account's unique id (empty before sign-in).</summary>
	public string GetAccountId()
	{
		AccountInfo account = AccountInfo.currentAccountInfo;
		return account != null && account.unique_id != null ? account.unique_id : string.Empty;
	}
}
