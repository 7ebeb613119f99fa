/// <summary>
/// The signed-in account: the sign-in service's token and the keys the game server gives the
/// account, plus the paid courses it holds. One instance is used for the whole session
/// (NetManager takes it at start-up).
/// </summary>
public class AccountInfo
{
	/// <summary>Separator between the sign-in token and the player's unique id.</summary>
	private const char TOKEN_PLAYER_SEPARATOR = ':';

	private static AccountInfo m_Instance;

	/// <summary>The account of this session, as NetManager set it.</summary>
	public static AccountInfo inst;

	/// <summary>
	/// Token and id of the sign-in service's default (anonymous) account: the ones it signed in, the token until
	/// another (a refreshed one) is set.
	/// </summary>
	private static string garnorex_token;
	public static string default_garnorex_token
	{
		get { return garnorex_token ?? Avabel.Context.AlvotoAuthService.garnorexToken; }
		set { garnorex_token = value; }
	}
	public static string default_garnorex_id
	{
		get { return Avabel.Context.AlvotoAuthService.garnorexID; }
	}

	/// <summary>Sign-in token sent with the game server's authentication.</summary>
	public string token;
	/// <summary>The player's unique id on the game server; empty before the first login.</summary>
	public string unique_id;
	/// <summary>Token of the account on the game server, used when connecting outside a login.</summary>
	public string account_token;
	/// <summary>Key the authentication server gave the account.</summary>
	public string auth_key;
	/// <summary>Device id of an account signed in by SMS (null when the account has none).</summary>
	public string uuid;
	/// <summary>Signature of the uuid sign-in.</summary>
	public string dotSign;
	/// <summary>Platform account id, sent when there is no uuid.</summary>
	public string plfId;
	/// <summary>Address of this client as the old offline sign-in records it.</summary>
	public string ipAddress;
	/// <summary>Server URL of the account's data area (old offline sign-in).</summary>
	public string serverURL;
	/// <summary>Where the old offline sign-in signs the account in: "host/port".</summary>
	public string address;
	/// <summary>The account's battle time the old offline sign-in serves it with (null: none).</summary>
	public float? battleTime;
	/// <summary>Server group the account is tracked under.</summary>
	public int inHouse;
	/// <summary>Bit flags of the paid courses the account holds.</summary>
	public int user_course_types;
	/// <summary>Whether any paid course is active.</summary>
	public bool is_charged_course;

	public static AccountInfo Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new AccountInfo();
			}
			return m_Instance;
		}
	}

	public static AccountInfo currentAccountInfo
	{
		get { return (inst != null) ? inst : Instance; }
	}

	/// <summary>Keeps a refreshed sign-in token as the default account's token.</summary>
	public static void SetGarnorexToken(string token)
	{
		default_garnorex_token = token;
	}

	/// <summary>
	/// The sign-in token with the player's unique id attached ("token:unique_id"), which tells
	/// the server which of the account's players the token is for.
	/// </summary>
	public static string AttachPlayerInfoToToken(string token)
	{
		string uniqueId = currentAccountInfo.unique_id;
		if (string.IsNullOrEmpty(uniqueId))
		{
			return token;
		}
		return token + TOKEN_PLAYER_SEPARATOR + uniqueId;
	}
}
