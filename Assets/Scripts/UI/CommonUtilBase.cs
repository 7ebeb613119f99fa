using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Static helpers at the root of CommonApiBase -> CommonUtil -> CommonApi -> GameApi: the
/// connecting dialog, activation of whole hierarchies, coroutines that belong to no window, and
/// the small conversions the windows share.
/// </summary>
public class CommonUtilBase
{
	/// <summary>What GetWeaponUniqueInfo works out for one weapon of the bag.</summary>
	public struct WeaponUniqueInfos
	{
		public string name;
		public string nameWithType;
		public string orgName;
		public string param;
		public ElementType elementType;
		public string ElementIconPath;
		public long uid;
		public ItemInfoWeaponResponsePacket wepPacket;
		public string unlimitLvCharaName;
		public InventoryListResponsePacket.Bag BagItem;
		/// <summary>The unique values of the weapon, as its ItemInfoWeaponResponsePacket gives them.</summary>
		public ItemInfoWeaponResponsePacket.EqWeaponData eqWeapon;
		public int atc;
		public int excltOption;
		public int fin;
		public int itemLv;
		public int mod1;
		public int mod2;
		public int no;
		public int sectionSkill;
		public int staMaxAdv;
		/// <summary>The build of the weapon from its tokens (CommonUtil.CorrectEachRarity).</summary>
		public int unit_physical_power;
		public int unit_magical_power;
		public int bone_rate;
		public int normal_normal_resalt;
	}

	/// <summary>What GetClothUniqueInfo works out for one piece of clothing of the bag.</summary>
	public struct ClothUniqueInfos
	{
		public string name;
		public string nameWithType;
		public string orgName;
		public string param;
		public ElementType elementType;
		public string ElementIconPath;
		public long uid;
		public ItemInfoClothingResponsePacket clothPacket;
		public string unlimitLvCharaName;
		public InventoryListResponsePacket.Bag BagItem;
		/// <summary>The unique values of the clothing, as its ItemInfoClothingResponsePacket gives them.</summary>
		public int eqProtectorID;
		public int atc;
		public int excltOption;
		public int fin;
		public int itemLv;
		public int no;
		public int sectionSkill;
	}

	/// <summary>PlayerPrefs keys of the chat window settings.</summary>
	public const string KEY_CHAT_TYPE = "ChatType";
	public const string KEY_CHAT_ALPHA = "ChatAlpha";
	public const string KEY_CHAT_SIZE_TYPE = "ChatSizeType";

	/// <summary>Name of the loading window, which is also its prefab and its root.</summary>
	public const string LOADING_WINDOW_NAME = "LoadingWindow";

	/// <summary>Resource folders of the fixed-layout widgets and of the window parts.</summary>
	public const string UI_WIDGET_FIXED_PATH = "UI/Widget/Fixed/";
	public const string PartsPath = "UI/Parts/";

	/// <summary>Prefab of the NGUI connecting dialog.</summary>
	const string CONNECT_DIALOG_PATH = "ConnectingDialog";

	static GameObject connectDialog;

	/// <summary>Shows the connecting dialog; while one is up a second call does nothing.</summary>
	public static void CreateConnectDialog()
	{
		if (connectDialog != null)
		{
			return;
		}
		if (UGUI.UIUtil.enableNGUI)
		{
			connectDialog = CommonApiBase.CreateUi(CONNECT_DIALOG_PATH);
		}
		else
		{
			connectDialog = UGUI.UIUtil.CreateUI("UGUI/ConnectDialog", UGUI.UIManager.Layer.ConnectDialog);
		}
	}

	/// <summary>Shows the connecting dialog after delay seconds, unless it was closed in the meantime.</summary>
	public static IEnumerator CreateConnectDialog(float delay)
	{
		int closed = connectDialogCloseCount;
		yield return new WaitForSeconds(delay);
		if (closed == connectDialogCloseCount)
		{
			CreateConnectDialog();
		}
	}

	static int connectDialogCloseCount;

	/// <summary>Closes the connecting dialog; nothing happens when none is up.</summary>
	public static void DeleteConnectDialog()
	{
		connectDialogCloseCount++;
		if (connectDialog != null)
		{
			UnityEngine.Object.Destroy(connectDialog);
		}
		connectDialog = null;
	}

	/// <summary>
	/// Shows obj and everything under it, or hides obj: what is under it keeps its own state and is hidden with
	/// it, so that showing obj alone again shows it as it was.
	/// </summary>
	public static void SetActiveRecursively(GameObject obj, bool state)
	{
		obj.SetActive(state);
		if (state)
		{
			SetChildActiveRecursively(obj, state);
		}
	}

	/// <summary>
	/// Sets everything under obj active or inactive; showing also shows obj itself, hiding leaves it active (its
	/// routines run on).
	/// </summary>
	public static void SetChildActiveRecursively(GameObject obj, bool state)
	{
		if (state)
		{
			obj.SetActive(true);
		}
		foreach (Transform child in obj.transform)
		{
			SetActiveRecursively(child.gameObject, state);
		}
	}

	/// <summary>
	/// Runs routine on a hidden object that lives across scenes, for code that has no window of
	/// its own to run it.
	/// </summary>
	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		return CoroutineHolder.inst.StartCoroutine(routine);
	}

	public static T FindUnityComponent<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public static GameObject FindUnityGameObject<T>() where T : Component
	{
		T com = UnityEngine.Object.FindObjectOfType<T>();
		return com != null ? com.gameObject : null;
	}

	/// <summary>
	/// Checks a typed page or count: true with result set to the number when it is one from min to
	/// max, false otherwise.
	/// </summary>
	public static bool PageInputSubmit(string text, int min, int max, ref string result)
	{
		int value;
		if (!int.TryParse(text, out value) || value < min || value > max)
		{
			return false;
		}
		result = value.ToString();
		return true;
	}

	/// <summary>The typed number clamped to min..max; min when it is not a number.</summary>
	public static int StringToInt(int min, int max, string text)
	{
		int value;
		if (!int.TryParse(text, out value))
		{
			return min;
		}
		return Mathf.Clamp(value, min, max);
	}

	/// <summary>
	/// Typed text without what would break a label or a message: control characters (line breaks
	/// too) and NGUI's markup brackets.
	/// </summary>
	public static string ReplaceInvalidChars(string text)
	{
		return RemoveChars(text, false);
	}

	/// <summary>ReplaceInvalidChars keeping line breaks.</summary>
	public static string ReplaceInvalidChars_ExcNewLine(string text)
	{
		return RemoveChars(text, true);
	}

	static string RemoveChars(string text, bool keepNewLine)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			if ((keepNewLine && c == '\n') || (!char.IsControl(c) && c != '[' && c != ']'))
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>Local time of a Unix time in seconds.</summary>
	public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
	{
		return UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
	}

	/// <summary>A server time shown in the player's time zone.</summary>
	public static DateTime GetTimeOnLocale(DateTime time)
	{
		return time.ToLocalTime();
	}

	/// <summary>Seconds from the Unix epoch to time, for ordering times.</summary>
	public static double DateTimeToTimeSpanTotalSeconds(DateTime time)
	{
		return (time.ToUniversalTime() - UnixEpoch).TotalSeconds;
	}

	/// <summary>Shows or hides every renderer of obj and below.</summary>
	public static void RenderChange(GameObject obj, bool isRender)
	{
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = isRender;
		}
	}

	/// <summary>Starts or stops every legacy animation of obj and below.</summary>
	public static void SetAnimationActive(GameObject obj, bool active)
	{
		foreach (Animation anim in obj.GetComponentsInChildren<Animation>(true))
		{
			anim.enabled = active;
		}
	}

	/// <summary>Whether a web request's error text tells of a timeout.</summary>
	public static bool HasTimeoutError(string wwwError)
	{
		return !string.IsNullOrEmpty(wwwError)
			&& (wwwError.IndexOf("timed out", StringComparison.OrdinalIgnoreCase) >= 0
				|| wwwError.IndexOf("timeout", StringComparison.OrdinalIgnoreCase) >= 0);
	}

	/// <summary>Whether a web request failed with any HTTP error but 404.</summary>
	public static bool WwwHasHttpErrorWithout404(WWW www)
	{
		return !string.IsNullOrEmpty(www.error) && !www.error.StartsWith("404");
	}

	/// <summary>Whether a and b are at most dist apart; ignoreHeight measures on the ground plane.</summary>
	public static bool IsInDistance(float dist, Vector3 a, Vector3 b, bool ignoreHeight)
	{
		Vector3 d = a - b;
		if (ignoreHeight)
		{
			d.y = 0f;
		}
		return d.sqrMagnitude <= dist * dist;
	}

	/// <summary>
	/// Puts pos on the ground found straight below a point range above it, looking no further
	/// than range below it; false, with pos unchanged, when there is none.
	/// </summary>
	public static bool AdjustHeight(ref Vector3 pos, float range)
	{
		RaycastHit hit;
		if (Physics.Raycast(pos + Vector3.up * range, Vector3.down, out hit, range * 2f))
		{
			pos.y = hit.point.y;
			return true;
		}
		return false;
	}

	/// <summary>Puts pos on the nearest ground below it; false when there is none.</summary>
	public static bool GetNearGroundPosition(ref Vector3 pos)
	{
		RaycastHit hit;
		if (Physics.Raycast(pos + Vector3.up, Vector3.down, out hit))
		{
			pos = hit.point;
			return true;
		}
		return false;
	}

	/// <summary>A stick direction turned into a ground direction as seen from the main camera.</summary>
	public static Vector3 GetInputDirection(float x, float y)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return new Vector3(x, 0f, y);
		}
		Vector3 forward = cam.transform.forward;
		forward.y = 0f;
		forward.Normalize();
		Vector3 right = cam.transform.right;
		right.y = 0f;
		right.Normalize();
		return forward * y + right * x;
	}

	public static bool IsTouchDevice
	{
		get { return Input.touchSupported; }
	}

	/// <summary>MD5 of the UTF-8 text, as 32 lower-case hex digits.</summary>
	public static string GetMd5String(string text)
	{
		byte[] hash = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text));
		return Convert.ToHexString(hash).ToLowerInvariant();
	}

	/// <summary>Number of decimal digits of val (1 for 0).</summary>
	public static int GetNumberScale(int val)
	{
		return Math.Abs((long)val).ToString().Length;
	}

	/// <summary>Only the letters and digits of text.</summary>
	public static string RemoveExceptAlphanumericChar(string text)
	{
		return System.Text.RegularExpressions.Regex.Replace(text ?? string.Empty, "[^0-9A-Za-z]", string.Empty);
	}

	public static void Print(object log)
	{
		Debug.Log(log);
	}

	public static void WriteGUIlog(string log)
	{
		Debug.Log(log);
	}

	public static void SpawnBrowser(string url, bool inApp = true)
	{
		Application.OpenURL(url);
	}

	/// <summary>A new object named name carrying a T.</summary>
	public static T CreateComponentObject<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>Reads an XML file written by SaveToXml; default when there is none or it does not read.</summary>
	public static T LoadFromXml<T>(string path)
	{
		if (!System.IO.File.Exists(path))
		{
			return default(T);
		}
		try
		{
			return LoadFromXmlBinThrowsException<T>(System.IO.File.ReadAllBytes(path));
		}
		catch (Exception e)
		{
			Debug.LogWarning(e);
			return default(T);
		}
	}

	/// <summary>Writes data as XML (a cache: a type the serializer cannot read back is not written).</summary>
	public static void SaveToXml<T>(string path, T data)
	{
		try
		{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
			using (System.IO.FileStream stream = System.IO.File.Create(path))
			{
				serializer.Serialize(stream, data);
			}
		}
		catch (InvalidOperationException e)
		{
			Debug.LogWarning(e);
		}
	}

	/// <summary>XML bytes read into a T; default when they do not read.</summary>
	public static T LoadFromXmlBin<T>(byte[] bytes)
	{
		try
		{
			return LoadFromXmlBinThrowsException<T>(bytes);
		}
		catch (Exception e)
		{
			Debug.LogWarning(e);
			return default(T);
		}
	}

	public static T LoadFromXmlBinThrowsException<T>(byte[] bytes)
	{
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bytes))
		{
			return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(stream);
		}
	}

	/// <summary>Saves data to path (read back by Deserialize).</summary>
	public static void Seialize<T>(string path, T data)
	{
		SaveToXml(path, data);
	}

	public static T Deserialize<T>(string path)
	{
		return LoadFromXml<T>(path);
	}

	/// <summary>Name of the clip in a motion asset: its file name without folder or extension.</summary>
	public static string GetAnimationClipNameByAssetPath(string path)
	{
		return System.IO.Path.GetFileNameWithoutExtension(path);
	}

	/// <summary>Now, for comparing with server times (open and close dates): the device clock.</summary>
	public static DateTime ServerNowTime
	{
		get { return DateTime.Now; }
	}

	/// <summary>
	/// The named fields of every entry of a JSON array: [entry, field] in the order of list and
	/// fields; null when json is not an array or an entry lacks one of the fields.
	/// </summary>
	public static JSONObject[,] GetJSONObjects(JSONObject json, string[] fields)
	{
		if (json == null || json.type != JSONObject.Type.ARRAY || json.list == null)
		{
			return null;
		}
		JSONObject[,] result = new JSONObject[json.list.Count, fields.Length];
		for (int i = 0; i < json.list.Count; i++)
		{
			JSONObject entry = (JSONObject)json.list[i];
			for (int j = 0; j < fields.Length; j++)
			{
				result[i, j] = entry.GetField(fields[j]);
				if (result[i, j] == null)
				{
					return null;
				}
			}
		}
		return result;
	}

	/// <summary>The game language of the device's language: Japanese on a Japanese device, English otherwise.</summary>
	public static LanguageType GetTerminalLocale()
	{
		return Application.systemLanguage == SystemLanguage.Japanese ? LanguageType.Japanese : LanguageType.English;
	}

	/// <summary>The language's ISO 639 code (with the region for Chinese); "en" for a language without one.</summary>
	public static string GetLocaleCode(LanguageType language)
	{
		switch (language)
		{
			case LanguageType.Japanese: return "ja";
			case LanguageType.Korean: return "ko";
			case LanguageType.TraditionalChinese: return "zh-TW";
			case LanguageType.Chinese: return "zh-CN";
			case LanguageType.French: return "fr";
			case LanguageType.German: return "de";
			case LanguageType.Spanish: return "es";
			case LanguageType.Italian: return "it";
			case LanguageType.Thai: return "th";
			case LanguageType.Russia: return "ru";
			case LanguageType.Turkish: return "tr";
			case LanguageType.Indonesia: return "id";
			default: return "en";
		}
	}

	/// <summary>The ending that tells the language in paths and file names of per-language resources: its locale code.</summary>
	public static string GetSuffixOnLocale(LanguageType language)
	{
		return GetLocaleCode(language);
	}

	/// <summary>
	/// The plain bytes of an asset bundle file stored encrypted (AvabelSetting.isEncryption): the
	/// whole file decrypted with the project's AES key (AESHelper).
	/// </summary>
	public static byte[] DecryptAssetBundle(byte[] bytes)
	{
		return AESHelper.DecryptBytes(bytes);
	}

	/// <summary>Path of the FLD table GlobalResourceLoader.LoadFLDResource reads, beside the other glo_ tables.</summary>
	public static string GetFLDPath()
	{
		return "Data/glo_FLD.dat";
	}

	/// <summary>Starts the client over from the title scene.</summary>
	public static void ReStart()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
	}

	/// <summary>
	/// The bundle a motion file is in: its folder (the clip inside is picked by the file name, see
	/// GetAnimationClipNameByAssetPath).
	/// </summary>
	public static string GetMotionAssetBundlePath(string motionPath)
	{
		int slash = motionPath.LastIndexOf('/');
		return slash < 0 ? motionPath : motionPath.Substring(0, slash);
	}

	/// <summary>Longest player name accepted, in characters.</summary>
	public const int PLAYER_NAME_MAX_LENGTH = 12;

	/// <summary>
	/// Length check of a player name: surrounding blanks are dropped; a name that is then longer
	/// than PLAYER_NAME_MAX_LENGTH is unusable and gives an empty string.
	/// </summary>
	public static string CheckPlayerName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return string.Empty;
		}
		name = name.Trim();
		if (name.Length > PLAYER_NAME_MAX_LENGTH)
		{
			return string.Empty;
		}
		return name;
	}

	static int savedFrameRate;
	static bool environmentOptimized;

	/// <summary>
	/// Raises the frame rate cap while a server exchange runs, so the wait ends as soon as the
	/// answer arrives; EnvironmentRevert puts the saved cap back.
	/// </summary>
	public static void EnvironmentOptimize()
	{
		if (environmentOptimized)
		{
			return;
		}
		environmentOptimized = true;
		savedFrameRate = Application.targetFrameRate;
		Application.targetFrameRate = 60;
	}

	public static void EnvironmentRevert()
	{
		if (!environmentOptimized)
		{
			return;
		}
		environmentOptimized = false;
		Application.targetFrameRate = savedFrameRate;
	}

	/// <summary>
	/// Tells the player that the data could not be fetched from the server; retry runs once the
	/// dialog is closed.
	/// </summary>
	public static void PopupServerAcquisitionFailure(Action retry)
	{
		UGUI.OkDialog.Create(res =>
		{
			if (retry != null)
			{
				retry();
			}
		},
		StringTable.GetStringTable(StringTable.TableData.CAP_ERROR),
		StringTable.GetStringTable(StringTable.TableData.ServerConnectErrorMessage));
	}

	/// <summary>
	/// Starts a shop web API call of TService with the parameters posted to url, and hands the
	/// reply to dst (null when the call failed). Wait for it by yielding the result, or later
	/// through ActivityEnd.
	/// </summary>
	public static Coroutine ActivityStart<TService, TRes>(string url, NetManager.GetParam param, Action<TRes> dst = null) where TService : IShopWebService, new()
	{
		return StartCoroutine(ShopWebRequestTask(url, param, text =>
		{
			if (dst != null)
			{
				dst(text == null ? default(TRes) : Newtonsoft.Json.JsonConvert.DeserializeObject<TRes>(text));
			}
		}));
	}

	public static Coroutine ActivityStart<TService, TRes>(string url, Action<NDGWebResData<TRes>> dst) where TService : IShopWebService, new()
	{
		return StartCoroutine(ShopWebRequestTask(url, null, text => dst(text == null ? null : NDGWebResData<TRes>.Parse(text))));
	}

	/// <summary>A call of TService at the service's own API path.</summary>
	public static Coroutine ActivityStart<TService, TRes>(NetManager.GetParam param, Action<NDGWebResData<TRes>> dst) where TService : IShopWebService, new()
	{
		return StartCoroutine(ShopWebRequestTask(new TService().apiPath, param, text => dst(text == null ? null : NDGWebResData<TRes>.Parse(text))));
	}

	/// <summary>
	/// A call of TService whose parameters and reply handler travel in param.
	/// </summary>
	public static Coroutine ActivityStart<TService, TRes>(ShopWebParam<TRes> param) where TService : IShopWebService, new()
	{
		return StartCoroutine(ShopWebRequestTask(new TService().apiPath, param.query, text =>
		{
			var res = text == null ? null : NDGWebResData<TRes>.Parse(text);
			param.Receive(res != null ? res.data : default(TRes));
		}));
	}

	/// <summary>Waits for an activity ActivityStart began.</summary>
	public static Coroutine ActivityEnd(Coroutine activity)
	{
		return activity;
	}

	static IEnumerator ShopWebRequestTask(string url, NetManager.GetParam param, Action<string> dst)
	{
		StringBuilder post = new StringBuilder(WWWUtil.GetWebAPIRequestParamBase());
		if (param != null)
		{
			foreach (var pair in param)
			{
				post.Append('&').Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? string.Empty));
			}
		}
		string wwwText = null;
		string wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			wwwText = text;
			wwwError = error;
		}, GameConstants.WebAPIHttpHost, url, post.ToString(), CoroutineHolder.inst);
		dst(wwwError == null ? wwwText : null);
	}
}
