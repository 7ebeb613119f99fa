/// <summary>
/// Data of the signed-in player kept for the shop web: the account id the web signs in, the JSON
/// of the last player data received and the data hash path it belongs to.
/// </summary>
public class PlayerData
{
	public class AccountData
	{
		public string accountId;
	}

	private static PlayerData instance;

	public static PlayerData Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new PlayerData();
			}
			// The account the web signs in is the one the sign-in service signed in.
			instance.accountInfo.accountId = AccountInfo.default_garnorex_id;
			return instance;
		}
	}

	public AccountData accountInfo = new AccountData();

	/// <summary>Data hash path of the player data now in use.</summary>
	public static string currentDataHashPath;

	/// <summary>JSON text of the last player data received while jsGame is not loaded.</summary>
	public static string latestDataJSON;

	/// <summary>The player data loaded in the game; null until loaded.</summary>
	public static JSONNode jsGame;
}
