using System.Collections;
using System.Collections.Generic;

/// <summary>A serial code the player has used, and how many uses it had left.</summary>
public class PlayerSerialCode
{
	public string Code;
	public int UseNumber;
}

/// <summary>The player's status kept by the web API (its serial codes), read with TaskEventInit.</summary>
public class PlayerStatusDataManager
{
	public static readonly PlayerStatusDataManager inst = new PlayerStatusDataManager();

	/// <summary>The form of a standard serial code; a code of its length gets the remaining-use notice.</summary>
	public const string SERIAL_CODE_LEN = "XXXX-XXXX-XXXX-XXXX";

	/// <summary>The player's serial codes by code.</summary>
	public static readonly Dictionary<string, PlayerSerialCode> PlayerSerialCode = new Dictionary<string, PlayerSerialCode>();

	/// <summary>Forgets what was read, before the status is read again.</summary>
	public void InitAct()
	{
		PlayerSerialCode.Clear();
	}

	/// <summary>Reads the player's status from the web API (serial_codes: code, use_number); nothing on an error.</summary>
	public IEnumerator TaskEventInit()
	{
		string text = null;
		string error = null;
		yield return WWWUtil.RequestTask((t, e, s) =>
		{
			text = t;
			error = e;
		}, APIManager.Url("player_status"), string.Empty, GameSystem.inst, 3, 30f, WWWUtil.CHECK_NONE);
		if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(text))
		{
			yield break;
		}
		JSONObject codes = new JSONObject(text).GetField("serial_codes");
		if (codes == null || codes.list == null)
		{
			yield break;
		}
		foreach (JSONObject entry in codes.list)
		{
			JSONObject code = entry.GetField("code");
			JSONObject useNumber = entry.GetField("use_number");
			if (code == null || code.str == null)
			{
				continue;
			}
			PlayerSerialCode[code.str] = new PlayerSerialCode { Code = code.str, UseNumber = useNumber != null ? (int)useNumber.n : 0 };
		}
	}
}
