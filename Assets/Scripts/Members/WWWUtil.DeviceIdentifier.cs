using UnityEngine;

public partial class WWWUtil
{
	private const string DEVICE_IDENTIFIER_KEY = "WWWUtil.DeviceIdentifier";

	/// <summary>The item purchase API of the payment web server (the shop's buy request).</summary>
	public const string PathCoinProductBuy = NetConst.INAPP_BUY;

	/// <summary>An id of this install, made once and kept in PlayerPrefs; sent as the payment requests' id.</summary>
	public static string DeviceIdentifier
	{
		get
		{
			string id = PlayerPrefs.GetString(DEVICE_IDENTIFIER_KEY, string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = System.Guid.NewGuid().ToString();
				PlayerPrefs.SetString(DEVICE_IDENTIFIER_KEY, id);
				PlayerPrefs.Save();
			}
			return id;
		}
	}
}
