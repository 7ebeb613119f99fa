/// <summary>
/// Names shared by the sign-in windows: the GameObject name of a window's back component, which
/// OnChildClick treats like the back key.
/// </summary>
public static class CommonConst
{
	public const string UI_BACK_COMPONENT = GameConstants.UI_BACK_BUTTON;

	/// <summary>Seconds a shop web API call may take.</summary>
	public const float API_TIMEOUT_TIME = 10.0f;

	/// <summary>Kinds of access token a shop web API call is made with (UnityWebRequestUtil).</summary>
	public const string TOKEN_TYPE_ID = "id";
	public const string TOKEN_TYPE_GACHA = "gacha";
	public const string TOKEN_TYPE_SHOP_LOCK = "shop_lock";

	/// <summary>Image revision of the gacha pictures.</summary>
	public static string URL_GET_GACHA_IMAGE_REVISION
	{
		get { return "http://" + GameConstants.WebAPIHttpHost + "/payment/api/v1/gacha/image_revision"; }
	}

	/// <summary>Settles the purchases of products.</summary>
	public static string URL_PURCHASE_PRODUCT
	{
		get { return "http://" + GameConstants.WebAPIHttpHost + NetConst.INAPP_BUY; }
	}
}
