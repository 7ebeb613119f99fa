// Stands in for the web side the client calls while starting: the resource server and the web API, both on
// 127.0.0.1 at one port (GameConstants.WebAPIHttpHost, ResourceServerUrl). The resource server hands out the
// data set under Assets/Resources/Server by the client's paths (data/language/<language zip>, data/dat/<data
// zip or its version file>) and the run settings (setting/AvabelSetting_<language>.xml, written from the
// client's own AvabelSetting: the newest client version is this client's, and the web API is plain http as
// this stand-in is). The web API answers as for a current client and an agreeing, unbanned user: not under
// review, the version current, no browser page to open, access allowed. The sign-in service (the paths of
// com.GarnorexAuth: game/register, game/login, game/sendVerifyCode, getAuth/<user>, getAsoid/<token>)
// signs in any phone number and password, with the client's own AESHelper for the enciphered data. The player web
// API takes a serial code of the form XXXX-XXXX-XXXX-XXXX (letters and digits) up to three times (api/serialcode,
// check=1 only checks) and lists the codes taken with the uses each had before its last (api/player_status).
// The gacha web (payment/api/v1/gacha/status, /auth, /info, the revision text the settings name) is open and has signed in
// the account of the client's session, the one its sign-in service signed in (getAsoid sets the session's cookie), none
// (null) before a sign-in; the paid shop's goods are PaidShop.json's; billing stays unpaid (a draw, /act, is refused).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace GameServer
{
	public class LocalWebServer
	{
		private HttpListener listener;
		private string serverFolder;
		/// <summary>The account ids of the tokens getAuth handed out (the game server's sign-in names its account by one: Accounts.Of).</summary>
		internal static readonly ConcurrentDictionary<string, string> tokenUsers = new ConcurrentDictionary<string, string>();
		/// <summary>The account ids given to the sign-in's users (distribution/user), ten digits each.</summary>
		private readonly ConcurrentDictionary<string, string> accountIds = new ConcurrentDictionary<string, string>();
		/// <summary>The serial codes taken, and how often.</summary>
		private readonly ConcurrentDictionary<string, int> serialCodes = new ConcurrentDictionary<string, int>();
		private const int serialCodeUses = 3;

		public int Port { get; private set; }

		/// <summary>
		/// Listens on 127.0.0.1 at port; the data set is read from serverFolder (Assets/Resources/Server).
		/// </summary>
		public void Start(int port, string serverFolder)
		{
			this.serverFolder = Path.GetFullPath(serverFolder);
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Port = port;
			Thread accepter = new Thread(AcceptLoop);
			accepter.IsBackground = true;
			accepter.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		/// <summary>
		/// The data set's folder: UNITY_RESOURCES_PATH/Server when set, else the first Assets/Resources/Server
		/// found walking up from the running program's folder.
		/// </summary>
		public static string FindServerFolder()
		{
			string resources = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
			if (!string.IsNullOrEmpty(resources))
			{
				return Path.Combine(resources, "Server");
			}
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "Assets", "Resources", "Server");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			return Path.Combine("Assets", "Resources", "Server");
		}

		private void AcceptLoop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
			int status = 200;
			byte[] body;
			string type = "application/json";
			string json;
			try
			{
				json = SerialCode(path, context.Request) ?? WebApi(path) ?? Gacha(path, context.Request) ?? Shop(path, context.Request) ?? SignIn(path, context.Request, context.Response);
			}
			catch (FormatException)
			{
				// Data the sign-in service cannot decipher.
				json = null;
			}
			if (json != null)
			{
				body = Encoding.UTF8.GetBytes(json);
			}
			else if (path.StartsWith("setting/AvabelSetting_") && path.EndsWith(".xml"))
			{
				body = Settings();
				type = "application/xml";
			}
			else if (path.StartsWith("terms/") && path.EndsWith(".html"))
			{
				// The terms of service page of each language.
				body = Encoding.UTF8.GetBytes("<html><body>Terms of service</body></html>");
				type = "text/html";
			}
			else if (path.StartsWith("data/") && (body = DataFile(path.Substring("data/".Length))) != null)
			{
				type = "application/octet-stream";
			}
			else if ((path.EndsWith("uniquedata.php") || path.EndsWith("uniquedataineea.php")) && (body = UniqueData(context.Request)) != null)
			{
				// An item's own values (CommonUtil.GetClothUniqueInfo, GetWeaponUniqueInfo, GetWeaponUniqueInfoInAuction).
				type = "application/xml";
			}
			else if (path.EndsWith("getinventorylist.php") && (body = InventoryList()) != null)
			{
				// The bag (CommonUtil.GetWeaponType).
				type = "application/xml";
			}
			else
			{
				status = 404;
				body = new byte[0];
				type = "text/plain";
			}
			Console.WriteLine("web: " + context.Request.HttpMethod + " /" + path + " " + status);
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = type;
				context.Response.ContentLength64 = body.Length;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
			catch (HttpListenerException)
			{
			}
		}

		/// <summary>
		/// The web API's answers, in the fields the client reads (InitGameSystem.5 and .6); null for a path
		/// that is not the web API's.
		/// </summary>
		private static string WebApi(string path)
		{
			switch (path)
			{
				case "info/osci":
					// Review mode: not under review.
					return "{\"b\":false,\"version\":\"\"}";
				case "gss-office/inibrand4":
					// The version is a current one and the game is not under maintenance.
					return "{\"b\":true}";
				case "info/androidtv":
					return "{\"status\":\"ok\"}";
				case "info/repositoryurl":
					// No page to open in the browser.
					return "{\"b\":false,\"OriginalUID\":\"\"}";
				case "":
					// Access allowed.
					return "{\"data\":true}";
				default:
					return null;
			}
		}

		/// <summary>The game server's accounts, whose items the unique data describes (Program); none: not answered.</summary>
		internal Accounts accounts;

		/// <summary>The unique data of the item in_unique_no names, in the fields the item info packets read; null when no character or trade holds it.</summary>
		private byte[] UniqueData(HttpListenerRequest request)
		{
			string form;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				form = reader.ReadToEnd();
			}
			long uid;
			InventoryListResponsePacket.Bag? item = null;
			if (accounts != null && long.TryParse(System.Web.HttpUtility.ParseQueryString(form)["in_unique_no"], out uid))
			{
				lock (accounts)
				{
					item = accounts.FindItem(uid);
					// An item put up in a trade has left its owner's stores for the trade.
					Accounts.Trade held = item == null ? accounts.trades.Find(t => t.items.Exists(b => b.itemUniqueNo == uid)) : null;
					if (held != null)
					{
						item = held.items.Find(b => b.itemUniqueNo == uid);
					}
				}
			}
			return item == null ? null : Encoding.UTF8.GetBytes(string.Format("<item><inUniqueNo>{0}</inUniqueNo><no>{1}</no><inUpgradeCount>{2}</inUpgradeCount><element_no>{3}</element_no><weapon_type>{4}</weapon_type></item>",
				item.Value.itemUniqueNo, item.Value.itemNo, item.Value.upgrade_count, item.Value.element, item.Value.uneven_reduce));
		}

		/// <summary>The bag of the character that entered a field last (the call names none), in the fields the inventory list reads; null before one entered.</summary>
		private byte[] InventoryList()
		{
			StringBuilder xml = new StringBuilder("<inventory>");
			if (accounts == null)
			{
				return null;
			}
			lock (accounts)
			{
				if (accounts.lastEntered == null)
				{
					return null;
				}
				List<InventoryListResponsePacket.Bag> bag = accounts.lastEntered.Store(InventoryType.Bag.ToString());
				foreach (InventoryListResponsePacket.Bag item in bag)
				{
					xml.AppendFormat("<inBag><itemNo>{0}</itemNo><itemCount>{1}</itemCount><itemUniqueNo>{2}</itemUniqueNo><uneven_reduce>{3}</uneven_reduce></inBag>",
						item.itemNo, item.itemCount, item.itemUniqueNo, item.uneven_reduce);
				}
				xml.AppendFormat("<inBagItemCount>{0}</inBagItemCount></inventory>", bag.Count);
			}
			return Encoding.UTF8.GetBytes(xml.ToString());
		}

		/// <summary>Whether the code (in capitals) has a serial code's form (the campaign codes have it too).</summary>
		internal static bool IsSerialCode(string code)
		{
			return System.Text.RegularExpressions.Regex.IsMatch(code ?? "", "^[A-Z0-9]{4}(-[A-Z0-9]{4}){3}$");
		}

		/// <summary>The serial code answers: the code taken (a code not of the form, or used up, is not found); the codes taken.</summary>
		private string SerialCode(string path, HttpListenerRequest request)
		{
			if (path == "api/player_status")
			{
				List<object> codes = new List<object>();
				foreach (KeyValuePair<string, int> taken in serialCodes)
				{
					codes.Add(new Dictionary<string, object> { { "code", taken.Key }, { "use_number", serialCodeUses - taken.Value + 1 } });
				}
				return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "serial_codes", codes } });
			}
			if (path != "api/serialcode")
			{
				return null;
			}
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			System.Collections.Specialized.NameValueCollection form = System.Web.HttpUtility.ParseQueryString(body);
			string code = (form["code"] ?? "").ToUpperInvariant();
			serialCodes.TryGetValue(code, out int used);
			if (!IsSerialCode(code) || used >= serialCodeUses)
			{
				return null;
			}
			if (form["check"] != "1")
			{
				serialCodes[code] = used + 1;
			}
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "code", code } });
		}

		/// <summary>The gacha web's answers (WEBAPI replies); null for a path that is not its own.</summary>
		private string Gacha(string path, HttpListenerRequest request)
		{
			switch (path)
			{
				case "payment/api/v1/gacha/status":
					return "{\"result_code\":0,\"rfc_revision\":\"1\"}";
				case "payment/gacha_revision.txt":
					return "1";
				case "payment/api/v1/gacha/image_revision":
					// The gacha images' revision (PaidShopManager's start): the one the status names.
					return "{\"result_code\":0,\"image_revision\":\"1\"}";
				case "payment/api/v1/gacha/info":
					// The gachas on sale are the web's own, not the in-game version.
					List<object> usable = new List<object>();
					foreach (object gacha in (List<object>)ShopCatalog()["gachas"])
					{
						usable.Add(new Dictionary<string, object> { { "gacha_id", ((Dictionary<string, object>)gacha)["gacha_id"] }, { "products", new List<object>() } });
					}
					return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "result_code", 0 }, { "detail", usable }, { "game_gacha_expired", 0 } });
				case "payment/api/v1/gacha/act":
					// A draw is paid with gems, which no account holds (nothing is ever paid): refused (GACHA_MISS).
					return "{\"result_code\":6}";
				case "payment/api/v1/gacha/auth":
					Dictionary<string, object> auth = new Dictionary<string, object>();
					auth["result_code"] = 0;
					// The account of the client's session (the cookie the sign-in set), none without one.
					string session;
					auth["authed"] = tokenUsers.TryGetValue(request.Cookies["session"]?.Value ?? "", out session) ? session : null;
					return MiniJSON.Json.Serialize(auth);
				default:
					return null;
			}
		}

		/// <summary>The paid shop's goods (PaidShop.json beside the program, read once): its gachas and products.</summary>
		private static readonly Lazy<Dictionary<string, object>> shopCatalog = new Lazy<Dictionary<string, object>>(
			() => (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PaidShop.json"))));

		private static Dictionary<string, object> ShopCatalog()
		{
			return shopCatalog.Value;
		}

		/// <summary>
		/// The paid shop's web API (WWWUtil.WebAPIRequestTask): its gacha (by category) and product lists, a gacha's sale status, the settling of
		/// items bought with gems (the shop's start settles none), and the coins of
		/// the account signed in (b_ver and b_token as the sign-in service handed them out): none, since nothing
		/// is ever paid; an account it never signed in gets no coins field. Null for a path not its own.
		/// </summary>
		private string Shop(string path, HttpListenerRequest request)
		{
			if (path != "api/GetGachaList" && path != "api/GetGachaDetailList" && path != "api/GetGachaSaleStatus" && path != "api/GetProductList"
				&& path != "3814827902" && path != "payment/api/v1/products/items/purchase" && path != "webAPIGetCourseType")
			{
				return null;
			}
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			System.Collections.Specialized.NameValueCollection form = System.Web.HttpUtility.ParseQueryString(body);
			switch (path)
			{
				case "payment/api/v1/products/items/purchase":
					// Items bought with gems (a product_id and count, or a list {"items":[...]} to settle): the account
					// holds none, so a list of none settles (the gems held, none) and any item is refused for want of
					// gems (res 1).
					Dictionary<string, object> settle = form["product_id"] == null ? MiniJSON.Json.Deserialize(body) as Dictionary<string, object> : null;
					List<object> items = settle == null ? null : settle["items"] as List<object>;
					return items != null && items.Count == 0 ? "{\"result_code\":0,\"gems\":{}}" : "{\"result_code\":1,\"res\":1}";
				case "api/GetGachaList":
					// The gachas of the category asked (its number, before the type).
					string category = (form["category_code"] ?? "").Split('/')[0];
					return MiniJSON.Json.Serialize(((List<object>)ShopCatalog()["gachas"]).FindAll(g => ((Dictionary<string, object>)g)["category"].ToString() == category));
				case "api/GetGachaSaleStatus":
					// The gacha's sets and free draws as on sale; an unknown gacha: none.
					object sale = ((List<object>)ShopCatalog()["gachas"]).Find(g => ((Dictionary<string, object>)g)["gacha_id"].ToString() == form["gacha_id"]);
					return sale == null ? "{}" : MiniJSON.Json.Serialize(sale);
				case "api/GetGachaDetailList":
					return MiniJSON.Json.Serialize(ShopCatalog()["gachas"]);
				case "api/GetProductList":
					return MiniJSON.Json.Serialize(ShopCatalog()["products"]);
				case "webAPIGetCourseType":
					// The account's paid courses (MyPageCourseInfo): none, as nothing is ever paid.
					return "[]";
				case "3814827902":
					string id;
					if (!tokenUsers.TryGetValue(form["b_token"] ?? "", out id) || id != form["b_ver"])
					{
						return "{}";
					}
					// Coins, free coins and gacha points, under the names the client reads them by.
					return "{\"2829407271\":0,\"417623036\":0,\"666247963\":0}";
				default:
					return null;
			}
		}

		/// <summary>
		/// The sign-in service's answers; null for a path that is not its own. A register or login gets the
		/// user id (the phone number) and a session token; getAuth hands out a token for a user, which getAsoid
		/// turns into the user's account id (ten digits, as the client's web calls take one).
		/// </summary>
		private string SignIn(string path, HttpListenerRequest request, HttpListenerResponse response)
		{
			if (path == "game/register" || path == "game/login")
			{
				string body;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				Dictionary<string, object> post = MiniJSON.Json.Deserialize(body) as Dictionary<string, object>;
				object data;
				if (post == null || !post.TryGetValue("data", out data))
				{
					return null;
				}
				Dictionary<string, object> fields = MiniJSON.Json.Deserialize(AESHelper.Decrypt(data.ToString())) as Dictionary<string, object>;
				object phone;
				if (fields == null || !fields.TryGetValue("mobilephone", out phone))
				{
					return null;
				}
				Dictionary<string, object> signature = new Dictionary<string, object>();
				signature["userid"] = phone.ToString();
				signature["token"] = Guid.NewGuid().ToString("N");
				Dictionary<string, object> reply = new Dictionary<string, object>();
				reply["data"] = AESHelper.Encrypt(MiniJSON.Json.Serialize(signature));
				return MiniJSON.Json.Serialize(reply);
			}
			if (path == "game/sendVerifyCode")
			{
				return "{}";
			}
			if (path.StartsWith("getAuth/") && path.Length > "getAuth/".Length)
			{
				string token = Guid.NewGuid().ToString("N");
				tokenUsers[token] = AccountId(path.Substring("getAuth/".Length));
				return token;
			}
			string id;
			if (path.StartsWith("getAsoid/") && tokenUsers.TryGetValue(path.Substring("getAsoid/".Length), out id))
			{
				// The token is the client's web session from now on (the gacha web's sign-in).
				response.AppendCookie(new Cookie("session", path.Substring("getAsoid/".Length), "/"));
				return id;
			}
			return null;
		}

		/// <summary>The account id of a sign-in user, given on its first sign-in.</summary>
		private string AccountId(string user)
		{
			lock (accountIds)
			{
				return accountIds.GetOrAdd(user, u => (1000000001 + accountIds.Count).ToString());
			}
		}

		private static byte[] Settings()
		{
			AvabelSetting setting = new AvabelSetting();
			setting.NewClientVersionOnPlatform = UnityEngine.Application.version;
			// The gacha data's revision is the gacha web's (gacha/status).
			setting.GachaRevisionTextUrl = "http://" + GameConstants.WebAPIHttpHost + "payment/gacha_revision.txt";
			setting.platforms = new AvabelSetting.Data[]
			{
				new AvabelSetting.Data { platform = UnityEngine.Application.platform.ToString(), NotUseHttpsOnWebviewLogin = true },
			};
			// The WvW world (Session.WvWWorld) is this machine's game server under the WvW group.
			ServerInfo wvw = GameConstants.PublicServerInfo;
			wvw.serverGroupNo = wvw.worldNo = wvw.serverID = wvw.serverMappingInfoList[0].serverGroupNo = Session.WvWWorld;
			setting.ServerInfoList.Add(wvw);
			using (MemoryStream stream = new MemoryStream())
			{
				new XmlSerializer(typeof(AvabelSetting)).Serialize(stream, setting);
				return stream.ToArray();
			}
		}

		private byte[] DataFile(string relative)
		{
			string file = Path.GetFullPath(Path.Combine(serverFolder, relative));
			// The client names a language zip by any one of the language's enum names ("EN", "English"...).
			string lang = Path.GetFileNameWithoutExtension(relative).Replace("language_", "");
			LanguageType type;
			if (!File.Exists(file) && relative.StartsWith("language/") && Enum.TryParse(lang, out type))
			{
				string name = Array.Find(Enum.GetNames(typeof(LanguageType)), n => Enum.Parse<LanguageType>(n) == type && File.Exists(Path.Combine(serverFolder, "language", "language_" + n + ".zip")));
				file = Path.Combine(serverFolder, "language", "language_" + (name ?? lang) + ".zip");
			}
			if (!file.StartsWith(serverFolder + Path.DirectorySeparatorChar) || !File.Exists(file))
			{
				return null;
			}
			return File.ReadAllBytes(file);
		}
	}
}
